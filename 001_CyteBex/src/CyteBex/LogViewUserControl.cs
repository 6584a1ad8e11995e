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
        public LogViewMode Mode = LogViewMode.GeneralMaximized;
        public bool CloseAuto = false;
        public bool CloseAutoOnSuccess = false;
        public Runnable RunnableProcess = null;
        public string EmbeddedProjectName = "";

        /// <summary>
        /// Set while the task runs; LogView refuses to close until it is null again.
        /// </summary>
        public TaskInfo _activeTaskInfo = null;

        /// <summary>
        /// Shows the whole text of a double-clicked line; LogView closes it with the window.
        /// </summary>
        public Form _msgViewForm;

        public ListBox listBoxLog;
        public ProgressBar progressBar;
        public Label labelStatus;
        public Button buttonPause;
        public Button buttonStop;
        private TextBox _msgViewText;
        private System.Windows.Forms.Timer _timer;

        private readonly ConcurrentQueue<string> _lines = new ConcurrentQueue<string>();
        private LogViewSettings _settings = new LogViewSettings();
        private TaskInfo _ti;
        private Thread _taskThread;
        private volatile bool _finished;
        private volatile int _percent;
        private volatile string _statusText = "";
        // Times of the error entries of the last minute, for the auto stop.
        private readonly Queue<DateTime> _errorTimes = new Queue<DateTime>();
        private int _autoStopped;

        public LogViewUserControl()
        {
            listBoxLog = new ListBox { Dock = DockStyle.Fill, HorizontalScrollbar = true, IntegralHeight = false, TabIndex = 0 };
            listBoxLog.DoubleClick += (o, e) => MsgViewShow();
            progressBar = new ProgressBar { Dock = DockStyle.Top, Height = 18, Minimum = 0, Maximum = 100 };
            labelStatus = new Label { Dock = DockStyle.Fill, AutoEllipsis = true, TextAlign = ContentAlignment.MiddleLeft };
            buttonStop = new Button { Text = "Stop", Dock = DockStyle.Right, Width = 80, Enabled = false, TabIndex = 1 };
            buttonPause = new Button { Text = "Pause", Dock = DockStyle.Right, Width = 80, Enabled = false, TabIndex = 2 };
            buttonStop.Click += (o, e) => { if (_activeTaskInfo != null) _activeTaskInfo.Stop(); };
            buttonPause.Click += (o, e) => PauseToggle();

            var panelBottom = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            panelBottom.Controls.AddRange(new Control[] { labelStatus, buttonPause, buttonStop });
            Controls.AddRange(new Control[] { listBoxLog, progressBar, panelBottom });
            Size = new Size(700, 400);

            MsgViewFormCreate();
            _timer = new System.Windows.Forms.Timer { Interval = 100 };
            _timer.Tick += (o, e) => UiUpdate();
        }

        /// <summary>
        /// Reads LogView.config, lays out the window by Mode, hooks RunnableProcess.m_ti and, when
        /// start is true, runs the task.
        /// </summary>
        public void LogViewControlInit(bool start)
        {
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

            _ti = RunnableProcess.m_ti;
            _ti.OnAddLogInfo += OnAddLogInfo;
            _ti.OnAddLogProduct += OnAddLogProduct;
            _ti.OnSetProgressValue += OnSetProgressValue;
            _ti.OnSetStatusText += OnSetStatusText;
            RunnableProcess.OnTaskFinished2 += OnTaskFinished2;
            _finished = false;
            lock (_errorTimes) _errorTimes.Clear();
            _autoStopped = 0;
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
            _taskThread = RunnableProcess.Thread;
            _timer.Start();
        }

        #region task thread

        private void OnAddLogInfo(LogEntry le)
        {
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

            if (_settings.AutoLogStop && _settings.AutoLogRange > 0 && le.MessageCost == LogEntry.MessageCostEnum.Error
                && ErrorAdd() >= _settings.AutoLogRange
                && Interlocked.Exchange(ref _autoStopped, 1) == 0)
            {
                _ti.AddLogWarning(string.Format("AutoLogStop: {0} errors during 1 minute, the process is stopped", _settings.AutoLogRange));
                _ti.Stop();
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
                while (now - _errorTimes.Peek() > TimeSpan.FromMinutes(1))
                    _errorTimes.Dequeue();
                return _errorTimes.Count;
            }
        }

        private void OnAddLogProduct(Product p, string action)
        {
            if (_settings.LogEnabled)
                _lines.Enqueue("[" + (string.IsNullOrEmpty(action) ? "Product" : action) + "] " + p);
        }

        private void OnSetProgressValue(long percentValue, long currentValue, long totalValue)
        {
            _percent = (int)Math.Max(0, Math.Min(100, percentValue));
        }

        private void OnSetStatusText(string text)
        {
            _statusText = text ?? "";
        }

        private void OnTaskFinished2(object sender, object result)
        {
            _finished = true;
        }

        #endregion

        #region UI thread

        private void UiUpdate()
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
                listBoxLog.TopIndex = listBoxLog.Items.Count - 1;
            }
            progressBar.Value = _percent;
            labelStatus.Text = _statusText;
            if (_ti != null)
                buttonPause.Text = _ti.pauseUnsetEvent.WaitOne(0) ? "Pause" : "Resume";

            if (ended)
                TaskEnded();
        }

        private void TaskEnded()
        {
            _timer.Stop();
            _ti.OnAddLogInfo -= OnAddLogInfo;
            _ti.OnAddLogProduct -= OnAddLogProduct;
            _ti.OnSetProgressValue -= OnSetProgressValue;
            _ti.OnSetStatusText -= OnSetStatusText;
            RunnableProcess.OnTaskFinished2 -= OnTaskFinished2;
            _activeTaskInfo = null;
            buttonPause.Enabled = buttonStop.Enabled = false;

            Form form = ParentForm;
            if (form != null && (CloseAuto || (CloseAutoOnSuccess && RunnableProcess.FinishedWithSuccess)))
                form.Close();
        }

        private void PauseToggle()
        {
            if (_activeTaskInfo == null)
                return;
            if (_activeTaskInfo.pauseUnsetEvent.WaitOne(0))
                _activeTaskInfo.PauseSet();
            else
                _activeTaskInfo.PauseUnSet();
        }

        private void MsgViewFormCreate()
        {
            _msgViewText = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
            _msgViewForm = new Form { Text = "Message", ClientSize = new Size(600, 300), ShowInTaskbar = false, ShowIcon = false };
            _msgViewForm.Controls.Add(_msgViewText);
        }

        private void MsgViewShow()
        {
            if (listBoxLog.SelectedItem == null)
                return;
            if (_msgViewForm.IsDisposed)
                MsgViewFormCreate();
            _msgViewText.Text = listBoxLog.SelectedItem.ToString();
            _msgViewForm.Show();
            _msgViewForm.BringToFront();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _timer.Dispose();
            base.Dispose(disposing);
        }

        #endregion
    }
}
