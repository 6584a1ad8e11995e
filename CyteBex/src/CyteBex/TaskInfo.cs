/*
 * Carries one task's logging, progress reporting and pause/stop control. Each log call builds a
 * LogEntry and passes it through LogAdd, which filters by level, flags errors, raises the static
 * global event, adds the prefix, appends a timestamped line to the log file and then raises the
 * per-instance UI event. A worker polls CanContinue, which blocks while the task is paused and
 * returns false after Stop; both states live in two ManualResetEvents that the copy constructor
 * shares between instances. When a connection string is set, progress and status are also sent to
 * a database through helper objects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace CyteBex
{
	public class TaskInfo
	{
		public const int CNT_THREAD_WAIT_ON_STOP = 10000;
		public delegate void SetProgressValueDelegate(long percentValue, long currentValue, long totalValue);
		public delegate void SetStatusTextDelegate(string test);
		public delegate void AddLogInfoDelegate(LogEntry le);
		public delegate void AddLogProductDelegate(Product p, string action);
		public delegate void LogAdded(LogEntry logEntry);
		public delegate void OnPauseSetDelegate();
		public delegate void OnPauseUnSetDelegate();
		public delegate void OnStopDelegate();
		// ReSharper disable InconsistentNaming
		public event SetProgressValueDelegate OnSetProgressValue;
		public event SetStatusTextDelegate OnSetStatusText;
		public event AddLogInfoDelegate OnAddLogInfo;
		public event AddLogProductDelegate OnAddLogProduct;
		public event OnPauseSetDelegate OnPauseSet;
		public event OnPauseUnSetDelegate OnPauseUnSet;
		public event OnStopDelegate OnStop;
		// ReSharper restore InconsistentNaming

		public string LogFileNameCustom
		{
			get { return _logFileNameCustom; }
			set { _logFileNameCustom = value; }
		}

		private string _logFileNameCustom;

		private string LogDirectory
		{
			get
			{
				// The directory path is computed once, on first use, under the application data
				// folder, and the directory is created if it does not exist.
				if (string.IsNullOrEmpty(_logDirectory))
				{
					_logDirectory = Path.Combine(UtilSmall.ApplicationDataDirectory, "Log");
					if (!Directory.Exists(_logDirectory)) Directory.CreateDirectory(_logDirectory);
				}
				return _logDirectory;
			}
		}

		#region static instanceMain

		private static TaskInfo _instanceMain;

		public static TaskInfo InstanceMainGet()
		{
			return _instanceMain ?? (_instanceMain = new TaskInfo());
		}

		#endregion

		/// <summary>
		/// Set by Stop and never reset in this class, so CanContinue keeps returning false after
		/// that.
		/// </summary>
		public ManualResetEvent stop = new ManualResetEvent(false);

		/// <summary>
		/// A signalled event means the task is not paused. PauseSet resets it, and PauseUnSet, Stop
		/// or an expired timed pause set it again.
		/// </summary>
		public ManualResetEvent pauseUnsetEvent = new ManualResetEvent(true);

		public string PrefixOfLogString = "";

		public List<string> SummaryLines = new List<string>();

		public bool TaskInfoEnabled = true;
		public string ExternalInfoSqlConnectionString = "";
		public int ExternalInfoProcessId = -1;
		public int ExternalInfoOrderId = -1;

		public bool HasError = false;

		public string PrefixOfLogFile = "";

		#region progressInternal - for curr load

		/// <summary>
		/// Milliseconds a pause may last before CanContinue lifts it; zero means waiting until the
		/// task is unpaused.
		/// </summary>
		private int _pauseOnTime;

		private long _progressValue;
		// percent

		public string _progressText;

		private string _logDirectory;

		#endregion

		#region ctor

		public TaskInfo()
		{
		}

		public TaskInfo(string logFileName)
			: this()
		{
			LogFileNameCustom = logFileName;
		}

		/// <summary>
		/// Shares the stop and pause events instead of creating new ones, so stopping or pausing
		/// either instance affects both. Status, info and product subscribers are copied as they
		/// are at this moment; progress, pause and stop subscribers are not copied.
		/// </summary>
		public TaskInfo(TaskInfo ti)
		{
			TaskInfoEnabled = ti.TaskInfoEnabled;

			PrefixOfLogString = ti.PrefixOfLogString;
			PrefixOfLogFile = ti.PrefixOfLogFile;
			LogFileNameCustom = ti.LogFileNameCustom;
			stop = ti.stop;
			_pauseOnTime = ti._pauseOnTime;
			pauseUnsetEvent = ti.pauseUnsetEvent;
			OnSetStatusText = ti.OnSetStatusText;
			OnAddLogInfo = ti.OnAddLogInfo;
			OnAddLogProduct = ti.OnAddLogProduct;
		}

		#endregion ctor

		public bool AllowUpdateUI()
		{
			return true;
		}

		public void PauseSet(int pauseOnTime = 0)
		{
			_pauseOnTime = pauseOnTime;
			AddLogInfo("User - PauseSet");
			if (OnPauseSet != null)
				OnPauseSet();
			// Resetting the event makes the next CanContinue call on any instance that shares it
			// block.
			pauseUnsetEvent.Reset();
		}

		public void PauseUnSet()
		{
			AddLogInfo("User - PauseUnset");
			if (OnPauseUnSet != null)
				OnPauseUnSet();
			pauseUnsetEvent.Set();
		}

		public void Stop()
		{
			// Stop is set before unpausing, so a worker blocked in CanContinue wakes up and sees it.
			stop.Set();
			PauseUnSet();
			if (OnStop != null)
				OnStop();
		}

		public bool CanContinue()
		{
			// A zero-timeout wait only tests whether a pause is active, so the unpaused path never
			// blocks.
			if (!pauseUnsetEvent.WaitOne(0, false))
			{
				if (_pauseOnTime == 0)
					WaitHandle.WaitAll(new WaitHandle[] { pauseUnsetEvent });
				else
				{
					// A timed pause ends on its own. After PauseSet(5000), for example, the wait
					// lasts up to 5000 ms, and then the event is set, which releases every
					// instance sharing it.
					WaitHandle.WaitAll(new WaitHandle[] { pauseUnsetEvent }, _pauseOnTime);
					AddLogInfo("AutoDelay finished");
					pauseUnsetEvent.Set();
				}
			}
			// Checked after the pause, so a Stop issued during a pause returns false as soon as
			// the wait ends.
			return !stop.WaitOne(0, false);
		}

		public void AddLogError(string section, Exception ex)
		{
			string exceptionDesc = ExceptionDescriptionGet(ex);
			AddLogError(section, exceptionDesc);
		}

		public static string ExceptionDescriptionGet(Exception ex)
		{
			// The text is the exception's ToString, then the inner exception on its own line, then
			// the HTTP status code and description when a WebException carries an HttpWebResponse.
			string res = ex.ToString();
			if (ex.InnerException != null)
				res += "\r\nInnerException: " + ex.InnerException;
			var webException = ex as System.Net.WebException;
			if (webException != null)
			{
				var httpWebResponse = webException.Response as System.Net.HttpWebResponse;
				if (httpWebResponse != null)
				{
					res += "\r\n" + "WebException Status Code : " + httpWebResponse.StatusCode;
					res += "\r\n" + "WebException Status Description : " + httpWebResponse.StatusDescription;
				}
			}
			return res;
		}

		public void AddLogError(Exception ex)
		{
			string exceptionDesc = ExceptionDescriptionGet(ex);
			AddLogError(exceptionDesc);
		}

		public void AddLogError(string section, string str)
		{
			// The message reads "[Error] [section] text", and the Error level makes LogAdd set
			// HasError.
			LogEntry le = new LogEntry()
			{
				Message = "[Error] [" + section + "] " + str,
				MessageCost = LogEntry.MessageCostEnum.Error,
				Section = section
			};

			LogAdd(le);
		}
		public void AddLogError(string str)
		{
			LogEntry le = new LogEntry()
			{
				Message = "[Error] " + str,
				MessageCost = LogEntry.MessageCostEnum.Error,
				Section = ""
			};

			LogAdd(le);
		}

		public void AddLogWarning(string message)
		{
			LogEntry le = new LogEntry()
			{
				Message = "[Warning] " + message,
				MessageCost = LogEntry.MessageCostEnum.Warning,
			};
			LogAdd(le);
		}
		public void AddLogWarning(Exception ex)
		{
			string exceptionDesc = ExceptionDescriptionGet(ex);
			LogEntry le = new LogEntry()
			{
				Message = "[Warning] " + exceptionDesc,
				MessageCost = LogEntry.MessageCostEnum.Warning,
			};
			LogAdd(le);
		}

		public virtual void AddLogInfo(string str)
		{
			LogEntry le = new LogEntry()
			{
				Message = str
			};
			LogAdd(le);
		}

		public void AddLogCustom(string message, LogEntry.MessageCostEnum messageCost = LogEntry.MessageCostEnum.Debug, string section = "")
		{
			LogEntry le = new LogEntry()
			{
				Message = message,
				MessageCost = messageCost,
				Section = section
			};
			LogAdd(le);
		}

		public virtual void AddLogFormatted(string format, params object[] args)
		{
			AddLogInfo(string.Format(format, args));
		}

		public void AddLogProduct(Product product, string action = "")
		{
			// Apart from this enabled check, product lines bypass LogAdd: they get no level
			// filter, prefix, HasError flag or global event, only the product handler and the log
			// file.
			if (!TaskInfoEnabled)
				return;

			CallOnAddLogProduct(product, action);

			var logLine = product.ToString();
			if (!string.IsNullOrEmpty(action)) logLine = "[" + action + "] " + logLine;

			WriteToFolder(logLine);
		}

		public void CallOnAddLogProduct(Product product, string action = "")
		{
			if (OnAddLogProduct != null)
				OnAddLogProduct(product, action);
		}

		#region static global log

		public static event LogAdded OnLogAddedGlobal;

		#endregion

		public virtual void LogAdd(LogEntry logEntry)
		{
			if (logEntry == null)
				return;

			// Entries from a disabled instance and Trace entries go only to debug output; nothing
			// is written to the file, raised as an event or counted as an error.
			if (!TaskInfoEnabled || logEntry.MessageCost == LogEntry.MessageCostEnum.Trace)
			{
				Debug.Print(logEntry.Message);
				return;
			}

			if (logEntry.MessageCost == LogEntry.MessageCostEnum.Error)
				HasError = true;

			// Global handlers receive the entry before the per-instance prefix is added to its
			// Message.
			if (OnLogAddedGlobal != null)
				OnLogAddedGlobal(logEntry);

			if (!string.IsNullOrEmpty(PrefixOfLogString))
				logEntry.Message = "[" + PrefixOfLogString + "] " + logEntry.Message;

			WriteToFolder(logEntry.Message);

			if (!AllowUpdateUI())
			{
				Debug.Print(logEntry.Message);
				return;
			}
			CallOnAddLogInfo(logEntry);
		}


		public void CallOnAddLogInfo(LogEntry le)
		{
			if (OnAddLogInfo != null) OnAddLogInfo(le);
		}

		public virtual void PercentValueSet(long percent, long currentValue = 0, long totalValue = 0)
		{
			if (!AllowUpdateUI())
				return;


			AddLogInfo(string.Format("Process progress: {0}% ({1} / {2})", percent, currentValue, totalValue));

			if (OnSetProgressValue != null)
				OnSetProgressValue(percent, currentValue, totalValue);

			_progressValue = percent;
			// Zero percent is not sent to the database.
			if (_progressValue > 0)
				ExternalInfoProgressUpdate();
		}

		public void LogFileNameCustomInit(string logToFile = "")
		{
			if (!string.IsNullOrEmpty(logToFile))
				LogFileNameCustom = logToFile;
			else
			{
				// The file is named after the product and the current time down to the
				// ten-thousandth of a second, so each call gets a new file.
				LogFileNameCustom = Path.Combine(LogDirectory, Application.ProductName + "_" + DateTime.Now.ToString("yyyy-MM-dd_HHmmssffff") + ".txt");
			}
		}

		public virtual void WriteToFolder(string str)
		{
			string lfn;
			// Without a custom name, a default name {prefix}{product}_{yyyy-MM-dd}_{process
			// id}.txt is built and stored, so later calls keep writing the same file even after
			// the date changes.
			if (!string.IsNullOrEmpty(LogFileNameCustom))
				lfn = LogFileNameCustom;
			else
			{
				lfn = Path.Combine(LogDirectory,
						String.Format("{0}{1}_{2}_{3}.txt", PrefixOfLogFile, Application.ProductName,
							DateTime.Now.ToString("yyyy-MM-dd"), Process.GetCurrentProcess().Id));
				LogFileNameCustom = lfn;
			}

			// Locking on the type serializes writes from every TaskInfo instance in the process,
			// not just this one.
			lock (typeof(TaskInfo))
			{

				try
				{
					string line = DateTime.Now.ToString("[yyyy-MM-dd HH:mm:ss,fff]") + " - " + str;
					Debug.Print(line);
					File.AppendAllText(lfn, line + "\r\n");
				}
				catch (Exception exception)
				{
					Debug.Print(exception.Message);
				}
			}
		}

		// statusbar
		public virtual void StatusTextSet(string str)
		{
			if (!AllowUpdateUI())
				return;
			if (OnSetStatusText != null)
				OnSetStatusText(str);
			_progressText = str;
			if (!string.IsNullOrWhiteSpace(_progressText))
				ExternalInfoProgressUpdate();
		}

		private TaskInfoSetExternalStatus _externalStatusInformer = null;
		private TaskInfoSetExternalOrder _externalOrderInformer = null;

		private void ExternalInfoProgressUpdate()
		{
			if (string.IsNullOrWhiteSpace(ExternalInfoSqlConnectionString))
				return;

			// The informer is created once, with the process id current at that time; later
			// changes to ExternalInfoProcessId do not reach it.
			if (_externalStatusInformer == null)
			{
				_externalStatusInformer = new TaskInfoSetExternalStatus(this.ExternalInfoProcessId, ExternalInfoSqlConnectionString, this);
			}

			_externalStatusInformer.SendInfoToDb(_progressValue, _progressText);
		}

		public void ExternalInfoRequestsUpdate(int requestsUsed, bool isOrder, out bool exceeded)
		{
			// exceeded stays false unless an order update reports it, and nothing is sent without
			// a connection string or a positive order id.
			exceeded = false;
			if (string.IsNullOrWhiteSpace(ExternalInfoSqlConnectionString))
				return;

			if (this.ExternalInfoOrderId <= 0)
				return;

			if (_externalOrderInformer==null)
				_externalOrderInformer = new TaskInfoSetExternalOrder(this.ExternalInfoProcessId, this.ExternalInfoOrderId, this.ExternalInfoSqlConnectionString, this);

			if (isOrder)
			{
				if (_externalOrderInformer.OrderRequestsUsedUpdate(requestsUsed))
					exceeded = true;
			}
			else
				_externalOrderInformer.TasksRequestsUsedUpdate(requestsUsed);
		}
	}
}
