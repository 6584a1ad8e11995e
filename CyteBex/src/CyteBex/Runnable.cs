/*
 * Base class for a background task. Run stores parameters and starts one STA worker thread at
 * ThreadEntry. ThreadEntry resets the shared TaskInfo state and calls the overridable MainProcess.
 * It then maps any exception to a process exit code, sets the stop event and raises the finish
 * events. Callers block on WaitEnd or cancel with Stop, which sets the same event and then joins
 * or aborts the thread. Subclasses report per-section progress through the Percent methods and
 * timings through TimerReset and TimerInfo, and everything goes to the TaskInfo log.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Security.Authentication;
using System.Threading;
using CyteBex.Properties;
using CyteBex.ResourcesCulture.RunnableResources;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace CyteBex
{
    /// <summary>
    /// m_ti and _thread are not serialized, and field initializers and constructors do not run on
    /// deserialization, so OnDeserialization rebuilds m_ti.
    /// </summary>
    [Serializable()]
    public class Runnable : IDeserializationCallback
    {
        #region Delegates
        public delegate void OnStartMainProcessDelegate();
        public delegate void TaskFinishedDelegate(object result);
        public delegate void TaskFinishedDelegate2(object sender, object result);
        #endregion

        #region ExitCode Enum
        /// <summary>
        /// ThreadEntry's catch blocks write the values from NotAuthorized upward to
        /// Environment.ExitCode; OK and Terminated are not set there.
        /// </summary>
        public enum ExitCode
        {
            OK = 0,
            Terminated = 1,
            NotAuthorized = 32002,
            FileIoException = 32003,
            RuntaskFileNotFound = 32004,
            NetworkError = 32005,
            UnhandledException = 32999 // Generic
        };
        #endregion

        #region events

        /// <summary>
        /// Both finish events are raised on the worker thread after the stop event is set;
        /// OnTaskFinished2 also passes this instance as the sender.
        /// </summary>
        public event TaskFinishedDelegate OnTaskFinished;
        public event TaskFinishedDelegate2 OnTaskFinished2;
        public event OnStartMainProcessDelegate OnStartMainProcess;

        #endregion

        #region variables

        /// <summary>
        /// Shared by the worker thread and callers: it carries the log, progress, status, the
        /// CanContinue check and the stop event used by WaitEnd and Stop.
        /// </summary>
        [NonSerialized()]
        public TaskInfo m_ti = new TaskInfo();
        [NonSerialized()]
        protected Thread _thread = null;
        /// <summary>
        /// Set by Run and read by ThreadEntry as object[]. Anything that is not an object array
        /// reaches MainProcess as null; ComposeParameters builds the expected two-element array.
        /// </summary>
        protected object _runParameters = new object();
        /// <summary>
        /// Start times keyed by section name, written by TimerReset and read by TimerInfo.
        /// </summary>
        protected Dictionary<string, DateTime> _section2Time = new Dictionary<string, DateTime>();

        public Dictionary<string, Percentinfo> Section2PercentInfo = new Dictionary<string, Percentinfo>();

        /// <summary>
        /// Gives one message text to each of the seven ExitCode members.
        /// </summary>
        public readonly Dictionary<ExitCode, string> ExitCode2Text = new Dictionary<ExitCode, string>()
        {
            { ExitCode.OK, "Процесс завершён успешно" },
            { ExitCode.Terminated, "Процесс остановлен диспетчером задач" },
            { ExitCode.NotAuthorized, "Логин и пароль не подошли" },
            { ExitCode.FileIoException, "Нет файла или прав на доступ" },
            { ExitCode.RuntaskFileNotFound, "runtask параметр задан, но файл не найден" },
            { ExitCode.NetworkError, "Ошибка DNS или сети" },
            { ExitCode.UnhandledException, "Не определённая ошибка" }
        };

        private UTexts _utext = null;
        protected int _prevMemoryLogPercent = 0;
        protected bool _finishedWithSuccess = false;

        protected DateTime _StartTime = DateTime.MinValue;

        /// <summary>
        /// Read through the shared UTexts instance fetched in the constructor.
        /// </summary>
        public bool Ru { get { return _utext.Ru; } }

        #endregion

        #region properties

        public Runnable()
        {
            // m_ti already exists here because field initializers run before the constructor body,
            // so a failed registration can still be logged.
            _utext = UTexts.InstanceGet();
            try
            {
                if (Assembly.GetEntryAssembly() != null) // если не тестовое приложение
                {
                    LoggingActionsStack.RunnableProcessForActionLoggingAdd(this);
                }
            }
            catch (Exception ex)
            {
                this.m_ti.AddLogError(ex);
            }
        }

        /// <summary>
        /// True only after a subclass calls FinishSuccessSet during the current run, because
        /// ThreadEntry clears it at start and never sets it itself.
        /// </summary>
        public bool FinishedWithSuccess
        {
            get
            {
                return this._finishedWithSuccess;
            }
        }

        public virtual string GetName()
        {
            return RunnableResource.BaseProcessTxt;
        }

        public Thread Thread { get { return _thread; } set { _thread = value; } }
        #endregion

        protected void FinishSuccessSet()
        {
            this._finishedWithSuccess = true;
        }

        #region RunStandartOnGui

        /// <summary>
        /// The log window gets this instance as RunnableProcess, plus the mode and the two
        /// auto-close flags for its log control.
        /// </summary>
        public void RunStandartOnGui(
            LogViewMode mode = LogViewMode.GeneralMaximized,
            bool closeAuto = false,
            bool closeAutoOnSuccess = false,
            bool dialog = true,
            bool isV4 = false
            )
        {
            // The dialog branch blocks in ShowDialog until the log window closes; the other one
            // shows the window and returns.
            if (dialog)
            {
                // using disposes the window once ShowDialog returns; the window shown in the other
                // branch is not disposed here.
                using (var lvForm = new LogView())
                {
                    lvForm._logControl.Mode = mode;
                    lvForm._logControl.CloseAuto = closeAuto;
                    lvForm._logControl.CloseAutoOnSuccess = closeAutoOnSuccess;
                    lvForm.RunnableProcess = this;
                    lvForm.ShowDialog();
                }
            }
            else
            {
                var lvForm = new LogView();
                lvForm._logControl.Mode = mode;
                lvForm._logControl.CloseAuto = closeAuto;
                lvForm._logControl.CloseAutoOnSuccess = closeAutoOnSuccess;
                lvForm.RunnableProcess = this;
                lvForm.Show();
            }
        }

        /// <summary>
        /// Builds the two-element array that, passed to Run, ThreadEntry hands to MainProcess.
        /// </summary>
        public static object[] ComposeParameters(object taskParameters, object ti)
        {
            return new object[] { taskParameters, ti };
        }

        public void TimerReset(string section, bool log = true)
        {
            // Assigning through the indexer means resetting an existing section simply restarts
            // its clock.
            _section2Time[section] = DateTime.Now;
            if (log)
            {
                m_ti.AddLogInfo(string.Format("[TIMER <<<{0}>>> ] (start)", section));
            }
        }

        /// <summary>
        /// Returns the milliseconds since TimerReset for that section, so a call 250 ms later
        /// returns about 250. An unknown section returns -1 and logs "Unknown section".
        /// </summary>
        public double TimerInfo(string section, bool log = true)
        {
            double fInterval = -1;
            string sInterval = "Unknown section";
            if (_section2Time.ContainsKey(section))
            {
                var timeDiff = DateTime.Now - _section2Time[section];
                // Invariant culture keeps the decimal separator in the log fixed, whatever the
                // thread culture.
                sInterval = timeDiff.TotalMilliseconds.ToString(CultureInfo.InvariantCulture);
                fInterval = timeDiff.TotalMilliseconds;
            }
            if (log)
            {
                m_ti.AddLogInfo(string.Format("[TIMER <<<{0}>>> ]{1}ms", section, sInterval));
            }
            return fInterval;
        }

        public void LogMemoryUsage(string comment = "")
        {
            var process = Process.GetCurrentProcess();

            string sText = string.Format("PrivateMemorySize64: {0}. ", Byte2Mb(process.PrivateMemorySize64));
            sText += string.Format("GetTotalMemory: {0}", Byte2Mb(GC.GetTotalMemory(false)));

            m_ti.AddLogInfo(string.Format("LogMemoryUsage {0} >>> ", comment) + sText);
        }

        /// <summary>
        /// Integer division truncates at each step: 1,572,864 bytes gives 1536 KB and then 1 MB,
        /// and anything under 1 MB logs as 0.
        /// </summary>
        private static long Byte2Mb(long bytes)
        {
            long kb = bytes / 1024;
            long mb = kb / 1024;
            return mb;
        }

        #endregion

        public virtual void Run()
        {
            Run(null);
        }

        /// <summary>
        /// The event fires and the parameters are stored on every call, but a thread starts only
        /// when none is held. Once Stop clears _thread, the next call starts a fresh one.
        /// </summary>
        public virtual void Run(object parameters)
        {
            if (OnStartMainProcess != null)
            {
                OnStartMainProcess();
            }

            this._runParameters = parameters;
            UtilSmall.ServicePointManagerExpect100Continue();
            if (this._thread == null)
            {
                this._thread = new Thread(new ThreadStart(this.ThreadEntry));
                this._thread.SetApartmentState(ApartmentState.STA); // for browser to run
                this._thread.Name = string.Format("RunTaskHelper - {0}", GetName());
                this._thread.Start();
            }
        }

        /// <summary>
        /// Returns once the stop event is set, either by ThreadEntry at its end or by Stop.
        /// </summary>
        public void WaitEnd()
        {
            this.m_ti.stop.WaitOne();
            Debug.Print("{0} - {1}", DateTime.Now.ToString("HH:mm:ss"),  "WaitEnd finished");
        }

        /// <summary>
        /// return true = ok
        /// false = thread.Abort in 10 seconds
        /// </summary>
        /// <returns></returns>
        public bool Stop()
        {
            bool status = true;

            // The stop request is signalled first so the worker can see it before Join waits up to
            // TaskInfo.CNT_THREAD_WAIT_ON_STOP milliseconds.
            this.m_ti.stop.Set();
            if (_thread != null)
            {
                status = _thread.Join(TaskInfo.CNT_THREAD_WAIT_ON_STOP);
                if (!status)
                {
                    _thread.Abort();
                }
                // Cleared so a later Run starts a new thread.
                _thread = null;
            }

            return status;
        }

        /// <summary>
        /// The getter fills in the current time on first read when nothing has been set, so it does
        /// not return DateTime.MinValue.
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                if (_StartTime == DateTime.MinValue)
                {
                    _StartTime = DateTime.Now;
                }
                return _StartTime;
            }
            set
            {
                _StartTime = value;
            }
        }

        /// <summary>
        /// Formatted by UtilSmall.TimeLabelGet from StartTime, so reading it also fills in
        /// StartTime if unset.
        /// </summary>
        public string StartTimeLabel
        {
            get
            {
                return UtilSmall.TimeLabelGet(this.StartTime);
            }
        }

        /// <summary>
        /// Runs on the worker thread. The stop event is reset before MainProcess and set only after
        /// the finish log line, 100 percent and the status text are written, so WaitEnd returns
        /// only after those.
        /// </summary>
        public virtual void ThreadEntry()
        {
            CultureLanguage.CultureLanguageSet(null); // set base language because this running in background thread

            StartTime = DateTime.Now;
            UtilSmall.ServicePointManagerExpect100Continue();
            this.m_ti.stop.Reset();
            this._finishedWithSuccess = false;
            object result = null;
            this.m_ti.PercentValueSet(0, 0, 0);

            try
            {
                m_ti.AddLogInfo("Class instance [" + GetType().Name + "] started");

                // The as-cast yields null for non-array parameters rather than throwing.
                object[] oaParams = this._runParameters as object[];
                LogActiveVersion();

                // result is passed by reference, so whatever MainProcess assigned before returning
                // or throwing reaches the finish events; otherwise it stays null.
                this.MainProcess(oaParams, out result);
            }
            catch (WebException exWeb)
            {
                m_ti.AddLogError(exWeb);
                Environment.ExitCode = (int)ExitCode.NetworkError;
            }
            catch (AuthenticationException exAuth)
            {
                m_ti.AddLogError(exAuth);
                Environment.ExitCode = (int)ExitCode.NotAuthorized;
            }
            catch (IOException exIo)
            {
                m_ti.AddLogError(exIo);
                Environment.ExitCode = (int)ExitCode.FileIoException;
            }
            catch (Exception theException)
            {
                m_ti.AddLogError(theException);

                // Specific exception types are caught first. Any other Win32Exception passes its
                // native error code through as the exit code.
                var exWin = theException as Win32Exception;
                if (exWin != null)
                {
                    Environment.ExitCode = exWin.NativeErrorCode;
                }
                else
                {
                    Environment.ExitCode = (int)ExitCode.UnhandledException;
                }
            }
            finally
            {
                m_ti.AddLogInfo("Class instance [" + GetType().Name + "] finished");
            }

            // Reached whether MainProcess returned or threw.
            this.m_ti.PercentValueSet(100, 0, 0);
            m_ti.StatusTextSet(string.Format("{0}: {1}.", RunnableResource.FinishedTxt, GetName()));
            this.m_ti.stop.Set();

            // A handler's exception is logged, and if logging fails too it falls back to
            // Debug.Print, so no handler exception escapes the worker thread.
            if (OnTaskFinished != null)
            {
                try
                {
                    OnTaskFinished(result);
                }
                catch (Exception ex)
                {
                    try
                    {
                        m_ti.AddLogError(ex);
                    }
                    catch (Exception e)
                    {
                        Debug.Print("{0} - {1}", DateTime.Now.ToString("HH:mm:ss"), e.ToString());
                    }
                }
            }

            if (OnTaskFinished2 != null)
            {
                try
                {
                    OnTaskFinished2(this, result);
                }
                catch (Exception ex)
                {
                    try
                    {
                        m_ti.AddLogError(ex);
                    }
                    catch (Exception e)
                    {
                        Debug.Print("{0} - {1}", DateTime.Now.ToString("HH:mm:ss"), e.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Logs the product version of an executable in the application data directory only when
        /// that file exists, then this assembly's version and the linker timestamp.
        /// </summary>
        private void LogActiveVersion()
        {
            string sPath = Path.Combine(UtilSmall.ApplicationDataDirectory, "DorraVia.exe");
            if (File.Exists(sPath))
            {
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(sPath);
                m_ti.AddLogInfo(string.Format("Version DorraVia: {0}", versionInfo.ProductVersion));
            }

            m_ti.AddLogInfo(string.Format("Version CyteBex: {0}", typeof(Runnable).Assembly.GetName().Version));

            m_ti.AddLogInfo(string.Format("{0}: {1}", RunnableResource.VersionTxt, UtilSmall.RetrieveLinkerTimestamp()));
        }

        /// <summary>
        /// Subclasses override this with the task's work. It runs on the worker thread with the
        /// parameters given to Run and sets result for the finish events.
        /// </summary>
        public virtual void MainProcess(object[] parameters, out object result)
        {
            if (this.StartTime != DateTime.MinValue)
            {
                StartTime = DateTime.Now;
            }

            UtilSmall.ServicePointManagerExpect100Continue();
            result = null;
        }

        #region Percent

        /// <summary>
        /// A section not seen before, including the default one, gets a new Percentinfo stored on
        /// first use.
        /// </summary>
        public virtual int PercentGet(string section = "")
        {
            Percentinfo pi;
            if (!Section2PercentInfo.TryGetValue(section, out pi))
            {
                Section2PercentInfo[section] = pi = new Percentinfo();
            }
            return pi.PercentGet();
        }

        public virtual void PercentReset(string section="")
        {
            Percentinfo pi;
            if (!Section2PercentInfo.TryGetValue(section, out pi))
            {
                Section2PercentInfo[section] = pi = new Percentinfo();
            }

            pi.PercentReset();
            // Always pushes the reset percent to m_ti with zero counts.
            this.m_ti.PercentValueSet(pi.PercentGet(), 0, 0);
        }

        public virtual int PercentSet(long currentValue, long totalValue, string section = "")
        {
            Percentinfo pi;
            if (!Section2PercentInfo.TryGetValue(section, out pi))
            {
                Section2PercentInfo[section] = pi = new Percentinfo();
            }

            // Forwards to m_ti only when Percentinfo reports a change; the current percent is
            // returned either way.
            if (pi.PercentSet(currentValue, totalValue)) // if percent changed by 1 percent
            {
                this.m_ti.PercentValueSet(pi.PercentGet(), currentValue, totalValue);
            }

            return pi.PercentGet();
        }

        #endregion


        /// <summary>
        /// Called after the object graph is deserialized; gives the instance a fresh TaskInfo in
        /// place of the one that was not serialized.
        /// </summary>
        public void OnDeserialization(object sender)
        {
            Debug.Print("Runnable.OnDeserialization");
            m_ti = new TaskInfo();
        }
    }
}
