using System;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace ImportToCLP
{
    /// <summary>
    /// The Office keys the converter needs: Excel's trust of access to the VBA project object model
    /// (AccessVBOM = 1), which the VBA module insertion of ExcelImporter.CsvExportOld requires. Only
    /// the current user's installed Excel versions are looked at.
    /// </summary>
    public class CheckReg
    {
        private const string OfficeKey = @"Software\Microsoft\Office";
        private const string AccessVbom = "AccessVBOM";

        /// <summary>
        /// True when an installed Excel version lacks AccessVBOM = 1; with no Office keys nothing is asked.
        /// </summary>
        public bool RequireChangeOfficeKeys()
        {
            foreach (var version in ExcelVersionsGet())
            {
                using (var security = Registry.CurrentUser.OpenSubKey(SecurityKeyGet(version)))
                {
                    object value = security == null ? null : security.GetValue(AccessVbom);
                    if (!(value is int) || (int)value != 1)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets AccessVBOM = 1 for every installed Excel version; false when a write fails.
        /// </summary>
        public bool SetNewOfficeKeys()
        {
            try
            {
                foreach (var version in ExcelVersionsGet())
                {
                    using (var security = Registry.CurrentUser.CreateSubKey(SecurityKeyGet(version)))
                    {
                        security.SetValue(AccessVbom, 1, RegistryValueKind.DWord);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string SecurityKeyGet(string version)
        {
            return string.Format(@"{0}\{1}\Excel\Security", OfficeKey, version);
        }

        // Versions are the "<major>.<minor>" subkeys of Office that hold an Excel key.
        private static string[] ExcelVersionsGet()
        {
            using (var office = Registry.CurrentUser.OpenSubKey(OfficeKey))
            {
                if (office == null)
                    return new string[0];
                return Array.FindAll(office.GetSubKeyNames(), name =>
                {
                    if (!Regex.IsMatch(name, @"^\d+\.\d+$"))
                        return false;
                    using (var excel = office.OpenSubKey(name + @"\Excel"))
                        return excel != null;
                });
            }
        }
    }
}
