/*
 * Log-view options stored as public fields and persisted with StringArrayLoader to LogView.config
 * in the application data directory. Save writes the current fields and only prints any exception
 * to debug output, so a failed write is never seen by the caller. Load does nothing when the file
 * is absent, leaving the field defaults in place.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Concurrent;

namespace CyteBex
{
    public class LogViewSettings
    {
        private static string LogViewCfgFileName
        {
            get
            {
                return Path.Combine(UtilSmall.ApplicationDataDirectory, "LogView.config");
            }
        }

        // Sound 
        public bool            BeepOnErrorsEnabled     = false;

        // Errors delay ON/OFF section
        public bool            DelayAfterErrorsEnabled = false;
        /// <summary>
        /// Delay length in seconds.
        /// </summary>
        public int             DelayAfterErrorsSeconds = 0;

        // Log On/Off
        public bool            LogEnabled              = true;

        // Auto stop log
        public bool            AutoLogStop             = false;
        public int             AutoLogRange            = 0;

        // ExtraAppOnAutoStop
        public bool            ExtraAppOnAutoStopEnable= false;
        public string          ExtraAppOnAutoStopPath  = "";

        // Products Show Only
        public bool            ProductsShowOnly        = false;

        /// <summary>
        /// Lets a caller start with ProductsShowOnly on; every other option keeps its default until
        /// Load is called.
        /// </summary>
        public LogViewSettings (bool productShowOnly = false)
        {
            ProductsShowOnly = productShowOnly;
        }

        public void Save()
        {
            try
            {
                StringArrayLoader.Object2File(this, LogViewCfgFileName, false);
            }
            catch (Exception ex)
            {
                Debug.Print(ex.ToString());
            }
        }
        public void Load()
        {
            if (File.Exists (LogViewCfgFileName))
                StringArrayLoader.LoadFromFile(LogViewCfgFileName, this);
        }
    }
}
