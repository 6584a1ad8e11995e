using CyteBex;
using System.IO;

namespace CatalogLoader
{
    /// <summary>
    /// Process-wide settings of the loader, taken from CLParameters (Parameters.config in the
    /// application data folder, loaded once on first use).
    /// </summary>
    public static class ProjectHelperCommon
    {
        const string EXPORT_FOLDER = "ExportFiles";

        static CLParameters _parameters;

        /// <summary>
        /// Loaded lazily; set it to put other parameters in force for the rest of the process.
        /// </summary>
        public static CLParameters Parameters
        {
            get
            {
                if (_parameters == null)
                {
                    var p = new CLParameters();
                    p.Load();
                    _parameters = p;
                }
                return _parameters;
            }
            set
            {
                _parameters = value;
            }
        }

        public static CacheMode CacheMode
        {
            get { return Parameters.CacheMode; }
        }

        public static string MySQLCacheConnectionString
        {
            get { return Parameters.MySQLCacheConnectionString; }
        }

        /// <summary>
        /// The folder CacheStorage fills in file mode: "Cache" under the data folder, or under its
        /// project subfolder when a project name is given.
        /// </summary>
        public static string CacheFolderGet(string projectName)
        {
            string baseFolder = UtilSmall.ApplicationDataDirectory;
            if (!string.IsNullOrEmpty(projectName))
                baseFolder = Path.Combine(baseFolder, projectName);

            return Path.Combine(baseFolder, "Cache");
        }

        /// <summary>
        /// Opens &lt;data folder&gt;/ExportFiles in the file manager, creating it when missing.
        /// </summary>
        public static void ExportFolderUIOpen()
        {
            string folder = Path.Combine(UtilSmall.ApplicationDataDirectory, EXPORT_FOLDER);
            Directory.CreateDirectory(folder);
            UtilSmall.Start(folder);
        }
    }
}
