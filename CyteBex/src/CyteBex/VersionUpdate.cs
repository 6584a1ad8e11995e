/*
 * Compares a locally saved dotted version with the first line of a version file downloaded from
 * the update path and, if the user agrees, starts an updater executable with elevation and ends
 * the current process. UpdateCheck returns true only when the update was started; a missing local
 * file, a network error, a declined prompt or an equal or older remote version all give false.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;
using System.Collections.Generic;

namespace CyteBex
{
    public class VersionUpdate
    {
        /// <summary>
        /// Parts are compared as integers left to right and the first differing part decides; an
        /// unparsable part counts as 0 and extra parts on the longer side are ignored. Local
        /// "1.4.9" against remote "1.5.0" prompts; against "1.4" it does not.
        /// </summary>
        public bool UpdateCheck(string versionFile) 
        {
            //Проверка наличия и чтение файла-версии
            string lastLocalVersionFile = Path.Combine(UtilSmall.ApplicationDataDirectory, @"version.info");

            if (!File.Exists(lastLocalVersionFile)) return false;
            string verionText = File.ReadAllText(lastLocalVersionFile);
            string[] verionNumbersLocal = verionText.Split('.');


            //Проверка версии
            List<string> lines = new List<string>();
            
            string line = String.Empty;
            try
            {
                WebClient webClient = new WebClient();
                string versionUrl = upPath + versionFile;
                Stream stream = webClient.OpenRead(versionUrl);
                using (StreamReader reader = new StreamReader(stream))
                {
                    while (reader.Peek() != -1)
                    {
                        line = reader.ReadLine();
                        lines.Add(line);
                    }

                    // Written to the working directory and deleted below only when no update
                    // starts.
                    File.WriteAllLines(@"newversion.info", lines);

                    string[] verionNumbersWeb = lines[0].Split('.');
                    for (int i = 0; i < verionNumbersLocal.Length && i < verionNumbersWeb.Length; i++)
                    {
                        int oldVersionInt = 0;
                        int.TryParse(verionNumbersLocal[i], out oldVersionInt);
                        int newVersionInt = 0;
                        int.TryParse(verionNumbersWeb[i], out newVersionInt);
                        if (newVersionInt > oldVersionInt)
                        {
                            DialogResult result = MessageBox.Show("Доступна новая версия: " + lines[0] + ".\n Вы хотите обновить старую версию?", "Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                            if (result == DialogResult.Yes)
                            {
                                UpdateStart();
                                return true;
                            }
                            // The user declined, so lower parts are not compared.
                            break;
                        }
                        // The local part is higher, so the local version is newer whatever
                        // follows.
                        if (newVersionInt < oldVersionInt)
                            break;
                    }
                    File.Delete(@"newversion.info");
                    return false;
                }
            }
            catch (WebException)
            {
                return false;
            }
            // The user cancelled the elevation prompt of the updater.
            catch (System.ComponentModel.Win32Exception)
            {
                return false;
            }
        }
       

        private string upPath = "http://updates.example/downloads/";

        /// <summary>
        /// Does nothing unless the updater is in the working directory. If the elevation prompt
        /// throws, Kill is never reached and the application keeps running.
        /// </summary>
        public void UpdateStart() 
        {
            if (File.Exists("catalogLoaderUpdate.exe"))
            {
                Process.Start(new ProcessStartInfo() { FileName = @"catalogLoaderUpdate.exe", Verb = "runas" });
                Process.GetCurrentProcess().Kill();
            }
        }
    }
}
