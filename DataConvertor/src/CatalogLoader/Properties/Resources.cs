namespace CatalogLoader.Properties
{
    /// <summary>
    /// Strongly typed access to Resources.resx (in the style of the designer-generated class).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("CatalogLoader.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        /// VBA module with the macro CatalogLoader_ExcelCsvExport, which writes the first sheet's
        /// used range to d:\test.txt in the dump format that ExcelImporter reads.
        /// </summary>
        internal static string ExcelCsvExport
        {
            get { return ResourceManager.GetString("ExcelCsvExport", resourceCulture); }
        }
    }
}
