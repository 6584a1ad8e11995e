using System;
using System.Globalization;
using Microsoft.Win32;

namespace CyteBex
{
    /// <summary>
    /// UI language of the user. It is kept under HKCU, not in the data folder, because the data
    /// folder's name depends on it (UtilSmall.ApplicationManufacturerGet).
    /// </summary>
    public class UTexts
    {
        private const string CNT_REGISTRY_KEY = @"Software\catalogvendor.example\CatalogLoader";
        private const string CNT_CULTURE_NAME = "CultureName";

        private static readonly object _sync = new object();
        private static UTexts _instance;

        private string _cultureName;

        private UTexts()
        {
            string stored = null;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(CNT_REGISTRY_KEY))
            {
                if (key != null)
                    stored = key.GetValue(CNT_CULTURE_NAME) as string;
            }
            _cultureName = CultureNameValidGet(stored);
        }

        public static UTexts InstanceGet()
        {
            lock (_sync)
            {
                return _instance ?? (_instance = new UTexts());
            }
        }

        /// <summary>
        /// Never empty: an empty or unknown name becomes CultureLanguage.Default. Setting it stores it
        /// for the next runs.
        /// </summary>
        public string CultureName
        {
            get { return _cultureName; }
            set
            {
                _cultureName = CultureNameValidGet(value);
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(CNT_REGISTRY_KEY))
                {
                    key.SetValue(CNT_CULTURE_NAME, _cultureName);
                }
            }
        }

        public bool Ru
        {
            get { return CultureName == CultureLanguage.Russian; }
        }

        private static string CultureNameValidGet(string name)
        {
            try
            {
                if (!string.IsNullOrEmpty(name))
                    return CultureInfo.GetCultureInfo(name).Name;
            }
            catch (ArgumentException)
            {
            }
            return CultureLanguage.Default;
        }
    }
}
