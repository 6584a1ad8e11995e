/*
 * Exposes the simple importer view's captions and messages as public static properties, so code
 * outside this assembly can read them. Each property fetches a string by its own name through one
 * ResourceManager created on the first read.
 */
using System.Globalization;
using System.Resources;

namespace CyteBex.ResourcesCulture.SimpleWrapperResources
{
    /// <summary>
    /// Strings of the simple importer view, read from SimpleWrapperResource.resx.
    /// </summary>
    public class SimpleWrapperResource
    {
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager
        {
            get
            {
                // The base name pairs the namespace with the .resx name, and it has to match the
                // embedded resource for any lookup to succeed.
                if (resourceMan == null)
                    resourceMan = new ResourceManager("CyteBex.ResourcesCulture.SimpleWrapperResources.SimpleWrapperResource", typeof(SimpleWrapperResource).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// Setting this switches every property at once, since each read passes it to GetString.
        /// Null means the current UI culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        public static string Article { get { return ResourceManager.GetString("Article", Culture); } }
        public static string Description { get { return ResourceManager.GetString("Description", Culture); } }
        public static string Error { get { return ResourceManager.GetString("Error", Culture); } }
        public static string ExportTemplateIsEmpty { get { return ResourceManager.GetString("ExportTemplateIsEmpty", Culture); } }
        public static string Image { get { return ResourceManager.GetString("Image", Culture); } }
        public static string Manufacturer { get { return ResourceManager.GetString("Manufacturer", Culture); } }
        public static string Price { get { return ResourceManager.GetString("Price", Culture); } }
        public static string ProductName { get { return ResourceManager.GetString("ProductName", Culture); } }
        public static string ProductNameIsEmpty { get { return ResourceManager.GetString("ProductNameIsEmpty", Culture); } }
        public static string Quantity { get { return ResourceManager.GetString("Quantity", Culture); } }
        /// <summary>
        /// Every read goes back to the manager, so nothing here caches the string.
        /// </summary>
        public static string Url { get { return ResourceManager.GetString("Url", Culture); } }
    }
}
