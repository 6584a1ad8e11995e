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
        /// Opens the data folder, where both import modes write their .clp, in the file manager.
        /// </summary>
        public static void ExportFolderUIOpen()
        {
            UtilSmall.Start(UtilSmall.ApplicationDataDirectory);
        }
    }
}
