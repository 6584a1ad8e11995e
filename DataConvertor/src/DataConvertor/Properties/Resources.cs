/*
 * Typed bitmap accessors for the assembly's resources. A single ResourceManager is built on first
 * use and cached, and every image property looks up its name through BitmapGet.
 */
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace DataConvertor.Properties
{
    /// <summary>
    /// Toolbar images of the simple view, read from Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("DataConvertor.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// When Culture is null, ResourceManager uses the current UI culture.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        private static Bitmap BitmapGet(string name)
        {
            // GetObject returns null for an unknown name, so the cast gives null. An object that
            // is not a Bitmap throws InvalidCastException instead.
            return (Bitmap)ResourceManager.GetObject(name, Culture);
        }

        internal static Bitmap disk_blue { get { return BitmapGet("disk_blue"); } }
        internal static Bitmap disk_blue_window { get { return BitmapGet("disk_blue_window"); } }
        internal static Bitmap document_dirty { get { return BitmapGet("document_dirty"); } }
        internal static Bitmap document_new { get { return BitmapGet("document_new"); } }
        internal static Bitmap edit { get { return BitmapGet("edit"); } }
        internal static Bitmap folder { get { return BitmapGet("folder"); } }
        internal static Bitmap media_fast_forward { get { return BitmapGet("media_fast_forward"); } }
    }
}
