/*
 * Init fills the attribute combo box with the names from
 * GrabberSettings.AdditionalWelknownAttributes, with an empty entry placed first. Because of that
 * entry the list is never empty, so index 0, the blank choice, starts selected.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using CyteBex;
using CatalogLoader;

namespace AnyStoreManager
{
    public partial class ExcelRuleUserControl : UserControl
    {
        public ExcelRuleUserControl()
        {
            InitializeComponent();
        }


        public void Init()
        {
            var values = GrabberSettings.AdditionalWelknownAttributes();
            values.Insert(0, "");

            comboBoxAttribute.SuspendLayout();
            comboBoxAttribute.Items.AddRange(values.ToArray());
            if (comboBoxAttribute.Items.Count > 0)
            {
                comboBoxAttribute.SelectedIndex = 0;
            }

            comboBoxAttribute.ResumeLayout();
        }
    }
}
