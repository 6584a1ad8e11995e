/*
 * Dialog for editing per-project parameters in a key/value grid plus six fixed system settings,
 * saved together as one string dictionary in a settings file. The constructor loads saved values
 * from the file chosen by UserSettingsFile, the caller fills the grid through
 * ParametersShowInGrid, and Load applies saved system values to the controls. Both the OK click
 * and form closing call Save, which writes ParametersGet's dictionary back to the same file, so
 * closing with OK writes it twice.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CyteBex;
using System.IO;
using CatalogLoader;

namespace DataStudio
{
    public partial class UserParametersDlg : Form
    {
        /// <summary>
        /// Keys for the fixed controls, stored in the same dictionary as grid parameters;
        /// ParametersGet lets a control's value replace a grid parameter with the same key.
        /// </summary>
        public static string SYS_CACHE_ENABLE = "SYS_CACHE_ENABLE";
        public static string SYS_PROXY_USE = "SYS_PROXY_USE";
        public static string SYS_DELAY = "SYS_DELAY";
        public static string SYS_ATTEMPTS = "SYS_ATTEMPTS";
        public static string SYS_LIMIT_DOWNLOAD_ENABLE = "SYS_LIMIT_DOWNLOAD_ENABLE";
        public static string SYS_COUNT_PRODUCTS = "SYS_COUNT_PRODUCTS";

        public bool willRunScheduler;
        public string _projectName = "";
        public string pathToDirCurrentSetting;

        /// <summary>
        /// Holds the values read from the settings file; a failed load is ignored and the dialog
        /// falls back to defaults.
        /// </summary>
        Dictionary<string, string> _userParametersFromFiles = new Dictionary<string, string>();

        /// <summary>
        /// The scheduler flags and settings directory must be assigned before the file is loaded,
        /// because UserSettingsFile depends on them.
        /// </summary>
        public UserParametersDlg(string projectName, bool willRunScheduler = false, bool isSchedulerSettingMode = false, string currentSettingsDir="", bool allowMaxProductSet = true)
        {
            InitializeComponent();
            _projectName = projectName;
            this.willRunScheduler = willRunScheduler;
            pathToDirCurrentSetting = currentSettingsDir;
            _isSchedulerSettingMode = isSchedulerSettingMode;
            try
            {
                StringArrayLoader.LoadFromFile(UserSettingsFile, out _userParametersFromFiles);
            }
            catch { }

            _allowMaxProductSet = allowMaxProductSet;
            checkBoxSpecificCountOfProduct.Visible = allowMaxProductSet;
            CountOfProductShow();
            this.Text = this.Text + " " + _projectName;
        }

        /// <summary>
        /// In scheduler mode the file lives in the settings directory and its name gets a postfix
        /// built from that directory's last path component; otherwise it is
        /// "UserParameters_&lt;project&gt;.settings" in the application data directory.
        /// </summary>
        public string UserSettingsFile
        {
            get
            {
                string settingFile = null;

                if (willRunScheduler || _isSchedulerSettingMode)
                {
                    string schedulerParametersFileName = "Scheduler_UserParameters.settings";
                    string schedulerParametersFileNameExtend = UtilSmall.FileNameWithPostFixLabel(
                        schedulerParametersFileName,
                        '_' + Path.GetFileName(pathToDirCurrentSetting));
                    settingFile = Path.Combine(pathToDirCurrentSetting, schedulerParametersFileNameExtend);
                }
                else
                {
                    settingFile = Path.Combine(
                        UtilSmall.ApplicationDataDirectory
                 , string.Format("UserParameters_{0}.settings", _projectName));
                }
                return settingFile;
            }
        }

        /// <summary>
        /// Saved values take precedence over the given defaults. Calling this twice adds every row
        /// twice; ParametersGet then keeps the last value per key.
        /// </summary>
        public void ParametersShowInGrid(Dictionary<string, string> parameters)
        {
            string valueSaved;
            foreach (var parameter in parameters)
            {
                if (_userParametersFromFiles.ContainsKey(parameter.Key))
                {
                    valueSaved = _userParametersFromFiles[parameter.Key];
                }
                else
                {
                    valueSaved = parameter.Value;
                }
                appDataSet.Params.AddParamsRow(parameter.Key, valueSaved);
            }
        }

        private void CustomSettingsDlg_Load(object sender, EventArgs e)
        {
            dataGridViewParams.AutoResizeColumns();

            textBoxCache.Text = ProjectHelperCommon.CacheFolderGet("");

            CountOfProductShow();

            if (textBoxCache.Text.Length > 0)
                textBoxCache.Select(textBoxCache.Text.Length - 1, 1);

            bool boolVal;

            if (_userParametersFromFiles.ContainsKey(SYS_CACHE_ENABLE))
            {
                // A stored value that is not a boolean unchecks the box; a missing key keeps the
                // designer state.
                checkBoxCacheEnable.Checked = (bool.TryParse(_userParametersFromFiles[SYS_CACHE_ENABLE], out boolVal)) ? boolVal : false;
            }
            if (_userParametersFromFiles.ContainsKey(SYS_PROXY_USE))
            {
                checkBoxProxy.Checked = (bool.TryParse(_userParametersFromFiles[SYS_PROXY_USE], out boolVal)) ? boolVal : false;
            }

            int intVal;

            if (_userParametersFromFiles.ContainsKey(SYS_DELAY))
            {
                // NumericUpDown.Value throws when the number is outside Minimum..Maximum, and
                // nothing here catches it.
                if (int.TryParse(_userParametersFromFiles[SYS_DELAY], out intVal))
                {
                    numericUpDownDelay.Value = intVal;
                }
            }
            if (_userParametersFromFiles.ContainsKey(SYS_ATTEMPTS))
            {
                if (int.TryParse(_userParametersFromFiles[SYS_ATTEMPTS], out intVal))
                {
                    numericUpDownAttempsToLoad.Value = intVal;
                }
            }


            //ограничение кол-ва товаров
            // Visible reads false until the form is shown, so the constructor's choice is used.
            numericUpDownCountProductsInCategory.Value = 0;
            // The count is loaded only when the limit is enabled; a negative or unparsable count
            // leaves 0.
            if (_allowMaxProductSet)
            {
                bool productsLimitEnable = false;
                if (_userParametersFromFiles.ContainsKey(SYS_LIMIT_DOWNLOAD_ENABLE))
                {
                    bool.TryParse(_userParametersFromFiles[SYS_LIMIT_DOWNLOAD_ENABLE], out productsLimitEnable);
                }
                checkBoxSpecificCountOfProduct.Checked = productsLimitEnable;

                if (_userParametersFromFiles.ContainsKey(SYS_COUNT_PRODUCTS) &&
                    checkBoxSpecificCountOfProduct.Checked)
                {
                    int param;
                    if (int.TryParse(_userParametersFromFiles[SYS_COUNT_PRODUCTS], out param))
                    {
                        if (param >= 0)
                        {
                            numericUpDownCountProductsInCategory.Value = param;
                        }
                    }
                }
            }
        }
        bool _isSchedulerSettingMode;
        bool _allowMaxProductSet;

        private void checkBoxSpecificCountOfProduct_CheckedChanged(object sender, EventArgs e)
        {
            CountOfProductShow();
        }

        /// <summary>
        /// Both controls are shown only when the limit box is checked and limits are allowed for
        /// this dialog.
        /// </summary>
        private void CountOfProductShow()
        {
            numericUpDownCountProductsInCategory.Visible =
                labelCountOfMaxProductsInCat.Visible =
                checkBoxSpecificCountOfProduct.Checked && _allowMaxProductSet;
        }

        private void checkBoxAdditionalSettings_CheckedChanged(object sender, EventArgs e)
        {
            panelAdditionalSettings.Visible = checkBoxAdditionalSettings.Checked;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            Save();
        }

        private void CustomSettingsDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            Save();
        }

        private void Save()
        {
            // Commits a cell still being edited, or its typed value would be missing from the
            // saved dictionary.
            dataGridViewParams.EndEdit();

            Dictionary<string, string> pars = ParametersGet();

            try
            {
                // Errors writing the file are ignored, so the dialog closes either way.
                StringArrayLoader.Object2File(pars, UserSettingsFile, false);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Grid rows come first and the six system keys are written last; the count is stored even
        /// when the limit is off, e.g. "0".
        /// </summary>
        public Dictionary<string, string> ParametersGet()
        {
            Dictionary<string, string> pars = new Dictionary<string, string>(appDataSet.Params.Rows.Count);
            foreach (CyteBexDataSet.ParamsRow r in appDataSet.Params.Rows)
            {
                pars[r.Key] = r.Value;
            }

            pars[SYS_CACHE_ENABLE] = checkBoxCacheEnable.Checked.ToString();
            pars[SYS_PROXY_USE] = checkBoxProxy.Checked.ToString();
            pars[SYS_DELAY] = numericUpDownDelay.Value.ToString();
            pars[SYS_ATTEMPTS] = numericUpDownAttempsToLoad.Value.ToString();
            pars[SYS_LIMIT_DOWNLOAD_ENABLE] = checkBoxSpecificCountOfProduct.Checked.ToString();
            pars[SYS_COUNT_PRODUCTS] = numericUpDownCountProductsInCategory.Value.ToString();
            return pars;
        }

    }
}
