/*
 * Static helpers shared across the application: locating the user data and binary directories,
 * copying sample and template files, parsing delimited key=value text, building web service
 * clients with proxy settings, naming and cleaning file names, and converting loosely formatted
 * numbers. ApplicationDataDirectory is the base most file helpers rely on. It is resolved from
 * saved settings or a default folder, then cached in a static field. The web service factories
 * share one cached WebClient, whose proxy and credentials go onto each SOAP client; the first call
 * may show a proxy dialog if building the default client fails. ReplaceUserDataToAppData asks the
 * user before ReplaceUserDataToAppDataDlg's copy runs.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Security.Principal;
using CatalogLoader;
using System.Runtime.InteropServices;
using System.Net;
using System.Globalization;
using System.Windows.Input;

using System.Threading;
using Ionic.Zip;
using CyteBex.ResourcesCulture.UtilSmallResources;
using CyteBex.CatalogLoaderStore;
using CyteBex.CLWS;



namespace CyteBex
{
    public class UtilSmall
    {
        #region DELIMITERS
        /// <summary>
        /// Row separator used by default in GetParts and KeyToValueFromStringGet, and the fallback
        /// separator in InitProxyFromString.
        /// </summary>
        public const string CNT_DELIMETER_NEXT = "[next]";
        public const string CNT_DELIMETER_APPLY = "[--->]";
        /// <summary>
        /// A static field rather than a const, because its value comes from a resource at type
        /// initialisation.
        /// </summary>
        public static string TEST_CLP_FILE_NAME = UtilSmallResource.TestClpName;
        /// <summary>
        /// Same folder name as the "Databases" entry that ReplaceUserDataToAppDataDlg moves into
        /// the data directory.
        /// </summary>
        public const string CLP_STORAGE_FOLDER = "Databases";
        public const string CNT_LOCAL_SETTINGS_FOLDER = "LocalSettings";
        public const string CNT_FORMAT_TIME_FOR_LOG = "yyyy-MM-dd HH:mm:ss";
        public const string CNT_NOTICE_LIMIT_PRODUCT_IN_DEMO_MODE = "Module works in DEMO mode. Only 3 products processed per category";
        #endregion

        /// <summary>
        /// An empty value means "not resolved yet"; the ApplicationDataDirectory getter fills it on
        /// first use. The field is public, so assigning it from outside overrides the lookup.
        /// </summary>
        public static string _applicationDataDirectory = "";
        private static object _applicationDataDirectorySync = new object();

        #region Public methods
        /// <summary>
        /// Any failure from Process.Start, for example a missing file, is only printed to the debug
        /// output; the caller gets no signal.
        /// </summary>
        public static void Start(string s)
        {
            try
            {
                Process.Start(s);
            }
            catch (Exception ex)
            {
                Debug.Print(ex.Message);
            }
        }

        /// <summary>
        /// Detects the UTF-8 byte order mark EF BB BF and returns the bytes after it. Example:
        /// {EF,BB,BF,41} → true and {41}. For input without a mark, or null, the result is false
        /// and withoutBomBits is an empty array, not the input.
        /// </summary>
        public static bool Utf8WithBomArray(byte[] bits, out byte[] withoutBomBits)
        {
            withoutBomBits = new byte[0];
            if (null != bits && bits.Length > 2 && bits[0] == 0xEF && bits[1] == 0xBB && bits[2] == 0xBF)
            {
                //cut BOM off
                List<byte> newBits = new List<byte>();
                for (int i = 3; i < bits.Length; i++)
                {
                    newBits.Add(bits[i]);
                }
                withoutBomBits = newBits.ToArray();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies a file from the binary directory into the data directory only when the source
        /// exists and the target does not. It returns true only when a copy actually happened;
        /// errors are printed to debug output and give false.
        /// </summary>
        public static bool ApplicationSampleDataCopy(string fileName)
        {
            string sourceFullPathName = System.IO.Path.Combine(ApplicationBinaryDirectory,fileName);
            string destFullPathName = System.IO.Path.Combine(ApplicationDataDirectory, fileName);

            if (System.IO.File.Exists(sourceFullPathName)
                && !System.IO.File.Exists(destFullPathName))
            {
                try
                {
                    System.IO.File.Copy(sourceFullPathName,destFullPathName);
                    return true;
                }
                catch (System.Exception ex)
                {
                    Debug.Print(ex.Message);
                }
            }
            return false;
        }

        /// <summary>
        /// Resolution order: the path saved in CyteBexSettings first, then the default
        /// folder. The result is cached in _applicationDataDirectory for the life of the process.
        /// </summary>
        public static string ApplicationDataDirectory
        {
            // If saved settings supply a path, the getter returns it directly and caches it.
            // Otherwise the default folder is computed, and creating that folder is a side effect
            // of the first read.
            get
            {
                if (string.IsNullOrEmpty(_applicationDataDirectory))
                {
                    lock (_applicationDataDirectorySync)
                    {
                        // first of all try cached property value
                       var settings = CyteBexSettings.Load();
                        if (!string.IsNullOrEmpty(settings.ApplicationDataDirectory))
                        {
                            return _applicationDataDirectory = settings.ApplicationDataDirectory;
                        }

                        _applicationDataDirectory = ApplicationDataDirectoryDefaultGet();
                    }
                }
                return _applicationDataDirectory;
            }

        }

        /// <summary>
        /// Base folder order: the AppDomain "DataDirectory" value, then the Personal (Documents)
        /// folder, then the binary directory. A manufacturer folder and a folder named by
        /// Application.ProductName are appended and created if missing.
        /// </summary>
        public static string ApplicationDataDirectoryDefaultGet()
        {
            var appDir = Convert.ToString(AppDomain.CurrentDomain.GetData("DataDirectory"));
            if (string.IsNullOrEmpty(appDir))
            {
                // use the user path for Windows appliction
                appDir = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            if (string.IsNullOrEmpty(appDir))
            {
                appDir = ApplicationBinaryDirectory;
            }

            // If creating a folder fails, the catch keeps appDir at the last level that succeeded,
            // so the result may be the base or the manufacturer folder instead of the product
            // folder.
            try
            {
                string manufacturer = ApplicationManufacturerGet();
                var tmpDir = Path.Combine(appDir, manufacturer);
                if (!Directory.Exists(tmpDir))
                {
                    Directory.CreateDirectory(tmpDir);
                }
                appDir = tmpDir;

                //
                // MainProductName is a user path
                // and if the user path direcory is not exists
                // we create it
                //
                var productDir = Path.Combine(appDir, Application.ProductName);
                if (!Directory.Exists(productDir))
                {
                    Directory.CreateDirectory(productDir);
                }
                appDir = productDir;
            }
            catch
            {
            }

            return appDir;
        }

        /// <summary>
        /// Picks one of two folder names, chosen by whether UTexts reports the Russian culture.
        /// Changing the culture therefore changes the default data directory.
        /// </summary>
        public static string ApplicationManufacturerGet()
        {
            var retValue = "midevel.com";
            if (UTexts.InstanceGet().CultureName == CultureLanguage.Russian)
            {
                retValue = "CatalogLoader";
            }
            return retValue;
        }

        /// <summary>
        /// CodeBase is a file URI; UriBuilder turns it into a local path, and its folder is
        /// returned. A failure is rethrown with the CodeBase text in the message.
        /// </summary>
        public static string ApplicationBinaryDirectory
        {
            get
            {
                string codeBase = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;
                try
                {
                    UriBuilder uri = new UriBuilder(codeBase);
                    return System.IO.Path.GetDirectoryName(uri.Uri.LocalPath);
                }
                catch (System.Exception ex)
                {
                    throw new System.Exception(string.Format("codeBase = {0} ; Exception = {1}",codeBase, ex.Message));
                }
            }
        }

        /// <summary>
        /// A copy in the data directory takes precedence. Otherwise the binary-directory path is
        /// returned without checking that it exists.
        /// </summary>
        public static string ApplicationComponentPathGet(string shortFilename)
        {
            var retVal = System.IO.Path.Combine(ApplicationDataDirectory, shortFilename);
            if (!System.IO.File.Exists(retVal))
            {
                retVal = System.IO.Path.Combine(ApplicationBinaryDirectory, shortFilename);
            }
            return retVal;
        }

        public const string SCHEDULER_SETTINGS_DIRECTORY = "SchedulerSettings";
        public static string SchedulerSettingsRootPathGet()
        {
            return System.IO.Path.Combine(ApplicationDataDirectory, SCHEDULER_SETTINGS_DIRECTORY);
        }

        /// <summary>
        /// Ensures the LocalSettings folder exists (CreateDirectory does nothing if it is already
        /// there) and returns "&lt;sku&gt;.grabSettings" inside it; the file itself is not created.
        /// </summary>
        public static string GrabSettingLocalFile(string sku)
        {
            string localSettingsFolder = System.IO.Path.Combine(ApplicationDataDirectory, CNT_LOCAL_SETTINGS_FOLDER);
            System.IO.Directory.CreateDirectory(localSettingsFolder);
            return System.IO.Path.Combine(localSettingsFolder, sku + ".grabSettings");
        }
        public static string GrabCatalogLocalFile(string sku)
        {
            string localSettingsFolder = System.IO.Path.Combine(ApplicationDataDirectory, CNT_LOCAL_SETTINGS_FOLDER);
            System.IO.Directory.CreateDirectory(localSettingsFolder);
            return System.IO.Path.Combine(localSettingsFolder, sku + ".grabCatalog");
        }

        /// <summary>
        /// Flat copy of template files into userPath: subfolders are ignored and existing user
        /// files are kept. The first exception stops the loop, leaving the files copied so far, and
        /// is only printed to debug output.
        /// </summary>
        public static void DirectoryCopyNewFiles(string templatePath, string userPath)
        {

            try
            {
                if (System.IO.Directory.Exists(templatePath))
                {
                    System.IO.Directory.CreateDirectory(userPath);
                    foreach (string f in System.IO.Directory.GetFiles(templatePath))
                    {
                        string sourceFullPathName = System.IO.Path.Combine(templatePath, System.IO.Path.GetFileName(f));
                        string destFullPathName = System.IO.Path.Combine(userPath, System.IO.Path.GetFileName(f));
                        if (!System.IO.File.Exists(destFullPathName))
                            System.IO.File.Copy(sourceFullPathName, destFullPathName, false);
                    }
                }
            }
            catch(Exception ex)
            {
                Debug.Print(ex.Message);
            }
        }

        

        public static void ReplaceUserDataToAppData(string skuProduct)
        {
            ConfirmMovingUserDataForm form = new ConfirmMovingUserDataForm(skuProduct);
            ReplaceUserDataToAppDataDlg dlg = new ReplaceUserDataToAppDataDlg();
            // The form is shown only when it says a message is wanted and there is still data to
            // move, so a user who already moved the data is not asked again.
            if (form.NeedShowMsg && dlg.NeedCopyFile())
            {
                if(form.ShowDialog() == DialogResult.Yes)
                {
                    LogView lv = new LogView();
                    // The dialog object is handed to the log window as its process; CloseAuto =
                    // true lets the window close by itself when it finishes.
                    lv.RunnableProcess = dlg;
                    lv._logControl.CloseAuto = true;
                    lv.ShowDialog();
                }
            }
        }


        /// <summary>
        /// Example: "a=1[next]b[next]c=x=y" → {a:"1", b:"", c:"x=y"}. A row splits at its first
        /// delimiter only, and empty rows are dropped. A key repeated in two rows makes Add throw
        /// ArgumentException.
        /// </summary>
        public static Dictionary<string, string> KeyToValueFromStringGet(string inputString, string keyValueDelimeter = "=", string rowsDelimiter = CNT_DELIMETER_NEXT)
        {
            var keyValueDictionary = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(inputString))
            {
                string[] rows = GetParts(inputString, rowsDelimiter);
                foreach (string row in rows)
                {
                    string[] keyValPair = GetParts(row, 2, keyValueDelimeter);
                    if (keyValPair.Length == 2)
                    {
                        keyValueDictionary.Add(keyValPair[0], keyValPair[1]);
                    }
                    else if (keyValPair.Length == 1)
                    {
                        keyValueDictionary.Add(keyValPair[0], "");
                    }
                }
            }
            return keyValueDictionary;
        }

        /// <summary>
        /// Use this method to get the assembly-linker stamp i.e. the build stamp
        /// </summary>
        public static DateTime RetrieveLinkerTimestamp()
        {
            // GetEntryAssembly can be null, for example when called from unmanaged hosts, so the
            // executing assembly is the fallback.
            Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly(); // in case of STA application
            string filePath = assembly.Location;
            // In the PE format the DOS header stores the offset of the PE header at byte 60. The
            // linker timestamp sits 8 bytes into that header, after the 4-byte signature, 2-byte
            // machine and 2-byte section count.
            const int c_PeHeaderOffset = 60;
            const int c_LinkerTimestampOffset = 8;
            byte[] bytes = new byte[2048];
            Stream s = null;

            try
            {
                s = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                s.Read(bytes, 0, 2048);
            }
            finally
            {
                if (s != null)
                {
                    s.Close();
                }
            }

            int i = BitConverter.ToInt32(bytes, c_PeHeaderOffset);
            // The stamp is a count of seconds since 1970-01-01 UTC; this assumes the PE header
            // falls within the first 2048 bytes read above.
            int secondsSince1970 = BitConverter.ToInt32(bytes, i + c_LinkerTimestampOffset);
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0);
            dt = dt.AddSeconds(secondsSince1970);
            // The whole local UTC offset is added, so a zone such as +5:30 keeps its minutes.
            dt = dt.Add(TimeZone.CurrentTimeZone.GetUtcOffset(dt));
            return dt;
        }

        public static Dictionary<string, string> UserParametersFromFileByParserNameGet(string parserName)
        {
            Dictionary<string, string> retVal = new Dictionary<string, string>();

            if (string.IsNullOrEmpty(parserName))
            {
                return retVal;
            }

            DirectoryInfo di = new DirectoryInfo(ApplicationDataDirectory);
            if (di.Exists)
            {
                FileInfo[] settingsFiles = di.GetFiles("*.settings");
                FileInfo fi = null;
                foreach (FileInfo f in settingsFiles)
                {
                    if (Path.GetFileNameWithoutExtension(f.Name).ToUpperInvariant().EndsWith(parserName.ToUpperInvariant().Replace("WWW.", "")))
                    {
                        fi = f;
                        break;
                    }
                }
                if (fi != null)
                {
                    string[] userSettings = System.IO.File.ReadAllLines(fi.FullName);
                    foreach (string s in userSettings)
                    {
                        // A line splits at its first '=', so a value may hold '='. Blank lines
                        // are skipped. A repeated key throws from Add.
                        string[] parameters = s.Split(new[] { '=' }, 2);
                        if (parameters.Length == 2)
                        {
                            retVal.Add(parameters[0].Trim(), parameters[1].Trim());
                        }
                        else if (!string.IsNullOrWhiteSpace(s))
                        {
                            retVal.Add(parameters[0].Trim(), "");
                        }
                    }
                }
            }
            return retVal;
        }


        /// <summary>
        /// Disables Expect: 100-continue process-wide, then creates the client and applies the
        /// shared proxy, credentials and three-minute timeout.
        /// </summary>
        public static StoreAccessWebService CatalogLoaderStore()
        {
            UtilSmall.ServicePointManagerExpect100Continue();
            StoreAccessWebService ws = StoreAccessWebServiceGetSafe();
            ProxySet(ws);
            return ws;
        }

        private static StoreAccessWebService StoreAccessWebServiceGetSafe()
        {
            return new StoreAccessWebService();
        }

        /// <summary>
        /// Same steps as CatalogLoaderStore, for the other web service type.
        /// </summary>
        public static CatalogLoaderWebService WebServiceGet()
        {
            UtilSmall.ServicePointManagerExpect100Continue();
            CatalogLoaderWebService ws = new CatalogLoaderWebService();
            ProxySet(ws);
            return ws;
        }

        /// <summary>
        /// Timeout is in milliseconds: 3 * 60 * 1000 = 180000, three minutes. A cached client
        /// supplies proxy and credentials; otherwise one is built, possibly through the proxy
        /// dialog, and cached for later calls.
        /// </summary>
        private static void ProxySet(System.Web.Services.Protocols.SoapHttpClientProtocol client)
        {
            client.Timeout = 3 * 60 * 1000;
            if (_webClientDefaultForUser != null)
            {
                client.Credentials = _webClientDefaultForUser.Credentials;
                client.Proxy = _webClientDefaultForUser.Proxy;
            }
            else
            {
                WebClient wc;
                // WebAccessCheck fails only when building the default client throws. Only then is
                // the user asked for proxy details.
                if (!WebAccessCheck(out wc))
                {
                    ProxyInfoDlg dlg = new ProxyInfoDlg();
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        wc = dlg.Client;
                    }
                }

                // WebAccessCheck always assigns a WebClient, so wc is null here only if the
                // dialog's Client is null. Otherwise the chosen client is cached in the shared
                // field even after a cancelled dialog.
                if (wc != null)
                {
                    WebClientDefaultForUser = wc;
                    client.Proxy = wc.Proxy;
                    client.Credentials = wc.Credentials;
                }
            }
        }

        #region DEFAULT WEB CLIENT
        //
        //  Use WebClient Properties to get default WebClient object
        //
        public static WebClient WebClientDefaultForUser
        {
            // Lazily builds the default client on first read. The setter lets ProxySet replace it
            // with a user-configured one, which all later SOAP clients then reuse.
            get
            {
                if (_webClientDefaultForUser == null)
                {
                    _webClientDefaultForUser = WebClientDefaultGet();
                }
                return _webClientDefaultForUser;
            }
            set
            {
                _webClientDefaultForUser = value;
            }
        }
        #endregion

        /// <summary>
        /// Shared by every caller in the process. Null means no client has been built or set yet.
        /// </summary>
        static WebClient _webClientDefaultForUser = null;

        #region COPY DIRECTORY
        /// <summary>
        /// Errors, such as an access-denied folder, are passed to LogView.MsgBoxStop instead of
        /// being thrown, so callers continue even if the folder was not created.
        /// </summary>
        public static void CreateDirectoryIfNotExists(string directoryFullName)
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(directoryFullName);
                if (!di.Exists)
                {
                    di.Create();
                }
            }
            catch (System.Exception ex)
            {
                LogView.MsgBoxStop(ex.Message);
            }
        }

        #endregion
        #region WEB CLIENT STUFF

        //
        //  The default WebClient had been created
        //  based on Default Proxy and for user Credentials
        //  or Default Credentials
        //
        public static WebClient WebClientDefaultGet()
        {
            // Without a system default proxy the client keeps its own defaults. With one, both the
            // proxy and the client use the current user's default credentials.
            WebClient wc = new WebClient();

            if (WebRequest.DefaultWebProxy != null)
            {
                wc.Proxy = WebRequest.DefaultWebProxy;
                wc.Proxy.Credentials = CredentialCache.DefaultCredentials;
                wc.Credentials = System.Net.CredentialCache.DefaultCredentials;
            }

            return wc;
        }

        /// <summary>
        /// Returns false only when WebClientDefaultGet throws, showing the message first if verbose
        /// is true. wc then holds the plain WebClient created before the try.
        /// </summary>
        public static bool WebAccessCheck(out WebClient wc,
            bool verbose = true,
            string address = "",
            int port = 8080,
            string user = "",
            string pwd = "",
            string domain = "")
        {
            wc = new WebClient();
            try
            {
                wc = WebClientDefaultGet();
            }
            catch(System.Exception ex)
            {
                if (verbose)
                {
                    LogView.MsgBoxStop(ex.Message);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// ServicePointManager settings are static, so this affects every HTTP request the process
        /// makes afterwards; failures are only printed to debug output.
        /// </summary>
        public static void ServicePointManagerExpect100Continue()
        {
            try
            {
                ServicePointManager.Expect100Continue = false;
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Debug.Print(ex.Message);
            }
        }
        #endregion

        public static string TimeLabelGet(DateTime dt)
        {
            // Example output pattern "yyyyMMdd_HHmmss": it sorts chronologically as text and
            // contains no colons, so it is usable in file names.
            return dt.ToString("yyyyMMdd_HHmmss");
        }

        public static string TimeLabelGet()
        {
            return DateTime.Now.ToString("yyyyMMdd_HHmmss");
        }

        /// <summary>
        /// Appends the file name with built-in current date and time
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string FileNameWithPostFixLabel(string fileName, string label = null)
        {
            // Any directory part of fileName is dropped, so the result is a bare name. Passing
            // label = "" adds nothing, while null adds "_" plus the current time label.
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
            string fileExtension = Path.GetExtension(fileName);
            if (label == null)
            {
                label = "_" + TimeLabelGet();
            }
            return fileNameWithoutExtension + label + fileExtension;
        }

        /// <summary>
        /// return File Extension including the leading .
        /// </summary>
        /// <param name="imageValue"></param>
        /// <param name="defaultExtension"></param>
        /// <returns></returns>
        public static string FileExtensionGet(string imageValue, string defaultExtension = "")
        {
            // Example: "photo.JPG" → ".JPG". When Path.GetExtension throws ArgumentException, the
            // regex takes a trailing ".letters/digits" instead. A missing extension, null input or
            // any other error yields defaultExtension.
            try
            {
                string ext = null;

                try
                {
                    ext = System.IO.Path.GetExtension(imageValue);
                }
                catch (ArgumentException)
                {
                    ext = System.Text.RegularExpressions.Regex.Match(imageValue, @"\.([A-Za-z0-9]+)$", RegexOptions.Compiled).Value;
                }
                if (string.IsNullOrEmpty(ext))
                {
                    return defaultExtension;
                }
                return ext;
            }
            catch (System.Exception)
            {
                return defaultExtension;
            }
        }

        public static string TempFileNameGet(string outputDirectory,
            string extension =  ".tmp")
        {
            // GetRandomFileName only generates a name and creates no file. ChangeExtension adds
            // the dot if extension lacks one, e.g. "csv" → ".csv".
            string tempFileName = System.IO.Path.GetRandomFileName();
            tempFileName = System.IO.Path.ChangeExtension(tempFileName, extension);
            tempFileName = System.IO.Path.Combine(outputDirectory, tempFileName);

            return tempFileName;
        }

        public static int GetHashValueForShop(string str)
        {
            // String hash codes may be negative, so the sign is flipped to give a non-negative
            // number for the typical case.
            int retVal = str.GetHashCode();
            if (retVal < 0)
            {
                retVal = retVal * (-1);
            }
            return retVal;
        }

        #region ADMIN STUFF
        public static bool IsAdminRights()
        {
            bool isAdmin = false;
            try
            {
                // An "isadmin.txt" file in the data directory counts as admin rights. The Windows
                // role check runs only when that file is absent, and any error from either check
                // leaves false.
                string isAdminPath = System.IO.Path.Combine(ApplicationDataDirectory,"isadmin.txt");
                isAdmin = File.Exists(isAdminPath);
            }
            catch { }

            if (!isAdmin)
            {
                try
                {
                    isAdmin = (new WindowsPrincipal(WindowsIdentity.GetCurrent())).IsInRole(WindowsBuiltInRole.Administrator);
                }
                catch { }
            }
            return isAdmin;
        }
        #endregion

        public static string GetAbsoluteLink(string href, Uri link)
        {
            Uri uri;
            if (href.Contains(":"))
            {
                uri = new Uri(href);
            }
            else
            {
                uri = new Uri(link, href);
            }
            // Returns "" for links that leave link's host or whose scheme lacks "http", such as
            // "mailto:" or "ftp:" addresses.
            if (uri.Scheme.IndexOf("http", StringComparison.InvariantCultureIgnoreCase) < 0 || uri.Host != link.Host)
            {
                return "";
            }
            else
            {
                return uri.AbsoluteUri;
            }
        }

        /// <summary>
        /// intentionally created to have different meanings with ImageExtentionFill()
        /// for small images , for middle small images , for big images
        /// </summary>
        /// <param name="images"></param>
        /// <returns></returns>
        public static Dictionary<string, string> ImagesExtentionFill(Dictionary<string, string> images)
        {
            // Builds a new dictionary with the same keys and filled-in values. On any exception,
            // including null input, the input itself is returned as it was (null stays null).
            try
            {
                Dictionary<string, string> ret = new Dictionary<string, string>(images.Count);
                foreach (var kvp in images)
                {
                    ret[kvp.Key] = UtilSmall.ImageExtentionFill(kvp.Value);
                }
                return ret;
            }
            catch (System.Exception)
            {
                return images;
            }
        }


        public static string ImageExtentionFill(string imageName)
        {
            var mimeType = CatalogLoader.MimeTypes.ContentTypeByExtensionGet(imageName);
            // A name for which CatalogLoader.MimeTypes returns no content type gains ".jpg" (e.g.
            // "photo" → "photo.jpg"); names it recognises are returned unchanged.
            return string.IsNullOrEmpty(mimeType) ? string.Format("{0}.jpg", imageName) : imageName;
        }

        public static string GetFileNameFromUrl(string formattedValue)
        {
            string[] parts = formattedValue.Split(new string[] { "\\","/" }, StringSplitOptions.RemoveEmptyEntries);
            formattedValue = "";

            if (parts.Length > 0)
            {
                formattedValue = parts[parts.Length-1];
            }

            formattedValue = FileNameClearGet(formattedValue);

            return formattedValue;
            
        }

        [Obsolete("Please use FileNameClearGet()", true)]
        public static string GetClearFileName(string origFile)
        {
            return FileNameClearGet(origFile);
        }

        public static string FileNameClearGet(string origFile)
        {
            // Both invalid-name and invalid-path characters go into one escaped regex character
            // class, and each match becomes "_".
            string invalidChars = string.Format("{0}{1}", new string(Path.GetInvalidFileNameChars()), new string(Path.GetInvalidPathChars()));
            Regex removeInvalidChars = new Regex(string.Format("[{0}]", Regex.Escape(invalidChars)));
            return removeInvalidChars.Replace(origFile, "_");
        }

        /// <summary>
        /// Reads only the first line of cache.conf in the binary directory. "mode=database" selects
        /// MySQL, since the key is ignored and the value is compared in upper case. "mode =
        /// database" keeps File because of the leading space; no file also means File.
        /// </summary>
        public static CacheMode CacheModeFromSettingsFileGet()
        {
            CacheMode retVal = CacheMode.File;

            var cacheFileName = Path.Combine(ApplicationBinaryDirectory, "cache.conf");
            if(File.Exists(cacheFileName))
            {
                string[] lines = File.ReadAllLines(cacheFileName);
                // read only first line
                if(lines.Length > 0)
                {
                    string[] parts = lines[0].Split('=');
                    if(parts.Length > 1)
                    {
                        if (parts[1].ToUpperInvariant().Equals("DATABASE"))
                        {
                            retVal = CacheMode.MySQL;
                        }
                    }
                }
            }
            return retVal;
        }






        #region PROXY STUFF

        public static WebProxy InitProxyFromString(string proxyString)
        {
            WebProxy ret;
            // Example: "host:8080:user:pwd" → proxy host:8080 with user and password. A string
            // without ':' is split on "[next]" instead. An empty string throws "Invalid proxy
            // string", and a non-numeric port makes Convert.ToInt32 throw FormatException.
            string[] proxy = UtilSmall.GetParts(proxyString, ":");
            if (proxy != null && proxy.Length == 1)
            {
                proxy = UtilSmall.GetParts(proxyString, UtilSmall.CNT_DELIMETER_NEXT);
            }
            if (proxy != null && proxy.Length > 1)
            {
                ret = new WebProxy(proxy[0], Convert.ToInt32(proxy[1]));
                if (proxy.Length > 2)
                {
                    ret.Credentials = new NetworkCredential();
                    (ret.Credentials as NetworkCredential).UserName = proxy[2];
                }
                if (proxy.Length > 3)
                {
                    (ret.Credentials as NetworkCredential).Password = proxy[3];
                }
            }
            else
            {
                throw new System.Exception("Invalid proxy string: " + proxyString);
            }
            return ret;
        }

        #endregion
        #region LOG STUFF
        /// <summary>
        /// One TaskInfo shared by all static logging calls in the process.
        /// </summary>
        static TaskInfo m_ti = new TaskInfo();
        /// <summary>
        /// Use this method to log debug info even in non-UI threads
        /// This method adds specified debug info to log without any UI interaction
        /// </summary>
        /// <param name="ex"></param>
        public static void LogDebug(System.Exception ex)
        {
            m_ti.AddLogError("LogDebug", ex);
        }

        public static void LogDebug(string msg)
        {
            m_ti.AddLogInfo(msg);
        }
        #endregion

        #region ZIP STUFF

        public static void UnZip(string unpackDirectory, string zipFilePath)
        {
            using (ZipFile zip = Ionic.Zip.ZipFile.Read(zipFilePath))
            {
                // Existing files in unpackDirectory are overwritten without prompting; the using
                // block disposes the archive even if extraction throws.
                zip.ExtractAll(unpackDirectory, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
            }
        }
        #endregion


        /// <summary>
        /// Leading whitespace is dropped when a line break follows. A '\r' anywhere is preferred
        /// over an earlier '\n'.
        /// </summary>
        public static string FirstLineGet(string origValue)
        {
            // Example: "  ab\ncd" → "ab". Without any line break the original is returned, leading
            // whitespace included.
            string ret = origValue;
            int newLine = origValue.TrimStart().IndexOf("\r");
            if (newLine < 0)
            {
                newLine = origValue.TrimStart().IndexOf("\n");
            }
            if (newLine > -1)
            {
                ret = origValue.TrimStart().Substring(0, newLine);
            }
            return ret;
        }

        public static string[] GetParts(string delimitedText, string delimiter = CNT_DELIMETER_NEXT)
        {
            return delimitedText.Split(new string[] { delimiter }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// partsCount caps the number of pieces, so the last piece keeps any further delimiters:
        /// "k=v=w" with 2 and "=" → ["k","v=w"].
        /// </summary>
        public static string[] GetParts(string delimitedText, int partsCount, string delimiter = CNT_DELIMETER_NEXT)
        {
            return delimitedText.Split(new string[] { delimiter }, partsCount, StringSplitOptions.RemoveEmptyEntries);
        }

        public static string[] GetParts(string delimitedText, string[] delimiters)
        {
            return delimitedText.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
        }

        public static double ConvertToDouble(string numericalValue)
        {
            // 1383,843.564953 ->  1383843.564953
            var regularExpr = new System.Text.RegularExpressions.Regex(@"([\d]+,)+(?=[\d]+\.\d+)",
            RegexOptions.Compiled);

            // First strips thousands commas where a decimal point follows: "1,234.5" → "1234.5".
            System.Text.RegularExpressions.MatchCollection matchCollection = regularExpr.Matches(numericalValue);
            foreach (System.Text.RegularExpressions.Match match in matchCollection)
            {
                var cleanedMatchValue = match.Value.Replace(",", "");
                numericalValue = numericalValue.Replace(match.Value, cleanedMatchValue);
            }

            //
            // "1 Gb, 700 Mb," -> "1 Gb,. 700 Mb,"
            //
            //
            // ru-ru "7 610,000000 р." -> "7 610.000000 р."
            // "609,823529 " -> "609.823529 "
            numericalValue = System.Text.RegularExpressions.Regex.Replace(numericalValue, @"(?<=\d+),(?=\d+)", ".", System.Text.RegularExpressions.RegexOptions.Compiled);
            // " 7 610.000000 р." -> "7610.000000"
            // "1.7GHz/1 gb DDR3" -> "17/1 gb DDR3"
            numericalValue = System.Text.RegularExpressions.Regex.Replace(numericalValue, @"((?<=\D)\.)|(\.(?=\D))", "", System.Text.RegularExpressions.RegexOptions.Compiled);
            numericalValue = System.Text.RegularExpressions.Regex.Replace(numericalValue, @"[^\-\d\.]", "", System.Text.RegularExpressions.RegexOptions.Compiled);
            return Convert.ToDouble(numericalValue, CultureInfo.InvariantCulture);

        }

        #region EXTERNAL IP STUFF

        public static string ExternalUserIPGet()
        {
            WebClient wc = new WebClient();
            // Download errors are not caught and reach the caller.
            string ipAddrFromHtml = wc.DownloadString("http://ipcheck.example/");
            // Takes the first text the pattern accepts, up to four groups of one to three digits
            // each optionally followed by a dot. An empty string means no match.
            var ipMatch = Regex.Match(ipAddrFromHtml, @"([\d]{1,3}\.?){4}");
            if (ipMatch.Success)
            {
                return ipMatch.Value;
            }
            else
                return string.Empty;
        }

        #endregion

        /// <summary>
        /// This function is used in dialogs because there are some problems 
        /// with automatic size resizing when the users change font size on the PC
        /// </summary>
        /// <param name="targetUserControl">e.g. this</param>
        /// <param name="currentWidth"></param>
        /// <returns></returns>
        public static int ScaleDimensionControlWidthGet(UserControl targetUserControl, int currentWidth)
        {
            var scale = targetUserControl.AutoScaleDimensions.Width;
            // Scales a width by AutoScaleDimensions.Width / 6. Example: Width 12 and currentWidth
            // 100 → 200. The integer cast truncates.
            return (int)(currentWidth * scale / 6);
        }

        /// <summary>
        /// This function is used in dialogs because there are some problems 
        /// with automatic size resizing when the users change font size on the PC
        /// </summary>
        /// <param name="targetUserControl">e.g. this</param>
        /// <param name="currentHeight"></param>
        /// <returns></returns>
        public static int ScaleDimensionControlHeightGet(UserControl targetUserControl, int currentHeight)
        {
            var scale = targetUserControl.AutoScaleDimensions.Height;
            // Same scaling for heights with divisor 13. Example: Height 26 and currentHeight 20 →
            // 40.
            return (int)(currentHeight * scale / 13);
        }
        #endregion
    }
}
