using System.Drawing;
using System.Windows.Forms;

namespace CyteBex
{
    /// <summary>
    /// Modal error box of LogView.MsgBoxStop: the text stays selectable so it can be copied.
    /// </summary>
    public class MsgBoxErrorDlg : Form
    {
        public TextBox textBox;
        private Button buttonOk;

        public MsgBoxErrorDlg()
        {
            textBox = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, TabIndex = 1 };
            buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right, Width = 90, TabIndex = 0 };
            var panelBottom = new Panel { Dock = DockStyle.Bottom, Height = 30, Padding = new Padding(4) };
            panelBottom.Controls.Add(buttonOk);
            Controls.Add(textBox);
            Controls.Add(panelBottom);
            AcceptButton = buttonOk;
            CancelButton = buttonOk;
            ClientSize = new Size(560, 260);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowIcon = false;
            Text = Application.ProductName + " - Error";
        }
    }
}
