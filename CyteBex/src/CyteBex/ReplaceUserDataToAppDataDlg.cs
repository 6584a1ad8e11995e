/*
 * Moves a user's working data from the program's startup folder into the per-user data directory
 * that UtilSmall.ApplicationDataDirectory resolves. MainProcess, the Runnable override, runs
 * UserDataReplaceToAppData. That method first asks NeedCopyFile whether the data still lives only
 * in the old place. It then copies each listed directory recursively through DirectoryCopy, and
 * afterwards copies selected top-level files. Old and new paths join the same short names from
 * dirNames onto both roots, so both places share one layout. Nothing is deleted or overwritten: a
 * file already at the destination is left as it is, and progress lines go to m_ti's log.
 */
using CatalogLoader;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace CyteBex
{
    public class ReplaceUserDataToAppDataDlg : Runnable
    {
        /// <summary>
        /// NeedCopyFile reads this list by position (0 to 4 and 6), so reordering or inserting
        /// names changes which folders that check looks at. The copy loop itself uses every name,
        /// Log included.
        /// </summary>
        List<string> dirNames = new List<string> 
            { "Cache", "Databases", "ExportFiles", "ImageStore",
                "LocalSettings", "Log", "SiteSearchPlugins" };

        /// <summary>
        /// The parameters are ignored and no result is produced; all the work is the copy below.
        /// </summary>
        public override void MainProcess(object[] parameters, out object result)
        {
            UserDataReplaceToAppData();
            result = null;
        }
        public void UserDataReplaceToAppData()
        {
            // Copying runs only when no user folder exists yet in the data directory and at least
            // one exists beside the executable, so a second run after a successful copy does
            // nothing.
            if(NeedCopyFile())
            {
                        // Maps, for example, "<startup>\Databases" to "<data directory>\Databases"
                        // for each name in dirNames.
                        var directoriesDictionary = OldPathDirectoriesToNewPathDirectoriesGet(dirNames);
                        m_ti.StatusTextSet("The process of copying files.");
                        foreach (var d in directoriesDictionary)
                        {
                            // Source folders that are missing are skipped. CanContinue is checked
                            // once per folder, so a stop request takes effect before the next
                            // folder, not in the middle of one.
                            if (DirectoryExists(d.Key, false) && m_ti.CanContinue())
                            {
                                DirectoryCopy(d.Key, d.Value, true);
                            }
                        }

                        // Only files directly in the startup folder are scanned; subfolders are
                        // covered by the directory loop above.
                        var files = Directory.GetFiles(Application.StartupPath, "*");
                        foreach (var file in files)
                        {
                            string fileExt = Path.GetExtension(file).ToUpper();
                            // The prefix and the extensions are compared in upper case, so
                            // "userParameters_x.dat" and "a.MyShop" both qualify.
                            bool isUserDataModule = Path.GetFileName(file).ToUpper().StartsWith("USERPARAMETERS_");
                            bool isMyShop = fileExt.Equals(".MYSHOP");
                            bool isChecked = fileExt.Equals(".CHECKED");
                            if(isUserDataModule || isMyShop || isChecked)
                            {
                                var userFile = Path.Combine(UtilSmall.ApplicationDataDirectory, Path.GetFileName(file));
                                // A file already in the data directory is kept as it is; the
                                // user's copy there wins over the one beside the executable.
                                if (File.Exists(userFile))
                                {
                                    continue;
                                }
                                m_ti.AddLogInfo(string.Format(" Start to copy the file: \"{0}\".", Path.GetFileName(file)));
                                // Without the overwrite flag File.Copy throws if the target
                                // exists; any I/O error here is not caught and reaches the caller.
                                File.Copy(file, userFile);
                                m_ti.AddLogInfo(
                                    string.Format(" Finished copy the file: \"{0}\".", Path.GetFileName(file)));
                            }
                        }
            }
        }

        /// <summary>
        /// " Cache", "Databases", "ExportFiles", "ImageStore",
        ///   "LocalSettings", "Log", "SiteSearchPlugins"
        /// </summary>
        /// <returns></returns>
        public bool NeedCopyFile()
        {
            // The six checks cover every entry of dirNames except "Log" (index 5). The default
            // isNewDir = true means these look in the data directory.
            bool cacheExistsUser = DirectoryExists(dirNames[0]);
            bool databasesExistsUser = DirectoryExists(dirNames[1]);
            bool exportFilesExistsUser = DirectoryExists(dirNames[2]);
            bool imageStorExistsUser = DirectoryExists(dirNames[3]);
            bool localSettingsExistsUser = DirectoryExists(dirNames[4]);
            bool siteSearchPluginsExistsUser = DirectoryExists(dirNames[6]);

            // проверка, есть ли данные пользователя в новом месте
            bool noUserDataInNewPlace = (!cacheExistsUser && !databasesExistsUser && !exportFilesExistsUser && !imageStorExistsUser && !localSettingsExistsUser && !siteSearchPluginsExistsUser);

            bool cacheExists = DirectoryExists(dirNames[0], false);
            bool databasesExists = DirectoryExists(dirNames[1], false);
            bool exportFilesExists = DirectoryExists(dirNames[2], false);
            bool imageStorExists = DirectoryExists(dirNames[3], false);
            bool localSettingsExists = DirectoryExists(dirNames[4], false);
            bool siteSearchPluginsExists = DirectoryExists(dirNames[6], false);

            // проверка, есть ли данные пользователя в старом местею
            bool noUserDataInOldPlace = (!cacheExists && !databasesExists && !exportFilesExists && !imageStorExists && !localSettingsExists && !siteSearchPluginsExists);

            // True only when none of the six folders is in the new place and at least one is in
            // the old place. Example: Databases exists only beside the executable → true; if Cache
            // also exists in the data directory → false.
            return noUserDataInNewPlace && !noUserDataInOldPlace;
        }

        /// <summary>
        /// Creates the destination if needed, copies files that are not already there, then
        /// recurses into each subfolder when copySubDirs is true. Existing destination files are
        /// never replaced.
        /// </summary>
        public void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            DirectoryInfo fromDir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] subDirs = fromDir.GetDirectories();

            if (!fromDir.Exists)
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);

            if (!Directory.Exists(destDirName))
            {
                m_ti.AddLogInfo(string.Format("Start to copy the directory: \"{0}\".", sourceDirName));
                // CreateDirectory also creates any missing parent folders, so a nested destination
                // needs no extra step.
                Directory.CreateDirectory(destDirName);
                m_ti.AddLogInfo(string.Format("Directory \"{0}\" is copied to the \"{1}\"", sourceDirName, destDirName));
            }


            FileInfo[] files = fromDir.GetFiles();
            foreach (FileInfo file in files)
            {
                string destFilePath = Path.Combine(destDirName, file.Name);
                m_ti.AddLogInfo(string.Format("File \"{0}\" is copied.", file.Name));

                if (!File.Exists(destFilePath))
                {
                    m_ti.AddLogInfo(string.Format(" Start to copy the file: \"{0}\".", file.Name));
                    // The false flag makes CopyTo refuse to overwrite. The File.Exists check above
                    // already skips such files.
                    file.CopyTo(destFilePath, false);
                    m_ti.AddLogInfo(string.Format(" Finished copy the file: \"{0}\".", file.Name));
                }
            }

            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in subDirs)
                {
                    string destSubDirPath = Path.Combine(destDirName, subdir.Name);

                    // The recursion passes the same copySubDirs value, so the whole tree below
                    // sourceDirName is copied.
                    DirectoryCopy(subdir.FullName, destSubDirPath, copySubDirs);
                }
            }
        }

        /// <summary>
        /// The parameter hides the field of the same name. A name repeated in the list would make
        /// Add throw ArgumentException.
        /// </summary>
        private Dictionary<string, string> OldPathDirectoriesToNewPathDirectoriesGet(List<string> dirNames)
        {
            var retDict = new Dictionary<string, string>();
            foreach (var dir in dirNames)
            {
                var keyDir = Path.Combine(Application.StartupPath, dir);
                var valueDir = Path.Combine(UtilSmall.ApplicationDataDirectory, dir);
                retDict.Add(keyDir, valueDir);
            }
            return retDict;
        }

        /// <summary>
        /// isNewDir true (the default) checks under the data directory; false checks under
        /// Application.StartupPath. dirName is a short folder name joined to that root.
        /// </summary>
        private bool DirectoryExists(string dirName, bool isNewDir = true)
        {
            return isNewDir ? Directory.Exists(Path.Combine(UtilSmall.ApplicationDataDirectory, dirName)) : Directory.Exists(Path.Combine(Application.StartupPath, dirName));
        }
    }
}
