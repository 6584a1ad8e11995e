/*
 * Caches downloaded page text per URL, either as UTF-8 files in a hashed directory tree or as rows
 * in a per-host MySQL database. The global ProjectHelperCommon.CacheMode picks the storage again
 * on every call. Save, Load and Delete each turn the URL into a storage key through UrlHashPathGet
 * and then branch on the mode, and a "bad" marker can be stored under its own key beside a page.
 * In MySQL mode every operation first calls MySqlCheck. It keeps one open connection in the
 * instance and switches it to the database for the key's host, creating the database and table on
 * first use.
 */
using CyteBex;
using MySql.Data.MySqlClient;
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace CatalogLoader
{
    public class CacheStorage : Runnable
    {
        /// <summary>
        /// The one connection used by MySqlSave, MySqlLoad and MySqlDelete. It stays open between
        /// calls, and MySqlCheck closes and replaces it only when the key's host changes.
        /// </summary>
        MySqlConnection _mysqlConection;
        public bool Save(string url, string content, bool markedAsBad = false)
        {
            // A disabled cache reports success without storing anything, so callers carry on as if
            // the page had been saved.
            if (!Enabled)
                return true;

            // Only a bad marker may be empty. An ordinary page with null or empty content is
            // logged and refused with false.
            if (!markedAsBad && string.IsNullOrEmpty(content))
            {
                m_ti.AddLogError($"Page without content not cached: {url}");
                return false;
            }

            // In MySQL mode this is the URL key, not a path; a bad marker has its own key.
            string filePath = UrlHashPathGet(url, CacheFolder, markedAsBad);

            switch (ProjectHelperCommon.CacheMode)
            {
                case CacheMode.File:
                    m_ti.AddLogCustom($"Cache file for '{url}' saved to: {filePath}", LogEntry.MessageCostEnum.Info);

                    // Overwrites any file already at this path; GetCacheFileName has already
                    // created its directories.
                    File.WriteAllText(filePath, content, UTF8Encoding.UTF8);
                    break;
                case CacheMode.MySQL:
                    // Url has a UNIQUE key, so a URL already stored gets the new content.
                    MySqlSave(filePath, content);
                    break;
                default:
                    Debug.Assert(false);
                    break;
            }
            return true;
        }

        /// <summary>
        /// Returns the file path in File mode or the database key in MySQL mode; any other mode
        /// yields an empty string after the debug assertion.
        /// </summary>
        static string UrlHashPathGet(string url, string baseFolder = "", bool markedAsBad = false)
        {
            string r = "";
            switch (ProjectHelperCommon.CacheMode)
            {
                case CacheMode.File:
                    r = GetCacheFileName(url, baseFolder, markedAsBad);
                    break;
                case CacheMode.MySQL:
                    // A space never occurs in a URL, so the bad marker's key can't be a page's.
                    r = TuneUrlTo250MaybeAndHash(markedAsBad ? url + " [bad]" : url);
                    break;
                default:
                    Debug.Assert(false);
                    break;
            }

            return r;
        }
        /// <summary>
        /// Creates the folders as a side effect. The path is Cache/&lt;host&gt;/, then one
        /// directory for each character of the hash text of the URL's path and query except the
        /// last, and the last character becomes the file name. Example: if the hash text is -1234,
        /// the directories are "-", "1", "2" and "3", and the file is "4.html", or "4.bad" for a
        /// bad marker. A null or empty base folder falls back to
        /// UtilSmall.ApplicationDataDirectory.
        /// </summary>
        public static string GetCacheFileName(string cachedUri, string baseCacheFolder = null, bool markedAsBad = false)
        {
            if (string.IsNullOrEmpty(baseCacheFolder))
            {
                baseCacheFolder = UtilSmall.ApplicationDataDirectory;
            }

            string cacheDir = Path.Combine(baseCacheFolder, "Cache");

            Directory.CreateDirectory(cacheDir);

            Uri u;

            string hostPath;
            if (Uri.TryCreate(cachedUri, UriKind.Absolute, out u))
            {
                hostPath = Path.Combine(cacheDir, u.Host);
            }
            else
            {
                // A URL that does not parse as absolute is placed under a pseudo host, so it still
                // gets a host folder and a path to hash.
                u = new Uri(@"http://UnknownDomain.com/" + cachedUri);
                hostPath = Path.Combine(cacheDir, u.Host);
            }

            Directory.CreateDirectory(hostPath);

            string hash = u.PathAndQuery.GetHashCode().ToString();
            string hashPath = hostPath;
            char[] hashChars = hash.ToCharArray();
            for (int i = 0; i < hashChars.Length - 1; i++)
            {
                hashPath = Path.Combine(hashPath, hash[i].ToString());
                Directory.CreateDirectory(hashPath);
            }

            string fileStem = hashChars[hashChars.Length - 1].ToString();
            string extension = markedAsBad ? ".bad" : ".html";
            return Path.Combine(hashPath, fileStem + extension);
        }
        /// <summary>
        /// Keys of up to 250 characters are kept unchanged so they fit the varchar(255) Url column.
        /// A longer key keeps its first 240 characters and appends its hash code as text, which is
        /// at most 11 characters. Example: a 300-character URL with hash -123456789 becomes 240 +
        /// 10 = 250 characters.
        /// </summary>
        static string TuneUrlTo250MaybeAndHash(string url)
        {
            if (url.Length <= 250)
                return url;

            int hash = url.GetHashCode();
            return url.Substring(0, 240) + hash.ToString();
        }


        [Obsolete("Use Load() method instead Contains")]
        public bool Contains(string url, out string content, bool markedAsBad = false)
        {
            return Load(url, out content, markedAsBad);
        }

        public bool Load(string url, out string content, bool markedAsBad = false)
        {
            // content is set before the Enabled check so the out value is defined on every return,
            // including the disabled case, which reports a miss.
            content = "";
            if (!Enabled)
                return false;

            DateTime timeBefore = DateTime.UtcNow;


            string filePath = UrlHashPathGet(url, CacheFolder, markedAsBad);

            bool result = false;
            switch (ProjectHelperCommon.CacheMode)
            {
                case CacheMode.File:

                    if (File.Exists(filePath))
                    {
                        content = File.ReadAllText(filePath, UTF8Encoding.UTF8);
                        result = true;

                        // On a hit, the cached file is also copied, overwriting, to the same
                        // hashed path under CopyCacheToFolder. An empty setting skips the copy.
                        if (!string.IsNullOrEmpty(CopyCacheToFolder))
                        {
                            string filePathCopy = UrlHashPathGet(url, CopyCacheToFolder, markedAsBad);
                            File.Copy(filePath, filePathCopy, true);
                        }
                    }
                    else
                    {
                        m_ti.AddLogCustom($"Cache file for '{url}' not exist: {filePath}", LogEntry.MessageCostEnum.Trace);
                    }

                    break;
                case CacheMode.MySQL:
                    if (MySqlLoad(filePath, out content))
                        result = true;

                    break;
                default:
                    Debug.Assert(false);
                    break;
            }

            // Timing and the file's last write time are logged only for File-mode hits; MySQL hits
            // are not logged here.
            if (result)
            {
                var time = DateTime.UtcNow - timeBefore;

                if (ProjectHelperCommon.CacheMode == CacheMode.File)
                {
                    FileInfo fi = new FileInfo(filePath);

                    string lastModificationInfo = @"LastWriteTime: " + fi.LastWriteTime.ToString("yyyyMMdd HH:mm:ss");

                    m_ti.AddLogInfo($"FromCache. Url: '{url}'. Time:{time.TotalMilliseconds:0.##}ms. Storage: '{filePath}'. {lastModificationInfo}");
                }
            }

            return result;
        }


        /// <summary>
        /// Uses markedAsBad=false, so only the good entry is removed, not a bad marker.
        /// </summary>
        public void Delete(string url)
        {
            // A missing entry is not an error: File mode checks that the file exists first, and
            // the MySQL DELETE simply affects no rows.
            string filePath = UrlHashPathGet(url, CacheFolder);
            switch (ProjectHelperCommon.CacheMode)
            {
                case CacheMode.File:
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                    break;
                case CacheMode.MySQL:
                    MySqlDelete(filePath);
                    break;
                default:
                    Debug.Assert(false);
                    break;
            }
        }

        /// <summary>
        /// url is the key produced by UrlHashPathGet, which may be shortened or carry the
        /// bad-marker suffix.
        /// </summary>
        void MySqlSave(string url, string val)
        {
            MySqlCheck(url);

            using (MySqlCommand sqlCommand = _mysqlConection.CreateCommand())
            {
                string sqlStr = "INSERT INTO CacheData (Url, Html) VALUES (@Url, @Html) ON DUPLICATE KEY UPDATE Html = @Html";
                // The page is stored as UTF-8 bytes in the longblob Html column, and MySqlLoad
                // decodes it the same way.
                var valBytes = Encoding.UTF8.GetBytes(val);
                sqlCommand.CommandText = sqlStr;
                sqlCommand.Parameters.AddWithValue("@Url", url);
                sqlCommand.Parameters.AddWithValue("@Html", valBytes);
                sqlCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Holds the host whose database is currently selected on _mysqlConection; it is empty
        /// until the first successful MySqlCheck.
        /// </summary>
        string _activeMySqlCacheDbName = "";
        void MySqlCheck(string url)
        {
            // Relative URLs get the pseudo host of file mode.
            Uri u;
            if (!Uri.TryCreate(url, UriKind.Absolute, out u))
                u = new Uri(@"http://UnknownDomain.com/" + url);
            // Reconnects on the first call and whenever the key's host differs from the previous
            // one, so keys that alternate between hosts reopen the connection each time.
            if (u.Host != _activeMySqlCacheDbName || _mysqlConection == null)
            {
                if (_mysqlConection != null)
                    _mysqlConection.Close();

                _mysqlConection = new MySqlConnection();

                // One database per host, with dots and hyphens turned into underscores: host
                // shop.my-site.net gives clcache_shop_my_site_net.
                string databaseName = string.Format("clcache_{0}", u.Host.Replace(".", "_").Replace("-", "_"));

                // The connection string opens the server; the database is chosen afterwards with
                // USE.
                var cs = ProjectHelperCommon.MySQLCacheConnectionString;
                _mysqlConection.ConnectionString = cs;
                _mysqlConection.Open();

                int n;
                string selectStr =
                    "SELECT COUNT(*) " +
                    "FROM INFORMATION_SCHEMA.SCHEMATA WHERE SCHEMA_NAME = @SchemaName";
                using (MySqlCommand sqlCommand = new MySqlCommand(selectStr, _mysqlConection))
                {
                    sqlCommand.Parameters.AddWithValue("@SchemaName", databaseName);
                    // If the scalar count cannot be parsed, n stays 0 and the create branch runs.
                    int.TryParse(sqlCommand.ExecuteScalar().ToString(), out n);
                }

                // A missing database is created together with its CacheData table. The unique
                // index on Url is what lets MySqlSave update an existing row instead of inserting
                // a duplicate.
                if (n == 0)
                {
                    using (MySqlCommand sqlCommand = new MySqlCommand(
                        string.Format(@"CREATE DATABASE IF NOT EXISTS `{0}`;", databaseName),
                        _mysqlConection))
                    {
                        sqlCommand.ExecuteNonQuery();
                    }

                    using (MySqlCommand sqlCommand = new MySqlCommand(string.Format(@"USE `{0}`;", databaseName), _mysqlConection))
                    {
                        sqlCommand.ExecuteNonQuery();
                    }

                    string createStr =
                        "CREATE TABLE `CacheData` ( " +
                        "  `RecId` int(11) NOT NULL AUTO_INCREMENT, " +
                        "  `Url` varchar(255) NOT NULL, " +
                        "  `Html` longblob, " +
                        "  PRIMARY KEY (`RecId`), " +
                        "  UNIQUE KEY `IX_Url` (`Url`) USING BTREE " +
                        ") ENGINE=InnoDB DEFAULT CHARSET=utf8;";
                    using (MySqlCommand sqlCommand = new MySqlCommand(createStr, _mysqlConection))
                    {
                        sqlCommand.ExecuteNonQuery();
                    }
                }
                else
                {
                    using (MySqlCommand sqlCommand = new MySqlCommand(string.Format(@"USE {0};", databaseName), _mysqlConection))
                    {
                        sqlCommand.ExecuteNonQuery();
                    }
                }

                // Recorded only once the database is open and selected, so a failed setup is
                // tried again on the next call.
                _activeMySqlCacheDbName = u.Host;
            }

        }

        bool MySqlLoad(string url, out string val)
        {
            val = "";

            MySqlCheck(url);

            // Url is unique, so at most one row matches; only the first row of the filled table is
            // read.
            string selectStr = @"SELECT * FROM CacheData WHERE Url = @Url LIMIT 1";
            using (MySqlDataAdapter adapter = new MySqlDataAdapter(selectStr, _mysqlConection))
            using (DataSet ds = new DataSet())
            {
                adapter.SelectCommand.Parameters.AddWithValue("@Url", url);
                adapter.Fill(ds);
                // A row means a hit and its Html bytes are decoded as UTF-8 into val. With no row,
                // val stays empty and the method returns false.
                using (DataTable dt = ds.Tables[0])
                    if (dt.Rows.Count > 0)
                    {
                        var valBytes = (byte[])dt.Rows[0]["Html"];
                        val = System.Text.Encoding.UTF8.GetString(valBytes);
                        return true;
                    }
            }

            return false;
        }

        void MySqlDelete(string url)
        {
            MySqlCheck(url);
            string sqlStr = "DELETE FROM CacheData WHERE Url = @Url";
            using (MySqlCommand sqlCommand = new MySqlCommand(sqlStr, _mysqlConection))
            {
                sqlCommand.Parameters.AddWithValue("@Url", url);
                sqlCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// When false, Save reports success and Load reports a miss, and neither touches storage.
        /// Delete does not read this flag.
        /// </summary>
        public bool Enabled = true;
        /// <summary>
        /// Base folder for cache files in File mode; when empty, GetCacheFileName uses
        /// UtilSmall.ApplicationDataDirectory. MySQL mode does not use it.
        /// </summary>
        public string CacheFolder = "";
        /// <summary>
        /// When non-empty, every File-mode hit is copied into the same hashed layout under this
        /// folder.
        /// </summary>
        public string CopyCacheToFolder = "";
    }


}
