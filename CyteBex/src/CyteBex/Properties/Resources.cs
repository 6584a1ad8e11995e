/*
 * Gives typed access to the assembly's embedded resources. A ResourceManager is created on first
 * use, and each property looks up its object by name, passing Culture when one is set.
 */
namespace CyteBex.Properties
{
    /// <summary>
    /// Images of CyteBex: typed access to Resources.resx, in the style of the generated classes.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Created on first access and reused for every later lookup.
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("CyteBex.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Each access looks the bitmap up again; it is not cached here.
        /// </summary>
        internal static global::System.Drawing.Bitmap stop { get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("stop", Culture); } }
    }
}
