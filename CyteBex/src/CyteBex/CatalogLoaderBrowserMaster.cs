/*
 * Fetches page text through a separate helper executable in the tools folder, which is started
 * with redirected standard streams and held in a static field shared by every instance. For each
 * URL, Init starts the helper if none is held and ReadynessWaiting blocks until the helper prints
 * its ready marker. A UrlExchanger-encoded request is then written as one line to its input, and
 * ExternalBrowserResponseGet collects output lines until the end marker and decodes the Base64
 * block between the markers as UTF-8. Failures kill the helper, so the next try starts a fresh
 * one, and Proxy carries a host, port and optional credentials in the text form the request uses.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;

using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;
using System.Threading;
using System.Net;

namespace CyteBex
{
    /// <summary>
    /// Logging, the continue check and pausing all go through m_ti, which these methods use but do
    /// not declare.
    /// </summary>
    public class CatalogLoaderBrowserMaster : Runnable
    {
		private readonly string _externalBrowserPath;
		/// <summary>
		/// Static, so all instances talk to one helper; Init treats null as the signal to start a
		/// new process, and BrowserProcessKillUnsafe sets it back to null.
		/// </summary>
		private static Process _browserProcess = null;
		/// <summary>
		/// The start and end markers include the CRLF next to them, so the text between them is
		/// only the payload; this matches because the reader re-adds "\r\n" after every line it
		/// reads.
		/// </summary>
		private const string CNT_START = "<<BASE64 START>>\r\n";
		private const string CNT_END = "\r\n<<BASE64 END>>";

		public CatalogLoaderBrowserMaster()
        {
			_externalBrowserPath = ExternalBrowserPathGet();
        }


		private static string ExternalBrowserPathGet()
		{
			// Resolves to the application binary directory, then tools, then
			// CatalogLoaderBrowser.exe, and is checked on disk on each IsBrowserFileExists call.
			return Path.Combine(UtilSmall.ApplicationBinaryDirectory, @"tools", @"CatalogLoaderBrowser.exe");
		}


		private static Thread _browserThread;
		private static BrowserDlg _dlg;

		/// <summary>
		/// On finalization, Close stops any dialog thread and kills the shared helper process.
		/// </summary>
		~CatalogLoaderBrowserMaster()
        {
			Close();
        }

	    public static bool IsBrowserFileExists()
	    {
			return File.Exists(ExternalBrowserPathGet());
	    }

		/// <summary>
		/// Because the Obsolete error flag is true, any call to this overload fails to compile, and
		/// the proxy argument is ignored.
		/// </summary>
		[Obsolete("Method is deprecated. Proxy must be setted on external browser run", true)]
		public byte[] DownloadTxtFile(string url, CookieContainer cc, Proxy proxy)
		{
			return DownloadTxtFile(url, cc);
		}


		/// <summary>
		/// Counts the calls made on this instance so the helper can be restarted periodically.
		/// </summary>
		private int _parsedUrls;
		public byte[] DownloadTxtFile(string url, CookieContainer cookies)
		{
			// Calls 1 to 20 reuse the running helper; on call 21 the count exceeds 20, is reset to
			// 0, and Close kills the helper so that Init starts a fresh one for this same call.
			++_parsedUrls;
			if (_parsedUrls > 20)
			{
				_parsedUrls = 0;
				m_ti.AddLogInfo("Browser process restart");
				Close();
			}

			var res = ExternalBrowserPageGet(url, cookies);

			// The file check runs after the fetch; when the file is absent, Init returns false on
			// every try and the result is empty.
			if (!IsBrowserFileExists())
			{
				m_ti.AddLogError("IsBrowserFileExists: Файл CatalogLoaderBrowser.exe не найден. Обратитесь к разработчикам");
			}
			// A null result becomes an empty byte array; otherwise the page text is returned as
			// UTF-8 bytes.
			return Encoding.UTF8.GetBytes(res == null ? "" : res);

        }


        /// <summary>
        /// Returns the decoded page text, or "" when no try succeeds.
        /// </summary>
        private string ExternalBrowserPageGet(string url, CookieContainer cc)
        {
			Debug.Print("ExternalBrowserPageGet");
			
			var response = "";
			int workNum = 0;
			const int retryCount = 3;

			// Up to three attempts are made. Each failure kills the browser, so the next Init
			// starts a fresh one. An attempt skipped because CanContinue or Init returns false
			// still uses up a try. After the loop workNum passes retryCount only when every try
			// failed.
			while (workNum++ < retryCount)
			{
				if (m_ti.CanContinue()  && Init())
				{
					try
					{
						Debug.Print("ExternalBrowserPageGet try:" + workNum.ToString(CultureInfo.InvariantCulture));
						var output = _browserProcess.StandardOutput;

						// The request must not be written before the ready line arrives; the wait
						// throws after 30 seconds, and that counts as a failed try.
						ReadynessWaiting(output);
						Debug.Print("ExternalBrowserPageGet get: " + url);
						// A malformed URL throws here, which is caught below as a failed try and
						// closes the helper.
						var domainHost = new Uri(url).Host;
						var urlExchanger = new UrlExchanger
						{
							Url = url,
							Cookies = cc,
							Proxy = RandomProxyIfExistsGet(domainHost)
						};
						var str = urlExchanger.Encode();

						// The helper reads one line per request, so the encoded string must not
						// contain line breaks.
						_browserProcess.StandardInput.WriteLine(str);

						m_ti.AddLogInfo("BrowserMaster >>> " + url);

						response = ExternalBrowserResponseGet(output);
					}
					catch (Exception ex)
					{
						m_ti.AddLogError(ex);
						// Killing the helper after any error makes the next Init start a new
						// process instead of reusing a stream left mid-response.
						Close();
						continue;
					}
					break;
				}
			}


			// Three failed tries leave workNum at 4, because the final false check still
			// increments it; success on the third try leaves it at 3.
			if (workNum > retryCount)
			{
				m_ti.PauseSet();
			}

			return response;
        }

		/// <summary>
		/// Starts the helper only when none is held and the executable exists; Close runs first to
		/// clear any dialog thread, and the return value tells whether a process is now held.
		/// </summary>
		private bool Init()
		{
			if (_browserProcess == null)
			{
				if (IsBrowserFileExists())
				{
					Close();

					_browserProcess = new Process
					{
						StartInfo = new ProcessStartInfo(_externalBrowserPath)
						{
							CreateNoWindow = true,
							WindowStyle = ProcessWindowStyle.Hidden,
							UseShellExecute = false,
							RedirectStandardOutput = true,
							RedirectStandardInput = true,
							RedirectStandardError = true
						}
					};

					// The handler clears the shared field, so the next Init sees no process.
					_browserProcess.Exited += (sender, args) =>
					{
						m_ti.AddLogInfo("Browser process exited: " + _browserProcess.ExitCode.ToString(CultureInfo.InvariantCulture));
						_browserProcess = null;
					};
					_browserProcess.Start();
					// The error stream is drained, so a browser writing much to it never blocks.
					_browserProcess.BeginErrorReadLine();
				}
			}
			return _browserProcess != null;
		}

		/// <summary>
		/// A background thread reads lines until one contains the ready marker while the caller
		/// waits up to 30000 ms; at end of stream ReadLine returns null, which keeps the loop
		/// reading until cancellation.
		/// </summary>
		private void ReadynessWaiting(StreamReader output)
		{
			m_ti.AddLogInfo("ReadynessWaiting starter");

			var exitCode = "";
			var threadExitEvent = new ManualResetEvent(false);
			var sync = new object();
			var threadCancelled = false;

			var thr = new Thread(() =>
			{
			    try
			    {
			        var buf = "";

			        while (buf == null || !buf.Contains("<<<READY>>>"))
			        {
			            lock (sync)
			            {
			                if (threadCancelled)
			                {
			                    break;
			                }
			            } // lock ( sync )

			            buf = output.ReadLine();

			            Thread.Yield();
			        }

			        m_ti.AddLogInfo("ReadynessWaiting finished with success!");
			    }
			    catch (Exception ex)
			    {
			        // The message is handed to the waiting caller, which rethrows it after the
			        // event is set.
			        exitCode = ex.Message;
			    }
			    if (threadExitEvent != null)
			    {
			        threadExitEvent.Set();
			    }
			})
			{
			    IsBackground = true
			};

		    thr.Start();

            if (!threadExitEvent.WaitOne(30000, false))
            {
                lock (sync)
                {
                    // The flag only stops the reader at its next check; a reader blocked in
                    // ReadLine stays there, which is why it runs as a background thread.
                    threadCancelled = true;
                }
                throw new Exception("No answer from browser");
            }
            threadExitEvent.Dispose();
            threadExitEvent = null;

            if (!string.IsNullOrEmpty(exitCode))
            {
                throw new Exception(exitCode);
            }
		}

		/// <summary>
		/// Chooses one CRLF-separated entry at random from the proxy settings; an entry is used
		/// only when it splits on "[next]" into exactly four fields (host, port, login and
		/// password), as in "host[next]8080[next]u[next]p", and otherwise null means no proxy.
		/// </summary>
		private Proxy RandomProxyIfExistsGet(string parserDomainName)
		{
			var proxyListString = ProxySettingsEditorDlg.GetProxyListString();
			var proxyList = string.IsNullOrEmpty(proxyListString)
				? new List<string>()
				: proxyListString.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).ToList();
			
			if (proxyList.Count > 0)
			{
				var randomizer = new Random();
				var proxyNum = randomizer.Next(proxyList.Count);
				var proxyStr = proxyList[proxyNum];

				var proxyProps = proxyStr.Split(new[] { "[next]" }, StringSplitOptions.None);

				if (proxyProps.Length == 4)
				{
					return new Proxy(proxyProps[0], proxyProps[1], proxyProps[2], proxyProps[3]);
				}
			}

			return null;
		}

        /// <summary>
        /// A background thread appends each output line plus CRLF until the buffer holds the end
        /// marker, checking for cancellation and for a dead helper before each read, while the
        /// caller waits up to 600000 ms (ten minutes).
        /// </summary>
        private static string ExternalBrowserResponseGet(StreamReader output)
        {
			Debug.Print("ExternalBrowserResponseGet");

            string buffer = "";
            var exitCode = "";
            
            var threadExitEvent = new ManualResetEvent(false);

            var sync = new object();
            var threadCancelled = false;
            try
            {
                var thr = new Thread(() =>
                {
                    try
                    {
                        while (buffer == null || !buffer.Contains("<<BASE64 END>>"))
                        {
                            lock (sync)
                            {
                                if (threadCancelled)
                                {
                                    break;
                                }
                                // A non-empty status means the helper has exited, so reading stops
                                // and the caller rethrows the status as an exception.
                                exitCode = ExternalBrowserExitStatusGet();
                                if (!string.IsNullOrEmpty(exitCode))
                                {
                                    break;
                                }
                            } // lock ( sync )

                            // ReadLine blocks, so it runs outside the lock that the caller takes
                            // when it gives up waiting.
                            var line = output.ReadLine();
                            buffer += line +"\r\n";

                            Thread.Yield();
                        }
                    }
                    catch (Exception ex)
                    {
                        exitCode = ex.Message;
                    }
                    if (!threadCancelled)
                    {
                        threadExitEvent.Set();
                    }
                })
                {
                    IsBackground = true
                };

                thr.Start();

                if (!threadExitEvent.WaitOne(600000, false))
                {
                    lock (sync)
                    {
                        threadCancelled = true;
                    }
                    throw new Exception("No answer from browser");
                }
            }
            finally
            {
                if (threadExitEvent != null)
                    threadExitEvent.Dispose();
            }

            if (!string.IsNullOrEmpty(exitCode))
            {
                throw new Exception(exitCode);
            }

			// When either marker is missing, the payload is "", which decodes to an empty array
			// and so an empty string.
			var contentB64 = Base64StringFromBufferGet(buffer);
			try
			{
				return Encoding.UTF8.GetString(Convert.FromBase64String(contentB64));
			}
			catch (Exception ex)
			{
				// The raw buffer is kept in the message so that the caller's error log shows what
				// the helper actually printed.
				throw new Exception(ex.Message + "\r\n" + ex.StackTrace + "\r\n" + buffer);
			}
        }

		/// <summary>
		/// For "x\r\n&lt;&lt;BASE64 START&gt;&gt;\r\nabcd\r\n&lt;&lt;BASE64 END&gt;&gt;\r\n" it
		/// returns "abcd"; it returns "" when a marker is missing or the end comes before the
		/// start.
		/// </summary>
		private static string Base64StringFromBufferGet(string buffer)
		{
			var posStart = buffer.IndexOf(CNT_START);
			var posEnd = buffer.IndexOf(CNT_END);
			if (posStart > -1 && posEnd > -1 && posEnd > posStart)
			{
				return buffer.Substring(posStart + CNT_START.Length, posEnd - posStart - CNT_START.Length);
			}
			return "";
		}

		/// <summary>
		/// Returns "" while the helper runs; when it is null or has exited, it returns "External
		/// browser crashes: Exit Code = 'n'", with an empty code for a null process, or the
		/// prefixed exception message.
		/// </summary>
		private static string ExternalBrowserExitStatusGet()
		{
			var errors = "";

			try
			{
				if (_browserProcess == null || _browserProcess.HasExited)
				{
					errors = @"Exit Code = 'unknown'";
					var exitCode = _browserProcess != null ? _browserProcess.ExitCode.ToString(CultureInfo.InvariantCulture) : "";
					errors = errors.Replace("unknown", exitCode);
				}

			}
			catch (Exception ex)
			{
				errors = ex.Message;
			}

			if (!string.IsNullOrEmpty(errors))
			{
				errors = "External browser crashes: " + errors;
			}
			return errors;
		}
        /// <summary>
        /// Closes the dialog before aborting its thread, then always kills the helper process.
        /// </summary>
        public void Close()
        {
            if (_dlg != null)
            {
                _dlg.BrowserDlgClose();
                BrowserThreadClose();
                _dlg = null;
            }
            else if (_browserThread != null)
            {
                BrowserThreadClose();
            }
            BrowserProcessKillUnsafe();
        }

        /// <summary>
        /// Errors from Kill or Dispose are swallowed, and the field is cleared either way.
        /// </summary>
        [DebuggerHidden]
		private static void BrowserProcessKillUnsafe()
		{
			if (_browserProcess != null)
			{
			    try
			    {
			        _browserProcess.Kill();
			        _browserProcess.Dispose();
			    }
			    catch
			    {
			    }
                _browserProcess = null;
			}
		}

        private static void BrowserThreadClose()
        {
            if (_browserThread != null 
                && _browserThread.IsAlive)
            {
                // Only a live thread is aborted, and the field is cleared in every case.
                _browserThread.Abort("Closing thread");
            }
            _browserThread = null;
        }
    }



	public class Proxy
    {
        public string Ip { get; set; }

        public string Port { get; set; }

        public string Login { get; set; }

        public string Password { get; set; }

        public Proxy(string proxyUrl)
        {
            FromString(proxyUrl);
        }

        public Proxy(string ip, string port, string login, string password) : this(ip, port)
        {
            Login = login;
            Password = password;
        }

        public Proxy(string ip, string port)
        {
            Ip = ip; 
            Port = port;
        }

        public bool ProxyIsValid()
        {
            return ProxyIsValid(ToString());
        }

        private static bool ProxyIsValid(string proxyUrl)
        {
            // Accepts a dotted numeric host or a name made of word characters, dots, underscores
            // and hyphens, then separators from ";", ":", space or tab, a port of 1 to 5 digits,
            // and optionally a login and password made of word characters, e.g.
            // "host:8080;user;pass".
            const string pattern = @"^((\d{1,3}(\.\d{1,3}){3})|([\w\._-]+))[;: \t]+\d{1,5}([;: \t]\w+[;: \t]\w+)?$";
            var regex = new Regex(pattern, RegexOptions.Multiline | RegexOptions.Compiled);
            return regex.IsMatch(proxyUrl);
        }

        public override string ToString()
        {
            string result = FullUrlGet();

            if (HasAuthentication())
            {
                // This yields "host:8080;user;pass", the same form that ProxyIsValid and
                // FromString accept.
                result += String.Format(";{0};{1}", Login, Password);
            }

            return result;
        }

        public string FullUrlGet()
        {
            return String.Format("{0}:{1}", Ip, Port);
        }

        public bool HasAuthentication()
        {
            return !string.IsNullOrEmpty(Login)
                   && !string.IsNullOrEmpty(Password);
        }

        /// <summary>
        /// The text is split on runs of separators; only 2 or 4 parts set the properties and return
        /// true, and otherwise the properties are left as they were, which can leave Ip null when
        /// called from the constructor.
        /// </summary>
        public bool FromString(string proxyUrl)
        {
            if (ProxyIsValid(proxyUrl))
            {
                var parts = Regex.Split(proxyUrl, "[ \t:;]+", RegexOptions.Compiled);
                if (parts.Length == 2 || parts.Length == 4)
                {
                    Ip = parts[0];
                    Port = parts[1];
                    if (parts.Length == 4)
                    {
                        Login = parts[2];
                        Password = parts[3];
                    }
                    return true;
                }
            }
            return false;
        }
    }
}
