using System.Configuration;

namespace DataConvertor.Properties
{
    /// <summary>
    /// User settings of the converter, saved in the user's config file.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// 0 = simple view, 1 = professional view.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int Mode
        {
            get { return (int)this["Mode"]; }
            set { this["Mode"] = value; }
        }
    }
}
