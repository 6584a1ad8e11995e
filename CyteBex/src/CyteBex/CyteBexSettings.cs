/*
 * Reads and writes application settings as XML with XmlSerializer. Load returns a default instance
 * when the file is absent and otherwise deserializes it, under a lock so concurrent calls do not
 * overlap. SaveToFile writes to any given path, while Load reads only the path from FilePathGet.
 */
using CyteBex;
using System;
using System.IO;
using System.Xml.Serialization;

namespace CyteBex
{
    /// <summary>
    /// Settings read from CyteBexSettings.xml in the application binary directory.
    /// </summary>
    public class CyteBexSettings
    {
        private string ApplicationDataDirectoryImpl;
        public string ApplicationDataDirectory
        {
            get => ApplicationDataDirectoryImpl;
            set => ApplicationDataDirectoryImpl = value;
        }

        /// <summary>
        /// Taken by every Load call; SaveToFile does not take it.
        /// </summary>
        private static Object _locker = new Object();
        public static CyteBexSettings Load()
        {
            lock (_locker)
            {
                CyteBexSettings result = new CyteBexSettings();

                string filePath = FilePathGet();
                // A missing file is not an error: the caller gets a new object with
                // ApplicationDataDirectory unset.
                if (File.Exists(filePath))
                {
                    XmlSerializer s
                        = new XmlSerializer(typeof(CyteBexSettings));
                    using (StreamReader reader = new StreamReader(filePath))
                    {
                        result = (CyteBexSettings)s.Deserialize(reader);
                        reader.Close();
                    }
                }

                return result;
            }
        }


        public static void SaveToFile(CyteBexSettings r, string path)
        {
            XmlSerializer xs = new
                 XmlSerializer(typeof(CyteBexSettings));
            using (StreamWriter wr = new StreamWriter(path))
            {
                xs.Serialize(wr, r);
                wr.Flush();
                wr.Close();
            }
        }
        static string FilePathGet()
        {
            return Path.Combine(UtilSmall.ApplicationBinaryDirectory, @"CyteBexSettings.xml");
        }
    }
}
