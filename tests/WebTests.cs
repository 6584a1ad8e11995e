/*
 * Tests for a browser-driven page loader, proxy string parsing, URL exchange encoding, the update
 * check, external address lookup and task progress rows in MySQL. LocalServer is a loopback HTTP
 * server on a free port that records each request head and answers with text from a callback given
 * that head. Tests either send the loader straight to it, or make it the process-wide default
 * proxy with ThroughLocalProxy, so that absolute URLs meant for other hosts reach it too. The
 * browser tests close the master and suppress its finalizer afterwards. The database test borrows
 * the connection string and the scalar query helper from CacheAndUtilTests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using CyteBex;
using Xunit;

namespace Tests
{
    public class WebTests
    {
        /// <summary>
        /// HTTP server on 127.0.0.1 (also answers requests sent to it as a proxy); keeps the head of
        /// each request and answers with page(head).
        /// </summary>
        private sealed class LocalServer : IDisposable
        {
            /// <summary>
            /// Port 0 lets the system pick a free port, which Port reads back after Start.
            /// </summary>
            private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
            /// <summary>
            /// The server thread adds to this list under a lock; tests read it after their
            /// responses have arrived.
            /// </summary>
            public readonly List<string> Requests = new List<string>();
            public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

            public LocalServer(Func<string, string> page)
            {
                _listener.Start();
                // Connections are handled one at a time, in order, on this single thread.
                new Thread(() =>
                {
                    while (true)
                    {
                        TcpClient client;
                        // AcceptTcpClient throws once Dispose stops the listener, which ends the
                        // thread.
                        try { client = _listener.AcceptTcpClient(); }
                        catch (Exception) { return; }
                        using (client)
                        {
                            try
                            {
                                var stream = client.GetStream();
                                var reader = new StreamReader(stream, Encoding.ASCII);
                                string head = "", line;
                                while (!string.IsNullOrEmpty(line = reader.ReadLine())) head += line + "\n";
                                lock (Requests) Requests.Add(head);
                                // The callback runs on the server thread with the head it was just
                                // given.
                                var body = Encoding.UTF8.GetBytes(page(head));
                                // Content-Length counts the UTF-8 bytes, so each character taking
                                // two bytes counts twice; Connection: close matches the using
                                // block that closes the socket after one answer.
                                var header = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/html; charset=utf-8\r\nContent-Length: "
                                    + body.Length + "\r\nConnection: close\r\n\r\n");
                                stream.Write(header, 0, header.Length);
                                stream.Write(body, 0, body.Length);
                            }
                            catch (Exception) { }
                        }
                    }
                }) { IsBackground = true }.Start();
            }

            public void Dispose() { _listener.Stop(); }
        }

        private static string PageThroughBrowser(LocalServer server, CookieContainer cookies)
        {
            var master = new CatalogLoaderBrowserMaster();
            try
            {
                // The bytes are decoded as UTF-8, matching the charset the server declares.
                return Encoding.UTF8.GetString(master.DownloadTxtFile("http://127.0.0.1:" + server.Port + "/catalog?page=1", cookies));
            }
            finally
            {
                master.Close();
                GC.SuppressFinalize(master); // its finalizer would stop the shared browser of a later test
            }
        }

        [Fact]
        public void DownloadTxtFile_ReturnsLocalPageThroughStandInBrowser_WithCookie()
        {
            // The page echoes the request head inside a pre element, so the result shows both the
            // request line and the headers the browser sent.
            using (var server = new LocalServer(head => "<p>Привет</p><pre>" + head + "</pre>"))
            {
                var cookies = new CookieContainer();
                // The cookie is set for the host without a port; cookie matching ignores ports, so
                // it applies to the server's random port.
                cookies.Add(new Uri("http://127.0.0.1/"), new Cookie("session", "abc123"));

                var page = PageThroughBrowser(server, cookies);

                Assert.StartsWith("<p>Привет</p><pre>GET /catalog?page=1 HTTP/1.1", page);
                Assert.Contains("Cookie: session=abc123", page);
            }
        }

        [Fact]
        public void DownloadTxtFile_BrowserDiesDuringRequest_RetriesWithNewBrowserUpToTheLastTry()
        {
            // The browser process is held in a static field, shared by every master.
            var processField = typeof(CatalogLoaderBrowserMaster).GetField("_browserProcess", BindingFlags.NonPublic | BindingFlags.Static);
            var killed = new List<int>();
            using (var server = new LocalServer(head =>
            {
                // The first two requests kill the running browser while it waits for this answer,
                // recording each process id.
                if (killed.Count < 2)
                {
                    var browser = (Process)processField.GetValue(null);
                    killed.Add(browser.Id);
                    browser.Kill();
                    browser.WaitForExit();
                }
                return "served";
            }))
            {
                var master = new CatalogLoaderBrowserMaster();
                try
                {
                    var watch = Stopwatch.StartNew();
                    Func<string> download = () => Encoding.UTF8.GetString(master.DownloadTxtFile("http://127.0.0.1:" + server.Port + "/", new CookieContainer()));

                    // The browser dies in the first two tries; the third, the last, succeeds.
                    Assert.Equal("served", download());
                    // Two killed attempts plus the served one.
                    Assert.Equal(3, server.Requests.Count);
                    Assert.True(watch.Elapsed < TimeSpan.FromSeconds(40), "the dead browser is noticed at once");
                    // The error flag stays set after a retry recovers.
                    Assert.True(master.m_ti.HasError);
                    // WaitOne(0) checks the event without blocking; set means the task is not
                    // paused.
                    Assert.True(master.m_ti.pauseUnsetEvent.WaitOne(0), "a retry that succeeds does not pause the task");
                    // The browser that finally served is a new process, none of the killed ones.
                    Assert.DoesNotContain(((Process)processField.GetValue(null)).Id, killed);

                    // A paused task would wait in the next request until it is resumed.
                    var next = System.Threading.Tasks.Task.Run(download);
                    Assert.True(next.Wait(TimeSpan.FromSeconds(20)), "the next request is served with no resume");
                    Assert.Equal("served", next.Result);
                }
                finally
                {
                    master.Close();
                    GC.SuppressFinalize(master);
                }
            }
        }

        [Fact]
        public void Proxy_ParsesAddressWithAndWithoutLogin()
        {
            // In the "host:port" form, login and password stay null and ToString rebuilds the same
            // text.
            var plain = new Proxy("proxy.local:3128");
            Assert.Equal(new[] { "proxy.local", "3128", null, null }, new[] { plain.Ip, plain.Port, plain.Login, plain.Password });
            Assert.Equal("proxy.local:3128", plain.ToString());

            // Space, tab and semicolon are all accepted as separators; ToString writes colon and
            // semicolons.
            var withLogin = new Proxy("10.1.2.3 8080\tuser;secret");
            Assert.Equal(new[] { "10.1.2.3", "8080", "user", "secret" }, new[] { withLogin.Ip, withLogin.Port, withLogin.Login, withLogin.Password });
            Assert.Equal("10.1.2.3:8080;user;secret", withLogin.ToString());

            // A login without a password is not authentication, and three fields are no proxy.
            Assert.Equal("h:1", new Proxy("h", "1", "user", "").ToString());
            var bad = new Proxy("proxy.local:3128:user");
            Assert.Null(bad.Ip);
            // A host without a port also fails to parse.
            Assert.False(bad.FromString("proxy.local"));
        }

        [Fact]
        public void UrlExchanger_DecodeRoundTripsEncode()
        {
            var url = "http://shop.local/list?cat=5";
            var cookies = new CookieContainer();
            cookies.Add(new Uri(url), new Cookie("sid", "42"));
            cookies.Add(new Uri(url), new Cookie("lang", "ru"));
            // One encoded string carries the URL, both cookies and the proxy with its login.
            var encoded = new UrlExchanger { Url = url, Cookies = cookies, Proxy = new Proxy("proxy.local", "3128", "user", "secret") }.Encode();

            var decoded = new UrlExchanger();
            decoded.Decode(encoded);

            Assert.Equal(url, decoded.Url);
            var back = decoded.Cookies.GetCookies(new Uri(url));
            Assert.Equal(2, back.Count);
            Assert.Equal("42", back["sid"].Value);
            Assert.Equal("ru", back["lang"].Value);
            Assert.Equal("proxy.local:3128;user;secret", decoded.Proxy.ToString());

            // No cookies and no proxy; a line without the prefix is the URL alone.
            decoded = new UrlExchanger();
            // With no proxy encoded, Proxy stays null after decoding.
            decoded.Decode(new UrlExchanger { Url = url, Cookies = new CookieContainer() }.Encode());
            Assert.Equal(url, decoded.Url);
            Assert.Equal(0, decoded.Cookies.Count);
            Assert.Null(decoded.Proxy);
            decoded.Decode("http://other.local/");
            Assert.Equal("http://other.local/", decoded.Url);
        }

        /// <summary>
        /// Runs action with every WebClient going through the local server as its proxy.
        /// </summary>
        private static void ThroughLocalProxy(LocalServer server, Action action)
        {
            // The default proxy is process-wide, so it is restored in finally to keep later
            // requests from going to a stopped server.
            var oldProxy = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", server.Port);
            try
            {
                action();
            }
            finally
            {
                WebRequest.DefaultWebProxy = oldProxy;
            }
        }

        [Fact]
        public void UpdateCheck_OlderOrEqualVersionOnServer_NoUpdate()
        {
            // The local version file in the application data directory is saved here and restored
            // in finally.
            var localVersionFile = Path.Combine(UtilSmall.ApplicationDataDirectory, "version.info");
            var savedVersion = File.Exists(localVersionFile) ? File.ReadAllText(localVersionFile) : null;
            var webVersion = "";
            // The served text is the version, then CRLF, then the notes; the callback reads
            // webVersion at request time.
            using (var server = new LocalServer(head => webVersion + "\r\nnotes"))
            {
                try
                {
                    // Local 2.10.3 against served 2.9.7 gives no update only if the parts are
                    // compared as numbers, 9 below 10; as text, "2.9.7" sorts after "2.10.3".
                    File.WriteAllText(localVersionFile, "2.10.3");
                    ThroughLocalProxy(server, () =>
                    {
                        webVersion = "2.9.7";
                        Assert.False(new VersionUpdate().UpdateCheck("version.txt"));
                        // No new version file may be written in the working directory.
                        Assert.False(File.Exists("newversion.info"));
                    });
                    Assert.Single(server.Requests);
                    // The request line holds an absolute URI, as a proxy receives it.
                    Assert.StartsWith("GET http://updates.example/downloads/version.txt HTTP/1.1", server.Requests[0]);
                }
                finally
                {
                    if (savedVersion == null) File.Delete(localVersionFile);
                    else File.WriteAllText(localVersionFile, savedVersion);
                }
            }
        }

        [Fact]
        public void ExternalUserIPGet_TakesAddressFromServedPage()
        {
            using (var server = new LocalServer(head => "<html><body>Your address: 198.51.100.23</body></html>"))
            {
                string ip = null;
                // The lookup goes through the local server as proxy, so the address is taken from
                // the text of this page.
                ThroughLocalProxy(server, () => ip = UtilSmall.ExternalUserIPGet());
                Assert.Equal("198.51.100.23", ip);
            }
        }

        [Fact]
        public void TaskInfo_WritesProgressAndRequestCounts_ReportsOrderLimitExceeded()
        {
            // Starts from a fresh database each run.
            CacheAndUtilTests.MySqlScalar("DROP DATABASE IF EXISTS cltest_web; CREATE DATABASE cltest_web");
            // The trailing semicolon is trimmed before Database is appended, so the string gets no
            // empty segment.
            var db = CacheAndUtilTests.MySqlCs.TrimEnd(';') + ";Database=cltest_web;";

            var ti = new TaskInfo { ExternalInfoSqlConnectionString = db, ExternalInfoProcessId = 42, ExternalInfoOrderId = 7 };
            ti.StatusTextSet("Loading 'products'");
            ti.PercentValueSet(35, 35, 100);
            // One row per process id holds the percent and the status text.
            Assert.Equal("35|Loading 'products'", CacheAndUtilTests.MySqlScalar("SELECT CONCAT(percent, '|', status_text) FROM cltest_web.task_status WHERE process_id = @p0", 42));

            bool exceeded;
            ti.ExternalInfoRequestsUpdate(3, false, out exceeded);
            ti.ExternalInfoRequestsUpdate(5, true, out exceeded);
            Assert.False(exceeded);
            // Of the counts 3, 5 and 2, only the 5 passed with true is in requests_used
            // afterwards.
            ti.ExternalInfoRequestsUpdate(2, false, out exceeded);
            Assert.Equal(5L, Convert.ToInt64(CacheAndUtilTests.MySqlScalar("SELECT requests_used FROM cltest_web.task_requests WHERE process_id = @p0 AND order_id = @p1", 42, 7)));

            // With a limit of 8 and 5 already used for the order, adding 3 reaches 8 exactly,
            // which is not yet over the limit.
            CacheAndUtilTests.MySqlScalar("UPDATE cltest_web.order_requests SET requests_limit = @p0 WHERE order_id = @p1", 8, 7);
            ti.ExternalInfoRequestsUpdate(3, true, out exceeded);
            Assert.False(exceeded, "8 of 8 used");
            ti.ExternalInfoRequestsUpdate(1, true, out exceeded);
            Assert.True(exceeded);
            // The count that went over the limit is still recorded: 8 plus 1 gives 9.
            Assert.Equal(9L, Convert.ToInt64(CacheAndUtilTests.MySqlScalar("SELECT requests_used FROM cltest_web.order_requests WHERE order_id = @p0", 7)));
        }
    }
}
