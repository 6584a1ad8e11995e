/*
 * Gives typed access to the grid button captions and widths. Each one is read by key through one
 * ResourceManager, created on first use, in the culture held by Culture. A null Culture means the
 * current UI culture.
 */
namespace CyteBex.ResourcesCulture.GrabbersUiControlResources
{
    /// <summary>
    /// Button texts and widths (integers) of the grabbers grids: typed access to GrabbersUiControlResource.resx, in the style of the generated classes.
    /// </summary>
    internal class GrabbersUiControlResource
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is built on the first read and reused for every later one.
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("CyteBex.ResourcesCulture.GrabbersUiControlResources.GrabbersUiControlResource", typeof(GrabbersUiControlResource).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// The width comes back as text, so a caller that needs a pixel width has to parse it. A
        /// key missing from the resources gives null rather than a number.
        /// </summary>
        internal static string ButtonCellWidth { get { return ResourceManager.GetString("ButtonCellWidth", Culture); } }
        internal static string ButtonCellClpFilesWidth { get { return ResourceManager.GetString("ButtonCellClpFilesWidth", Culture); } }
        internal static string ParserBuy { get { return ResourceManager.GetString("ParserBuy", Culture); } }
        internal static string ParserRun { get { return ResourceManager.GetString("ParserRun", Culture); } }
        internal static string ParserDescription { get { return ResourceManager.GetString("ParserDescription", Culture); } }
        /// <summary>
        /// Each key equals its property's name, so renaming a key alone makes the property return
        /// null.
        /// </summary>
        internal static string OpenClp { get { return ResourceManager.GetString("OpenClp", Culture); } }
        internal static string ExportClp { get { return ResourceManager.GetString("ExportClp", Culture); } }
        internal static string DownloadImagesFromClp { get { return ResourceManager.GetString("DownloadImagesFromClp", Culture); } }
    }
}
