/*
 * A borderless, always-on-top dialog lets the user pick a UI language from the names supplied by
 * CultureLanguage.SupportLanguagesNameToCodeGet. The constructor remembers the CultureName held by
 * the UTexts singleton, builds the controls, then fills the combo box and preselects an entry. On
 * closing, it writes a code back to UTexts.CultureName: the chosen code on OK from the set button,
 * or the remembered one on any other result, such as Cancel from the close button. The dialog does
 * not change the thread culture itself; CultureLanguageSet and LocalizeForm read that name later.
 */
namespace CyteBex
{
    #region

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    #endregion

    /// <summary>
    /// The culture language change dlg.
    /// </summary>
    public class CultureLanguageChangeDlg : Form
    {
        #region Fields

        /// <summary>
        /// The panel indent.
        /// </summary>
        private const int CNT_PANEL_INDENT = 2;

        /// <summary>
        /// The components.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// The _current language.
        /// </summary>
        private string _currentLanguage;

        /// <summary>
        /// The _selected language code.
        /// </summary>
        private string _selectedLanguageCode { get; set; }

        /// <summary>
        /// The _supported language name to code.
        /// </summary>
        private Dictionary<string, string> _supportedLanguageNameToCode;

        /// <summary>The button close.</summary>
        private Button buttonClose;

        /// <summary>The combo box languages.</summary>
        private ComboBox comboBoxLanguages;

        /// <summary>The button language set.</summary>
        private Button buttonLanguageSet;

        /// <summary>The panel culture language.</summary>
        private Panel panelCultureLanguage;

        #endregion

        #region Constructors and Destructors

        /// <summary>Initializes a new instance of the <see cref="CultureLanguageChangeDlg" /> class.</summary>
        public CultureLanguageChangeDlg()
        {
            // Read before InitializeComponent so the closing handler can restore it when the user
            // cancels.
            this._currentLanguage = UTexts.InstanceGet().CultureName;
            this.InitializeComponent();
            // Init must follow InitializeComponent, which creates the controls and applies the
            // form size from resources that the layout depends on.
            this.Init();
        }

        #endregion

        #region Methods

        /// <summary>The init.</summary>
        private void Init()
        {
            this.panelCultureLanguage.Location = new Point(CNT_PANEL_INDENT, CNT_PANEL_INDENT);
            // The panel is inset CNT_PANEL_INDENT pixels on every side: for a 300x120 form it sits
            // at (2,2) with size 296x116.
            this.panelCultureLanguage.Size = new Size(this.Width - (CNT_PANEL_INDENT * 2), this.Height - (CNT_PANEL_INDENT * 2));

            // The close button is pinned to the panel's top-right corner, 2 pixels in.
            this.buttonClose.Location = new Point(this.panelCultureLanguage.Width - this.buttonClose.Width - CNT_PANEL_INDENT, CNT_PANEL_INDENT);

            this._supportedLanguageNameToCode = CultureLanguage.SupportLanguagesNameToCodeGet();
            foreach (var item in this._supportedLanguageNameToCode)
            {
                this.comboBoxLanguages.Items.Add(item.Key);
            }

            // A stored code that no entry maps to, or no stored code at all, selects the first
            // name.
            if (!string.IsNullOrEmpty(this._currentLanguage) && this._supportedLanguageNameToCode.ContainsValue(this._currentLanguage))
            {
                var selectedLanguage =
                    this._supportedLanguageNameToCode.Where(lang => lang.Value.Equals(this._currentLanguage))
                        .Select(lang => lang.Key);
                // Several names can map to one code (Default and English both map to "en"), so the
                // last name the query yields is chosen.
                this.comboBoxLanguages.SelectedItem = selectedLanguage.LastOrDefault();
            }
            else
            {
                this.comboBoxLanguages.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The culture language change dlg_ form closing.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void CultureLanguageChangeDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                // SelectedItem is a display name added in Init, so it is a key of the same
                // dictionary.
                this._selectedLanguageCode = this._supportedLanguageNameToCode[this.comboBoxLanguages.SelectedItem.ToString()];
            }
            else
            {
                this._selectedLanguageCode = this._currentLanguage;
            }

            // This runs on every close, so cancelling puts back the value read in the constructor.
            UTexts.InstanceGet().CultureName = this._selectedLanguageCode;
        }

        /// <summary>
        /// The dispose.
        /// </summary>
        /// <param name="disposing">
        /// The disposing.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        /// <summary>The initialize component.</summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CultureLanguageChangeDlg));
            this.buttonClose = new System.Windows.Forms.Button();
            this.comboBoxLanguages = new System.Windows.Forms.ComboBox();
            this.buttonLanguageSet = new System.Windows.Forms.Button();
            this.panelCultureLanguage = new System.Windows.Forms.Panel();
            this.panelCultureLanguage.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.BackColor = System.Drawing.Color.Brown;
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.ForeColor = System.Drawing.Color.Maroon;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseCompatibleTextRendering = true;
            this.buttonClose.UseVisualStyleBackColor = false;
            // 
            // comboBoxLanguages
            // 
            this.comboBoxLanguages.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.comboBoxLanguages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxLanguages, "comboBoxLanguages");
            this.comboBoxLanguages.FormattingEnabled = true;
            this.comboBoxLanguages.Name = "comboBoxLanguages";
            // 
            // buttonLanguageSet
            // 
            this.buttonLanguageSet.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonLanguageSet.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonLanguageSet, "buttonLanguageSet");
            this.buttonLanguageSet.Name = "buttonLanguageSet";
            this.buttonLanguageSet.UseVisualStyleBackColor = false;
            // 
            // panelCultureLanguage
            // 
            this.panelCultureLanguage.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelCultureLanguage.Controls.Add(this.buttonLanguageSet);
            this.panelCultureLanguage.Controls.Add(this.buttonClose);
            this.panelCultureLanguage.Controls.Add(this.comboBoxLanguages);
            resources.ApplyResources(this.panelCultureLanguage, "panelCultureLanguage");
            this.panelCultureLanguage.Name = "panelCultureLanguage";
            // 
            // CultureLanguageChangeDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.WindowFrame;
            this.ControlBox = false;
            this.Controls.Add(this.panelCultureLanguage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CultureLanguageChangeDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CultureLanguageChangeDlg_FormClosing);
            this.panelCultureLanguage.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
