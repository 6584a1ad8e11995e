/*
 * Hosts one of two import views inside mainPanel and switches between them from the mode menu. The
 * simple view is a SimpleWrapper and the professional view is an ImportDataFromExcelDlg. At most
 * one view is added to the panel at a time, because each switch disposes the other view first. The
 * form always opens in the simple view, and on closing it saves the current view to the
 * application settings as a number.
 */
using CatalogLoader;
using CatalogLoaderData;
using DataConvertor.Properties;
using System;
using System.Windows.Forms;

namespace DataConvertor
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Set by the constructor, so it refers to the most recently constructed form.
        /// </summary>
        public static MainForm Instance = null;
        private SimpleWrapper simpleWrapper;
        private ImportDataFromExcelDlg excelWithGroup;
        public LoginDlg2 _app = LoginDlg2.Instance;

        public MainForm()
        {
            Instance = this;
            InitializeComponent();
            Tag = Text = "Excel & CSV e-commerce data convertor";
            // Falls back to a new LoginDlg2 when no shared instance exists yet.
            if (_app == null)
            {
                _app = new LoginDlg2();
            }
            _app.Init(this, true, true, true);
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void simpleImporterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!mainPanel.Controls.Contains(simpleWrapper))
            {
                if (mainPanel.Controls.Contains(excelWithGroup))
                {
                    excelWithGroup.Dispose();
                    simpleWrapper = new SimpleWrapper();
                    simpleWrapper.Dock = DockStyle.Fill;
                    mainPanel.Controls.Add(simpleWrapper);
                }
            }
        }

        private void excelImporterToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            MaximizeBox = true;
            FormBorderStyle = FormBorderStyle.Sizable;
        }

        private void simpleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SimpleMode();
        }

        private void SimpleMode()
        {
            // Contains returns false while the field is still null, so the first call always
            // builds the view, and later calls while the simple view is showing do nothing.
            if (!mainPanel.Controls.Contains(simpleWrapper))
            {
                if (mainPanel.Controls.Contains(excelWithGroup))
                {
                    // Disposing a WinForms control removes it from its parent, which clears the
                    // panel before the new view is added.
                    excelWithGroup.Dispose();
                }
                simpleWrapper = new SimpleWrapper();
                simpleWrapper.Dock = DockStyle.Fill;
                mainPanel.Controls.Add(simpleWrapper);
            }
        }

        private void ProfessionalMode()
        {
            if (!mainPanel.Controls.Contains(excelWithGroup))
            {
                if (mainPanel.Controls.Contains(simpleWrapper))
                {
                    simpleWrapper.Dispose();
                }
                excelWithGroup = new ImportDataFromExcelDlg();
                excelWithGroup.Dock = DockStyle.Fill;
                mainPanel.Controls.Add(excelWithGroup);
            }
        }

        private void professionalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProfessionalMode();
        }

        private void SimpleDataImporter_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stores 0 when the simple view is showing and 1 in every other case, including when
            // no view is present.
            Settings.Default.Mode = mainPanel.Controls.Contains(simpleWrapper) ? 0 : 1;
            Settings.Default.Save();
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            // The simple view is built on Shown, after the form is visible, rather than in the
            // constructor.
            SimpleMode();
        }

        private void открытьДиректориюСРезультатамиToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProjectHelperCommon.ExportFolderUIOpen();
        }
    }
}
