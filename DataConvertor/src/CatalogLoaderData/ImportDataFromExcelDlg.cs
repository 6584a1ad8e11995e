/*
 * A WinForms control that turns what the user enters into a TemplateSettings and passes it to a
 * new ExcelImporter. The two browse buttons share FileSelect to fill their path boxes. Add rule
 * appends a removable rule row to panelRules. Run rebuilds the settings from the current field
 * values on every click, so nothing from an earlier run is carried over.
 */
using System;
using System.Windows.Forms;
using AnyStoreManager;
using CatalogLoader;
using CyteBex;

namespace CatalogLoaderData
{
    /// <summary>
    /// Professional mode: the workbook, one ExcelRuleUserControl per rule and the tree, outline
    /// and script options of a TemplateSettings. Run converts the workbook with ExcelImporter in
    /// the log window. Rows with no attribute or no rule are left out.
    /// </summary>
    public class ImportDataFromExcelDlg : UserControl
    {
        private Panel panelTop;
        private Label labelExcelFile;
        private TextBox textBoxExcelFile;
        private Button buttonExcelFile;
        private CheckBox checkBoxTreeUse;
        private TextBox textBoxTreeFile;
        private Button buttonTreeFile;
        private CheckBox checkBoxOutlineUse;
        private Button buttonRuleAdd;
        private Label labelRule;
        private Button buttonRun;
        private Panel panelScript;
        private TextBox textBoxScript;
        private Label labelScript;
        private FlowLayoutPanel panelRules;

        public ImportDataFromExcelDlg()
        {
            InitializeComponent();
        }

        private void buttonExcelFile_Click(object sender, EventArgs e)
        {
            FileSelect(textBoxExcelFile, "Excel (*.xlsx;*.xls)|*.xlsx;*.xls|All files (*.*)|*.*");
        }

        private void buttonTreeFile_Click(object sender, EventArgs e)
        {
            FileSelect(textBoxTreeFile, "Category tree (*.grabCatalog)|*.grabCatalog|All files (*.*)|*.*");
        }

        static void FileSelect(TextBox textBox, string filter)
        {
            // The dialog opens on the path already typed. The box changes only on OK, so Cancel
            // keeps the old value.
            using (var dlg = new OpenFileDialog { Filter = filter, FileName = textBox.Text })
            {
                if (dlg.ShowDialog() == DialogResult.OK) textBox.Text = dlg.FileName;
            }
        }

        private void buttonRuleAdd_Click(object sender, EventArgs e)
        {
            var rule = new ExcelRuleUserControl();
            rule.Init();
            // The lambda captures this row, so each Remove button removes and disposes only its
            // own row. A control taken out of Controls is no longer disposed with its parent, so
            // it is disposed here.
            rule.buttonRemove.Click += (s, e) =>
            {
                panelRules.Controls.Remove(rule);
                rule.Dispose();
            };
            panelRules.Controls.Add(rule);
        }

        TemplateSettings TemplateSettingsGet()
        {
            // Paths are trimmed, but the script text is passed exactly as typed.
            var settings = new TemplateSettings
            {
                ExcelFile = textBoxExcelFile.Text.Trim(),
                TreeUse = checkBoxTreeUse.Checked,
                TreeFile = textBoxTreeFile.Text.Trim(),
                OutlineUse = checkBoxOutlineUse.Checked,
                Script = textBoxScript.Text
            };

            // The loop casts every child of panelRules to ExcelRuleUserControl, so that panel must
            // hold only rule rows. Rules keep the panel's order, which is the order the rows were
            // added.
            foreach (ExcelRuleUserControl rule in panelRules.Controls)
            {
                string attributeName = rule.comboBoxAttribute.Text.Trim();
                string ruleText = rule.textBoxRule.Text.Trim();
                // Both fields are trimmed before the check. For example, attribute
                // "SYS_PRODUCT_NAME" with rule "  " is dropped.
                if (attributeName.Length > 0 && ruleText.Length > 0)
                {
                    settings.Rules.Add(new ExcelExtractionEntityConfig { AttributeName = attributeName, Rule = ruleText });
                }
            }

            return settings;
        }

        private void buttonRun_Click(object sender, EventArgs e)
        {
            var importer = new DataConvertor.ExcelImporter.ExcelImporter();
            importer.TemplateSettings = TemplateSettingsGet();
            importer.RunStandartOnGui(LogViewMode.TaskBundle, false, true, true, false);
        }

        #region Component Designer generated code

        /// <summary>
        /// Controls are docked in reverse z-order. panelScript (added last) takes the bottom, then
        /// panelTop takes the top, and panelRules fills what is left.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelExcelFile = new System.Windows.Forms.Label();
            this.textBoxExcelFile = new System.Windows.Forms.TextBox();
            this.buttonExcelFile = new System.Windows.Forms.Button();
            this.checkBoxTreeUse = new System.Windows.Forms.CheckBox();
            this.textBoxTreeFile = new System.Windows.Forms.TextBox();
            this.buttonTreeFile = new System.Windows.Forms.Button();
            this.checkBoxOutlineUse = new System.Windows.Forms.CheckBox();
            this.buttonRuleAdd = new System.Windows.Forms.Button();
            this.labelRule = new System.Windows.Forms.Label();
            this.buttonRun = new System.Windows.Forms.Button();
            this.panelScript = new System.Windows.Forms.Panel();
            this.textBoxScript = new System.Windows.Forms.TextBox();
            this.labelScript = new System.Windows.Forms.Label();
            this.panelRules = new System.Windows.Forms.FlowLayoutPanel();
            this.panelTop.SuspendLayout();
            this.panelScript.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.labelExcelFile);
            this.panelTop.Controls.Add(this.textBoxExcelFile);
            this.panelTop.Controls.Add(this.buttonExcelFile);
            this.panelTop.Controls.Add(this.checkBoxTreeUse);
            this.panelTop.Controls.Add(this.textBoxTreeFile);
            this.panelTop.Controls.Add(this.buttonTreeFile);
            this.panelTop.Controls.Add(this.checkBoxOutlineUse);
            this.panelTop.Controls.Add(this.buttonRuleAdd);
            this.panelTop.Controls.Add(this.labelRule);
            this.panelTop.Controls.Add(this.buttonRun);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(660, 96);
            this.panelTop.TabIndex = 1;
            // 
            // labelExcelFile
            // 
            this.labelExcelFile.AutoSize = true;
            this.labelExcelFile.Location = new System.Drawing.Point(8, 11);
            this.labelExcelFile.Name = "labelExcelFile";
            this.labelExcelFile.Size = new System.Drawing.Size(56, 14);
            this.labelExcelFile.TabIndex = 0;
            this.labelExcelFile.Text = "Excel file:";
            // 
            // textBoxExcelFile
            // 
            this.textBoxExcelFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxExcelFile.Location = new System.Drawing.Point(100, 8);
            this.textBoxExcelFile.Name = "textBoxExcelFile";
            this.textBoxExcelFile.Size = new System.Drawing.Size(500, 20);
            this.textBoxExcelFile.TabIndex = 1;
            // 
            // buttonExcelFile
            // 
            this.buttonExcelFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExcelFile.Location = new System.Drawing.Point(606, 6);
            this.buttonExcelFile.Name = "buttonExcelFile";
            this.buttonExcelFile.Size = new System.Drawing.Size(33, 23);
            this.buttonExcelFile.TabIndex = 2;
            this.buttonExcelFile.Text = "...";
            this.buttonExcelFile.UseVisualStyleBackColor = true;
            this.buttonExcelFile.Click += new System.EventHandler(this.buttonExcelFile_Click);
            // 
            // checkBoxTreeUse
            // 
            this.checkBoxTreeUse.Location = new System.Drawing.Point(8, 36);
            this.checkBoxTreeUse.Name = "checkBoxTreeUse";
            this.checkBoxTreeUse.Size = new System.Drawing.Size(90, 20);
            this.checkBoxTreeUse.TabIndex = 3;
            this.checkBoxTreeUse.Text = "Tree file:";
            this.checkBoxTreeUse.UseVisualStyleBackColor = true;
            // 
            // textBoxTreeFile
            // 
            this.textBoxTreeFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxTreeFile.Location = new System.Drawing.Point(100, 36);
            this.textBoxTreeFile.Name = "textBoxTreeFile";
            this.textBoxTreeFile.Size = new System.Drawing.Size(500, 20);
            this.textBoxTreeFile.TabIndex = 4;
            // 
            // buttonTreeFile
            // 
            this.buttonTreeFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonTreeFile.Location = new System.Drawing.Point(606, 34);
            this.buttonTreeFile.Name = "buttonTreeFile";
            this.buttonTreeFile.Size = new System.Drawing.Size(33, 23);
            this.buttonTreeFile.TabIndex = 5;
            this.buttonTreeFile.Text = "...";
            this.buttonTreeFile.UseVisualStyleBackColor = true;
            this.buttonTreeFile.Click += new System.EventHandler(this.buttonTreeFile_Click);
            // 
            // checkBoxOutlineUse
            // 
            this.checkBoxOutlineUse.Location = new System.Drawing.Point(8, 64);
            this.checkBoxOutlineUse.Name = "checkBoxOutlineUse";
            this.checkBoxOutlineUse.Size = new System.Drawing.Size(300, 20);
            this.checkBoxOutlineUse.TabIndex = 6;
            this.checkBoxOutlineUse.Text = "Place categories by their full path (outline)";
            this.checkBoxOutlineUse.UseVisualStyleBackColor = true;
            // 
            // buttonRuleAdd
            // 
            this.buttonRuleAdd.Location = new System.Drawing.Point(320, 62);
            this.buttonRuleAdd.Name = "buttonRuleAdd";
            this.buttonRuleAdd.Size = new System.Drawing.Size(75, 23);
            this.buttonRuleAdd.TabIndex = 7;
            this.buttonRuleAdd.Text = "Add rule";
            this.buttonRuleAdd.UseVisualStyleBackColor = true;
            this.buttonRuleAdd.Click += new System.EventHandler(this.buttonRuleAdd_Click);
            // 
            // labelRule
            // 
            this.labelRule.AutoSize = true;
            this.labelRule.Location = new System.Drawing.Point(405, 67);
            this.labelRule.Name = "labelRule";
            this.labelRule.Size = new System.Drawing.Size(149, 14);
            this.labelRule.TabIndex = 8;
            this.labelRule.Text = "Rule: column=N;outline=L";
            // 
            // buttonRun
            // 
            this.buttonRun.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRun.Location = new System.Drawing.Point(566, 62);
            this.buttonRun.Name = "buttonRun";
            this.buttonRun.Size = new System.Drawing.Size(75, 23);
            this.buttonRun.TabIndex = 9;
            this.buttonRun.Text = "Run";
            this.buttonRun.UseVisualStyleBackColor = true;
            this.buttonRun.Click += new System.EventHandler(this.buttonRun_Click);
            // 
            // panelScript
            // 
            this.panelScript.Controls.Add(this.textBoxScript);
            this.panelScript.Controls.Add(this.labelScript);
            this.panelScript.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelScript.Location = new System.Drawing.Point(0, 270);
            this.panelScript.Name = "panelScript";
            this.panelScript.Size = new System.Drawing.Size(660, 130);
            this.panelScript.TabIndex = 2;
            // 
            // textBoxScript
            // 
            this.textBoxScript.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxScript.Location = new System.Drawing.Point(0, 23);
            this.textBoxScript.Multiline = true;
            this.textBoxScript.Name = "textBoxScript";
            this.textBoxScript.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxScript.Size = new System.Drawing.Size(660, 107);
            this.textBoxScript.TabIndex = 0;
            this.textBoxScript.WordWrap = false;
            // 
            // labelScript
            // 
            this.labelScript.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelScript.Location = new System.Drawing.Point(0, 0);
            this.labelScript.Name = "labelScript";
            this.labelScript.Size = new System.Drawing.Size(660, 23);
            this.labelScript.TabIndex = 1;
            this.labelScript.Text = "Script (C#): class CustomScript : CyteBex.CustomScriptBase, override RunProduct";
            // 
            // panelRules
            // 
            this.panelRules.AutoScroll = true;
            this.panelRules.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRules.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.panelRules.Location = new System.Drawing.Point(0, 96);
            this.panelRules.Name = "panelRules";
            this.panelRules.Size = new System.Drawing.Size(660, 174);
            this.panelRules.TabIndex = 0;
            this.panelRules.WrapContents = false;
            // 
            // ImportDataFromExcelDlg
            // 
            this.Controls.Add(this.panelRules);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelScript);
            this.Name = "ImportDataFromExcelDlg";
            this.Size = new System.Drawing.Size(660, 400);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.panelScript.ResumeLayout(false);
            this.panelScript.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
