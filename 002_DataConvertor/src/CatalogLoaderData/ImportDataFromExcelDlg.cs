using System;
using System.Drawing;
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
        readonly TextBox textBoxExcelFile = new TextBox();
        readonly CheckBox checkBoxTreeUse = new CheckBox();
        readonly TextBox textBoxTreeFile = new TextBox();
        readonly CheckBox checkBoxOutlineUse = new CheckBox();
        readonly TextBox textBoxScript = new TextBox();
        readonly FlowLayoutPanel panelRules = new FlowLayoutPanel();

        public ImportDataFromExcelDlg()
        {
            var panelTop = new Panel { Size = new Size(660, 96), Dock = DockStyle.Top };
            var anchorWide = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            var anchorRight = AnchorStyles.Top | AnchorStyles.Right;

            panelTop.Controls.Add(new Label { Text = "Excel file:", Location = new Point(8, 11), AutoSize = true });
            textBoxExcelFile.SetBounds(100, 8, 500, 20);
            textBoxExcelFile.Anchor = anchorWide;
            panelTop.Controls.Add(textBoxExcelFile);
            ButtonAdd(panelTop, "...", 606, 6, anchorRight,
                () => FileSelect(textBoxExcelFile, "Excel (*.xlsx;*.xls)|*.xlsx;*.xls|All files (*.*)|*.*"));

            checkBoxTreeUse.Text = "Tree file:";
            checkBoxTreeUse.SetBounds(8, 36, 90, 20);
            panelTop.Controls.Add(checkBoxTreeUse);
            textBoxTreeFile.SetBounds(100, 36, 500, 20);
            textBoxTreeFile.Anchor = anchorWide;
            panelTop.Controls.Add(textBoxTreeFile);
            ButtonAdd(panelTop, "...", 606, 34, anchorRight,
                () => FileSelect(textBoxTreeFile, "Category tree (*.grabCatalog)|*.grabCatalog|All files (*.*)|*.*"));

            checkBoxOutlineUse.Text = "Place categories by their full path (outline)";
            checkBoxOutlineUse.SetBounds(8, 64, 300, 20);
            panelTop.Controls.Add(checkBoxOutlineUse);
            ButtonAdd(panelTop, "Add rule", 320, 62, AnchorStyles.Top | AnchorStyles.Left, RuleAdd);
            panelTop.Controls.Add(new Label { Text = "Rule: column=N;outline=L", Location = new Point(405, 67), AutoSize = true });
            ButtonAdd(panelTop, "Run", 566, 62, anchorRight, Run);

            var panelScript = new Panel { Dock = DockStyle.Bottom, Height = 130 };
            textBoxScript.Multiline = true;
            textBoxScript.ScrollBars = ScrollBars.Both;
            textBoxScript.WordWrap = false;
            textBoxScript.Dock = DockStyle.Fill;
            panelScript.Controls.Add(textBoxScript);
            panelScript.Controls.Add(new Label
            {
                Text = "Script (C#): class CustomScript : CyteBex.CustomScriptBase, override RunProduct",
                Dock = DockStyle.Top
            });

            panelRules.Dock = DockStyle.Fill;
            panelRules.FlowDirection = FlowDirection.TopDown;
            panelRules.WrapContents = false;
            panelRules.AutoScroll = true;

            Controls.Add(panelRules);
            Controls.Add(panelTop);
            Controls.Add(panelScript);
            Size = new Size(660, 400);
        }

        static void ButtonAdd(Control parent, string text, int x, int y, AnchorStyles anchor, Action onClick)
        {
            var button = new Button { Text = text, Anchor = anchor, UseVisualStyleBackColor = true };
            button.SetBounds(x, y, text == "..." ? 33 : 75, 23);
            button.Click += (s, e) => onClick();
            parent.Controls.Add(button);
        }

        static void FileSelect(TextBox textBox, string filter)
        {
            using (var dlg = new OpenFileDialog { Filter = filter, FileName = textBox.Text })
            {
                if (dlg.ShowDialog() == DialogResult.OK) textBox.Text = dlg.FileName;
            }
        }

        void RuleAdd()
        {
            var rule = new ExcelRuleUserControl();
            rule.Init();
            rule.buttonRemove.Click += (s, e) =>
            {
                panelRules.Controls.Remove(rule);
                rule.Dispose();
            };
            panelRules.Controls.Add(rule);
        }

        TemplateSettings TemplateSettingsGet()
        {
            var settings = new TemplateSettings
            {
                ExcelFile = textBoxExcelFile.Text.Trim(),
                TreeUse = checkBoxTreeUse.Checked,
                TreeFile = textBoxTreeFile.Text.Trim(),
                OutlineUse = checkBoxOutlineUse.Checked,
                Script = textBoxScript.Text
            };

            foreach (ExcelRuleUserControl rule in panelRules.Controls)
            {
                string attributeName = rule.comboBoxAttribute.Text.Trim();
                string ruleText = rule.textBoxRule.Text.Trim();
                if (attributeName.Length > 0 && ruleText.Length > 0)
                {
                    settings.Rules.Add(new ExcelExtractionEntityConfig { AttributeName = attributeName, Rule = ruleText });
                }
            }

            return settings;
        }

        void Run()
        {
            var importer = new DataConvertor.ExcelImporter.ExcelImporter();
            importer.TemplateSettings = TemplateSettingsGet();
            importer.RunStandartOnGui(LogViewMode.TaskBundle, false, true, true, false);
        }
    }
}
