namespace CyteBex.ResourcesCulture.CultureLanguageResources
{
    /// <summary>
    /// Display names of the languages (distinct: they are dictionary keys): typed access to CultureLanguageResource.resx, in the style of the generated classes.
    /// </summary>
    internal class CultureLanguageResource
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("CyteBex.ResourcesCulture.CultureLanguageResources.CultureLanguageResource", typeof(CultureLanguageResource).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string Default { get { return ResourceManager.GetString("Default", Culture); } }
        internal static string English { get { return ResourceManager.GetString("English", Culture); } }
        internal static string Russian { get { return ResourceManager.GetString("Russian", Culture); } }
    }
}
