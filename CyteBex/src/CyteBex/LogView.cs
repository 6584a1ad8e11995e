/*
 * Form that hosts a LogViewUserControl docked to fill its client area. Callers set RunnableProcess
 * and EmbeddedProjectName after construction; the Load handler passes them to the control and
 * initialises it. Closing is refused while the control has an active task, and once closed the
 * control's message form is closed too. The static MsgBox helpers log each message through the
 * main TaskInfo instance before showing it.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Remoting.Messaging;
using System.Drawing;
using System.ComponentModel;

namespace CyteBex
{
    public class LogView : Form
    {
        public LogViewUserControl   _logControl;
        public string               EmbeddedProjectName;
        public Runnable             RunnableProcess;

        public LogView ()
        {
            _logControl             = new LogViewUserControl();
            EmbeddedProjectName     = "";
            RunnableProcess         = null;

            InitializeComponent();

            FormClosing += LogView_FormClosing;
            FormClosed += LogView_FormClosed;
            // The values are copied only at Load, so callers must set both fields before the form
            // is shown; later changes do not reach the control.
            Load += (o, e) =>
            {
                _logControl.RunnableProcess     = RunnableProcess;
                _logControl.EmbeddedProjectName = EmbeddedProjectName;
                _logControl.LogViewControlInit(true);
            };

            // Add user control to the form and dock it fill.
            _logControl.Dock = DockStyle.Fill;
            this.Controls.Add(_logControl);
        }
        public void Init()
        {
        }

        /// <summary>
        /// Cancels the close while _activeTaskInfo is non-null and tells the user to stop the
        /// process first.
        /// </summary>
        void LogView_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_logControl._activeTaskInfo != null)
            {
                e.Cancel = true;
                MsgBoxStop("Stop process before, please!");
            }
        }
        void LogView_FormClosed (object sender, FormClosedEventArgs e)
        {
            _logControl._msgViewForm.Close();
        }
        public void CloseInternal()
        {
            // BeginInvoke queues Close on the form's UI thread, so this can be called from a
            // worker thread without touching the form directly.
            BeginInvoke(new MethodInvoker(Close));
        }

        public static void MsgBoxInfo(string str)
        {
            TaskInfo.InstanceMainGet().AddLogInfo(str);
            MessageBox.Show(str, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        public static void MsgBoxStop(Exception ex)
        {
            string s = TaskInfo.ExceptionDescriptionGet(ex);
            MsgBoxStop (s);
        }
        /// <summary>
        /// Logs the text as an error, then shows it in a modal error dialog that is disposed when
        /// it closes.
        /// </summary>
        public static void MsgBoxStop(string str)
        {
            TaskInfo.InstanceMainGet().AddLogError(str);
            using (MsgBoxErrorDlg dlg = new MsgBoxErrorDlg())
            {
                dlg.textBox.Text = str;
                dlg.ShowDialog();
            }
        }
        /// <summary>
        /// Warnings go through the same error path, so they are logged as errors and shown in the
        /// error dialog.
        /// </summary>
        public static void MsgBoxExclamation(string str)
        {
            MsgBoxStop(str);
        }
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogView));
            this.SuspendLayout();
            // 
            // LogView
            // 
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LogView";
            this.Text = "Log";
            this.ResumeLayout(false);
        }
    }
}
