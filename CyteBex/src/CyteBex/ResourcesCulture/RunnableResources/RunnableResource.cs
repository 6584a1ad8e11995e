/*
 * Gives typed access to three status strings, each fetched with its own name as the key. They come
 * from a ResourceManager built on first use, in the culture held by Culture.
 */
namespace CyteBex.ResourcesCulture.RunnableResources
{
    /// <summary>
    /// Strings of Runnable: typed access to RunnableResource.resx, in the style of the generated classes.
    /// </summary>
    internal class RunnableResource
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("CyteBex.ResourcesCulture.RunnableResources.RunnableResource", typeof(RunnableResource).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// This is null by default, so lookups follow the current thread's UI culture until a
        /// caller sets it.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string BaseProcessTxt { get { return ResourceManager.GetString("BaseProcessTxt", Culture); } }
        internal static string FinishedTxt { get { return ResourceManager.GetString("FinishedTxt", Culture); } }
        /// <summary>
        /// As with the other properties, a key absent from the resources yields null.
        /// </summary>
        internal static string VersionTxt { get { return ResourceManager.GetString("VersionTxt", Culture); } }
    }
}
