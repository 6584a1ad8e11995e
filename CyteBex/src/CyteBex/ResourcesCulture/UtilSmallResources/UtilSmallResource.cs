/*
 * Gives typed access to one string, TestClpName, looked up by that key through a ResourceManager
 * built on the first read.
 */
using System.Globalization;
using System.Resources;

namespace CyteBex.ResourcesCulture.UtilSmallResources
{
    /// <summary>
    /// Strings of UtilSmall, read from UtilSmallResource.resx.
    /// </summary>
    public class UtilSmallResource
    {
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("CyteBex.ResourcesCulture.UtilSmallResources.UtilSmallResource", typeof(UtilSmallResource).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// While this is null, the current thread's UI culture picks the resource set.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        public static string TestClpName { get { return ResourceManager.GetString("TestClpName", Culture); } }
    }
}
