/*
 * Holds the loader's configuration and stores it as XML in the application data directory. The
 * constructor fills in defaults through RestoreDefaults and then clears the dirty flag. Load reads
 * the saved file into a temporary instance and copies its values onto this one. Save writes the
 * object back only when the dirty flag is set, and only the BaseFolder and SQLConnectionString
 * setters set that flag and raise their change events. Load and Save do not throw on failure; they
 * record it in Error and ErrorText.
 */
using CyteBex;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Xml.Serialization;

namespace CatalogLoader
{
    [Serializable]
    public class CLParameters
    {
        /// <summary>
        /// File name that both Load and Save join to the application data directory.
        /// </summary>
        public const string CNT_strCfgFileName = @"Parameters.config";

        /// <summary>
        /// This field is private, so XmlSerializer does not write it. FireEventPropertyChanged sets
        /// it; the constructor, a successful Load and a successful Save clear it.
        /// </summary>
        [NonSerialized]
        private bool changed;
        

        string m_strBaseFolder;
        public string MySQLCacheConnectionString { get; set; }
        string m_strSQLConnectionString;

        /// <summary>
        /// Every Load and Save resets the error state at the start, so it only describes the most
        /// recent call.
        /// </summary>
        string m_strError = "";
        bool m_bError = false;
        bool m_bMakeExportFilesWithFixNames;

        /// <summary>
        /// Unlike BaseFolder and SQLConnectionString, setting this property (or CacheMode,
        /// DatabaseProvider, ServiceMode or MySQLCacheConnectionString) does not set changed. Save
        /// writes nothing when only these values differ.
        /// </summary>
        public bool MakeExportFilesWithFixNames
        {
            get
            {
                return m_bMakeExportFilesWithFixNames;
            }
            set
            {
                m_bMakeExportFilesWithFixNames = value;
            }
        }

        
        public CacheMode CacheMode
        {
            get
            {
                return m_cacheMode;
            }
            set
            {
                m_cacheMode = value;
            }
        }
        /// <summary>
        /// RestoreDefaults replaces this initial value during construction.
        /// </summary>
        CacheMode m_cacheMode = CacheMode.File;
        /// <summary>
        /// This is a public field, so XmlSerializer includes it along with the public read-write
        /// properties.
        /// </summary>
        public SQLTypes DatabaseProvider;
        public CLParameters()
        {
            RestoreDefaults();
            // RestoreDefaults assigns BaseFolder and SQLConnectionString through their setters,
            // which set changed. Clearing it here keeps a newly built object from counting as
            // unsaved.
            changed = false;
        }

        public string ServiceMode { get; set; }

        /// <summary>
        /// One-line summary for logging. It leaves out SQLConnectionString, ServiceMode and
        /// MakeExportFilesWithFixNames.
        /// </summary>
        public string Verbose()
        {
            return $"CacheMode:{CacheMode}, MySQLCacheConnectionString:{MySQLCacheConnectionString}, BaseFolder:{BaseFolder}"+
                $", DatabaseProvider:{DatabaseProvider}";
        }

        /// <summary>
        /// ServiceMode is not touched here, so it keeps whatever value it had.
        /// </summary>
        public void RestoreDefaults()
        {
            m_bError = false;
            m_strError = "";

            // This goes through the setter, so BaseFolderChanged fires when the value differs from
            // the current one.
            BaseFolder = UtilSmall.ApplicationDataDirectory;
            SQLConnectionString = "";

            CacheMode = UtilSmall.CacheModeFromSettingsFileGet();
            DatabaseProvider = SQLTypes.sqlite;

            MySQLCacheConnectionString = "Server=localhost;Port=3306;Uid=m_rootClp;Pwd=<password>;charset=utf8";

            MakeExportFilesWithFixNames = false;
        }

        
        void ClearError()
        {
            m_bError = false;
            m_strError = "";
        }

        /// <summary>
        /// Returns the dirty flag after the attempt. It is false when nothing was pending or the
        /// file was written, and true when writing failed, in which case Error and ErrorText say
        /// why.
        /// </summary>
        public bool Save()
        {
            if (changed)
            {
                ClearError();
                StreamWriter file = null;
                XmlSerializer s = null;
                try
                {
                    s = new XmlSerializer(typeof(CLParameters));
                    // Overwrites the file (append is false) in the application data directory, not
                    // in BaseFolder.
                    file = new StreamWriter(UtilSmall.ApplicationDataDirectory + "\\" + CNT_strCfgFileName, false);
                    s.Serialize(file, this);
                    changed = false;
                }
                catch (Exception e)
                {
                    Debug.WriteLine(string.Format("Load communication parameters {0}", e.Message));
                    m_bError = true;
                    m_strError = e.Message;
                }
                finally
                {
                    if(file != null)
                    {
                        file.Close();
                        file.Dispose();
                    }
                }
            }
            return changed;
        }
        /// <summary>
        /// Returns true only when the file exists and deserializes. A missing file returns false
        /// with Error left false; an exception returns false with Error set.
        /// </summary>
        public bool Load()
        {
            bool isMonitorTaken = false;
            try
            {
                // Locks on the type object, so concurrent Load calls on any instance run one at a
                // time.
                Monitor.Enter(typeof(CLParameters), ref isMonitorTaken);
                FileStream file = null;
                bool bRetValue = false;
                ClearError();
                try
                {
                    XmlSerializer s = new XmlSerializer(typeof(CLParameters));
                    FileInfo f = new FileInfo(UtilSmall.ApplicationDataDirectory + "\\" + CNT_strCfgFileName);
                    if (f.Exists)
                    {
                        file = f.OpenRead();
                        // Deserializing into a separate instance and copying its values keeps this
                        // object's event subscribers attached. The BaseFolder and
                        // SQLConnectionString setters raise their events when the loaded values
                        // differ.
                        var p = (CLParameters)s.Deserialize(file);
                        BaseFolder = p.BaseFolder;
                        SQLConnectionString = p.SQLConnectionString;
                        DatabaseProvider = p.DatabaseProvider;
                        CacheMode = p.CacheMode;
                        MySQLCacheConnectionString = p.MySQLCacheConnectionString;
                        ServiceMode = p.ServiceMode;
                        MakeExportFilesWithFixNames = p.MakeExportFilesWithFixNames;
                        bRetValue = true;
                        // Cleared only after the copies, because the setters above set it.
                        changed = false;
                    }
                }
                catch (Exception e)
                {
                    Debug.WriteLine(string.Format("Load communication parameters {0}", e.Message));
                    m_bError = true;
                    m_strError = e.Message;
                }
                finally
                {
                    if (file != null)
                    {
                        file.Close();
                        file.Dispose();
                    }
                }
                return bRetValue;
            }
            finally
            {
                if (isMonitorTaken)
                    Monitor.Exit(typeof(CLParameters));
            }
        }

        /// <summary>
        /// Marks the object dirty before invoking handlers, so a handler that calls Save writes the
        /// new value.
        /// </summary>
        void FireEventPropertyChanged(EventHandler e)
        {
            changed = true;

            if (e != null)
            {
                e(this, new EventArgs());
            }
        }
        public event EventHandler BaseFolderChanged;
        public string BaseFolder
        {
            get
            {
                return m_strBaseFolder;
            }
            set
            {
                // Assigning the same value neither sets changed nor raises the event.
                if (m_strBaseFolder != value)
                {
                    m_strBaseFolder = value;
                    FireEventPropertyChanged(BaseFolderChanged);
                }
            }
        }
        public event EventHandler SQLConnectionStringChanged;
        public string SQLConnectionString
        {
            get
            {
                return m_strSQLConnectionString;
            }
            set
            {
                if (m_strSQLConnectionString != value)
                {
                    m_strSQLConnectionString = value;
                    FireEventPropertyChanged(SQLConnectionStringChanged);
                }
            }
        }

        public bool Error
        {
            get
            {
                return m_bError;
            }
        }
        public string ErrorText
        {
            get
            {
                return m_strError;
            }
        }

    }
}
