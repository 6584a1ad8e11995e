/*
 * Runs the task of a Runnable and shows its output in this panel. LogViewControlInit reloads the
 * settings, sizes the parent form, subscribes to the TaskInfo and finish events, starts the task
 * when asked, and starts a timer. The handlers run on the task thread and only fill a concurrent
 * queue and volatile fields. The timer tick, on the UI thread, moves that data into the controls.
 * When the task has ended, the tick unsubscribes the handlers, disables the buttons and may close
 * the form. Error entries can beep, pause the task, or stop it once they come too often within a
 * minute.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Media;
using System.Threading;
using System.Windows.Forms;

namespace CyteBex
{
    /// <summary>
    /// Panel of LogView that starts RunnableProcess and shows its log lines, products, progress and
    /// status, with pause and stop. LogViewSettings (LogView.config) are read on each start.
    /// Task events come on the task thread: they are queued there and shown by a UI timer.
    /// </summary>
    public class LogViewUserControl : UserControl
    {
        /// <summary>
        /// Read only in LogViewControlInit, so it must be set before that call.
        /// </summary>
        public LogViewMode Mode = LogViewMode.GeneralMaximized;
        /// <summary>
        /// Both close flags are checked in TaskEnded: CloseAuto closes the form on any end,
        /// CloseAutoOnSuccess only when FinishedWithSuccess is true.
        /// </summary>
        public bool CloseAuto = false;
        public bool CloseAutoOnSuccess = false;
        /// <summary>
        /// When this is null, LogViewControlInit only sizes the window, and the timer never starts.
        /// </summary>
        public Runnable RunnableProcess = null;
        /// <summary>
        /// Appended to the form title after " - " when it is not empty.
        /// </summary>
        public string EmbeddedProjectName = "";

        /// <summary>
        /// Set while the task runs; LogView refuses to close until it is null again.
        /// </summary>
        public TaskInfo _activeTaskInfo = null;

        /// <summary>
        /// Shows the whole text of a double-clicked line; LogView closes it with the window.
        /// </summary>
        public Form _msgViewForm;

        private System.ComponentModel.IContainer components = null;
        public ListBox listBoxLog;
        public ProgressBar progressBar;
        private Panel panelBottom;
        public Label labelStatus;
        public Button buttonPause;
        public Button buttonStop;
        private TextBox _msgViewText;
        private System.Windows.Forms.Timer _timer;

        /// <summary>
        /// Filled on the task thread and emptied by the timer tick; the concurrent queue needs no
        /// extra lock between them.
        /// </summary>
        private readonly ConcurrentQueue<string> _lines = new ConcurrentQueue<string>();
        private LogViewSettings _settings = new LogViewSettings();
        private TaskInfo _ti;
        private Thread _taskThread;
        /// <summary>
        /// These three fields are written on the task thread and read in the tick; volatile makes
        /// each tick read the latest value.
        /// </summary>
        private volatile bool _finished;
        private volatile int _percent;
        private volatile string _statusText = "";
        // Times of the error entries of the last minute, for the auto stop.
        private readonly Queue<DateTime> _errorTimes = new Queue<DateTime>();
        /// <summary>
        /// An int, not a bool, so Interlocked.Exchange can let only the first crossing of the limit
        /// stop the task in a run.
        /// </summary>
        private int _autoStopped;

        public LogViewUserControl()
        {
            InitializeComponent();
            MsgViewFormCreate();
        }

        /// <summary>
        /// Reads LogView.config, lays out the window by Mode, hooks RunnableProcess.m_ti and, when
        /// start is true, runs the task.
        /// </summary>
        public void LogViewControlInit(bool start)
        {
            // A fresh instance is loaded on each init, so setting changes made since the last run
            // take effect.
            _settings = new LogViewSettings();
            _settings.Load();

            Form form = ParentForm;
            if (form != null)
            {
                if (Mode == LogViewMode.GeneralMaximized)
                    form.WindowState = FormWindowState.Maximized;
                else
                    form.Size = new Size(760, 460);
            }
            if (RunnableProcess == null)
                return;
            if (form != null)
                form.Text = RunnableProcess.GetName() + (string.IsNullOrEmpty(EmbeddedProjectName) ? "" : " - " + EmbeddedProjectName);

            // Each subscription made here is removed again in TaskEnded.
            _ti = RunnableProcess.m_ti;
            _ti.OnAddLogInfo += OnAddLogInfo;
            _ti.OnAddLogProduct += OnAddLogProduct;
            _ti.OnSetProgressValue += OnSetProgressValue;
            _ti.OnSetStatusText += OnSetStatusText;
            RunnableProcess.OnTaskFinished2 += OnTaskFinished2;
            _finished = false;
            // Locked because ErrorAdd uses the same queue under the same lock on the task thread.
            lock (_errorTimes) _errorTimes.Clear();
            _autoStopped = 0;
            // While this is non-null, LogView will not close; TaskEnded clears it.
            _activeTaskInfo = _ti;
            buttonPause.Enabled = buttonStop.Enabled = true;

            if (start)
            {
                // A finished run leaves its thread set and Run starts none while it is, so it is
                // cleared to let the same Runnable run again.
                if (RunnableProcess.Thread != null && !RunnableProcess.Thread.IsAlive)
                    RunnableProcess.Thread = null;
                RunnableProcess.Run();
            }
            // Read after Run, so the tick can also see the end through a dead thread, and not only
            // through OnTaskFinished2.
            _taskThread = RunnableProcess.Thread;
            _timer.Start();
        }

        #region task thread

        private void OnAddLogInfo(LogEntry le)
        {
            // ProductsShowOnly hides plain log lines, but product lines are still queued by
            // OnAddLogProduct when LogEnabled is set.
            if (_settings.LogEnabled && !_settings.ProductsShowOnly)
                _lines.Enqueue(le.Message);

            if (le.MessageCost == LogEntry.MessageCostEnum.Error)
            {
                if (_settings.BeepOnErrorsEnabled)
                    SystemSounds.Beep.Play();
                // The task waits in its next CanContinue.
                if (_settings.DelayAfterErrorsEnabled && _settings.DelayAfterErrorsSeconds > 0)
                    _ti.PauseSet(_settings.DelayAfterErrorsSeconds * 1000);
            }

            // ErrorAdd runs only for errors with the auto stop enabled, and Exchange is tested
            // last so it flips only when the limit is reached. With AutoLogRange 10, the tenth
            // error within 60 s gives a count of 10 and stops the task. Later errors change
            // nothing until the next init resets _autoStopped.
            if (_settings.AutoLogStop && _settings.AutoLogRange > 0 && le.MessageCost == LogEntry.MessageCostEnum.Error
                && ErrorAdd() >= _settings.AutoLogRange
                && Interlocked.Exchange(ref _autoStopped, 1) == 0)
            {
                _ti.AddLogWarning(string.Format("AutoLogStop: {0} errors during 1 minute, the process is stopped", _settings.AutoLogRange));
                _ti.Stop();
                // The extra application is started only when it is enabled and a path is set.
                if (_settings.ExtraAppOnAutoStopEnable && !string.IsNullOrEmpty(_settings.ExtraAppOnAutoStopPath))
                    UtilSmall.Start(_settings.ExtraAppOnAutoStopPath);
            }
        }

        /// <summary>
        /// Keeps the time of an error and returns the count of the errors of the last minute.
        /// </summary>
        private int ErrorAdd()
        {
            lock (_errorTimes)
            {
                DateTime now = DateTime.Now;
                _errorTimes.Enqueue(now);
                // Peek cannot fail, because the new entry was just queued and now - now is zero.
                // Example: errors at 0 s, 30 s and 61 s; at 61 s the first one is 61 s old and is
                // dropped, so the result is 2.
                while (now - _errorTimes.Peek() > TimeSpan.FromMinutes(1))
                    _errorTimes.Dequeue();
                return _errorTimes.Count;
            }
        }

        private void OnAddLogProduct(Product p, string action)
        {
            // Example: with an empty action and a product whose ToString gives "[A1] Chair 10",
            // the line reads "[Product] [A1] Chair 10".
            if (_settings.LogEnabled)
                _lines.Enqueue("[" + (string.IsNullOrEmpty(action) ? "Product" : action) + "] " + p);
        }

        private void OnSetProgressValue(long percentValue, long currentValue, long totalValue)
        {
            // Clamped before the cast, so 150 becomes 100 and -5 becomes 0, which fits the bar's
            // default 0..100 range. The current and total values are not used.
            _percent = (int)Math.Max(0, Math.Min(100, percentValue));
        }

        private void OnSetStatusText(string text)
        {
            // Null becomes "", so the status label is never given null.
            _statusText = text ?? "";
        }

        private void OnTaskFinished2(object sender, object result)
        {
            _finished = true;
        }

        #endregion

        #region UI thread

        private void _timer_Tick(object sender, EventArgs e)
        {
            // Read before the queue is emptied, so every line queued before the end is shown.
            bool ended = _finished || (_taskThread != null && !_taskThread.IsAlive);

            if (!_lines.IsEmpty)
            {
                listBoxLog.BeginUpdate();
                string line;
                while (_lines.TryDequeue(out line))
                    listBoxLog.Items.Add(line);
                listBoxLog.EndUpdate();
                // Scrolls so the newest line is visible.
                listBoxLog.TopIndex = listBoxLog.Items.Count - 1;
            }
            progressBar.Value = _percent;
            labelStatus.Text = _statusText;
            if (_ti != null)
                buttonPause.Text = _ti.pauseUnsetEvent.WaitOne(0) ? "Pause" : "Resume";

            // Runs after the last lines were drained in this same tick.
            if (ended)
                TaskEnded();
        }

        private void TaskEnded()
        {
            // The timer is stopped first so that no later tick runs TaskEnded again.
            _timer.Stop();
            _ti.OnAddLogInfo -= OnAddLogInfo;
            _ti.OnAddLogProduct -= OnAddLogProduct;
            _ti.OnSetProgressValue -= OnSetProgressValue;
            _ti.OnSetStatusText -= OnSetStatusText;
            RunnableProcess.OnTaskFinished2 -= OnTaskFinished2;
            _activeTaskInfo = null;
            buttonPause.Enabled = buttonStop.Enabled = false;

            Form form = ParentForm;
            // The form is closed only after the handlers are removed and the buttons are disabled.
            if (form != null && (CloseAuto || (CloseAutoOnSuccess && RunnableProcess.FinishedWithSuccess)))
                form.Close();
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            // Only asks the task to stop; the panel updates when a later tick sees the end.
            if (_activeTaskInfo != null) _activeTaskInfo.Stop();
        }

        private void buttonPause_Click(object sender, EventArgs e)
        {
            if (_activeTaskInfo == null)
                return;
            // Toggles the pause state; the button text follows on the next tick.
            if (_activeTaskInfo.pauseUnsetEvent.WaitOne(0))
                _activeTaskInfo.PauseSet();
            else
                _activeTaskInfo.PauseUnSet();
        }

        /// <summary>
        /// Builds the message window apart from InitializeComponent, because a double-click builds it
        /// again once it has been closed (and so disposed).
        /// </summary>
        private void MsgViewFormCreate()
        {
            this._msgViewText = new System.Windows.Forms.TextBox();
            this._msgViewForm = new System.Windows.Forms.Form();
            this._msgViewForm.SuspendLayout();
            // 
            // _msgViewText
            // 
            this._msgViewText.Dock = System.Windows.Forms.DockStyle.Fill;
            this._msgViewText.Location = new System.Drawing.Point(0, 0);
            this._msgViewText.Multiline = true;
            this._msgViewText.Name = "_msgViewText";
            this._msgViewText.ReadOnly = true;
            this._msgViewText.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this._msgViewText.Size = new System.Drawing.Size(600, 300);
            this._msgViewText.TabIndex = 0;
            // 
            // _msgViewForm
            // 
            this._msgViewForm.ClientSize = new System.Drawing.Size(600, 300);
            this._msgViewForm.Controls.Add(this._msgViewText);
            this._msgViewForm.Name = "_msgViewForm";
            this._msgViewForm.ShowIcon = false;
            this._msgViewForm.ShowInTaskbar = false;
            this._msgViewForm.Text = "Message";
            this._msgViewForm.ResumeLayout(false);
            this._msgViewForm.PerformLayout();
        }

        private void listBoxLog_DoubleClick(object sender, EventArgs e)
        {
            if (listBoxLog.SelectedItem == null)
                return;
            // A closed message window is disposed, so it is built again before reuse.
            if (_msgViewForm.IsDisposed)
                MsgViewFormCreate();
            _msgViewText.Text = listBoxLog.SelectedItem.ToString();
            _msgViewForm.Show();
            _msgViewForm.BringToFront();
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is one of the components.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listBoxLog = new System.Windows.Forms.ListBox();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.labelStatus = new System.Windows.Forms.Label();
            this.buttonPause = new System.Windows.Forms.Button();
            this.buttonStop = new System.Windows.Forms.Button();
            this._timer = new System.Windows.Forms.Timer(this.components);
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBoxLog
            // 
            this.listBoxLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxLog.HorizontalScrollbar = true;
            this.listBoxLog.IntegralHeight = false;
            this.listBoxLog.Location = new System.Drawing.Point(0, 18);
            this.listBoxLog.Name = "listBoxLog";
            this.listBoxLog.Size = new System.Drawing.Size(700, 354);
            this.listBoxLog.TabIndex = 0;
            this.listBoxLog.DoubleClick += new System.EventHandler(this.listBoxLog_DoubleClick);
            // 
            // progressBar
            // 
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.progressBar.Location = new System.Drawing.Point(0, 0);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(700, 18);
            this.progressBar.TabIndex = 1;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.labelStatus);
            this.panelBottom.Controls.Add(this.buttonPause);
            this.panelBottom.Controls.Add(this.buttonStop);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 372);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(700, 28);
            this.panelBottom.TabIndex = 2;
            // 
            // labelStatus
            // 
            this.labelStatus.AutoEllipsis = true;
            this.labelStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelStatus.Location = new System.Drawing.Point(0, 0);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(540, 28);
            this.labelStatus.TabIndex = 0;
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonPause
            // 
            this.buttonPause.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonPause.Enabled = false;
            this.buttonPause.Location = new System.Drawing.Point(540, 0);
            this.buttonPause.Name = "buttonPause";
            this.buttonPause.Size = new System.Drawing.Size(80, 28);
            this.buttonPause.TabIndex = 2;
            this.buttonPause.Text = "Pause";
            this.buttonPause.UseVisualStyleBackColor = true;
            this.buttonPause.Click += new System.EventHandler(this.buttonPause_Click);
            // 
            // buttonStop
            // 
            this.buttonStop.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonStop.Enabled = false;
            this.buttonStop.Location = new System.Drawing.Point(620, 0);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(80, 28);
            this.buttonStop.TabIndex = 1;
            this.buttonStop.Text = "Stop";
            this.buttonStop.UseVisualStyleBackColor = true;
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // _timer
            // 
            this._timer.Tick += new System.EventHandler(this._timer_Tick);
            // 
            // LogViewUserControl
            // 
            this.Controls.Add(this.listBoxLog);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.panelBottom);
            this.Name = "LogViewUserControl";
            this.Size = new System.Drawing.Size(700, 400);
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
