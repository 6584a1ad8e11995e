// Stands in for MSDN.Html.Editor.HtmlEditorControl (the MSDN "HTML Editor" control, a WebBrowser in
// edit mode, with a public custom tool strip), which is not served: the HTML is edited as text.
using System.Windows.Forms;

namespace MSDN.Html.Editor
{
    public class HtmlEditorControl : UserControl
    {
        /// <summary>
        /// Tool strip for the caller's own buttons.
        /// </summary>
        public ToolStrip toolStripCustomTools = new ToolStrip();

        private readonly TextBox _textBoxHtml = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, AcceptsReturn = true, AcceptsTab = true };

        public HtmlEditorControl()
        {
            Controls.Add(_textBoxHtml);
            Controls.Add(toolStripCustomTools);
        }

        public DockStyle ToolbarDock
        {
            get { return toolStripCustomTools.Dock; }
            set { toolStripCustomTools.Dock = value; }
        }

        /// <summary>
        /// The HTML of the document body.
        /// </summary>
        public string BodyHtml
        {
            get { return _textBoxHtml.Text; }
            set { _textBoxHtml.Text = value ?? ""; }
        }

        /// <summary>
        /// The edited HTML.
        /// </summary>
        public string InnerHtml
        {
            get { return BodyHtml; }
        }

        /// <summary>
        /// Replaces the document by this plain text.
        /// </summary>
        public string InnerText
        {
            set { BodyHtml = System.Net.WebUtility.HtmlEncode(value ?? ""); }
        }
    }
}
