// Stand-in for CatalogLoaderBrowser.exe, the external hidden browser that
// CyteBex.CatalogLoaderBrowserMaster drives, which can't be had. It speaks the same protocol on
// standard input and output: "<<<READY>>>", then one request line as UrlExchanger.Encode writes
// it, then the page as UTF-8 in Base64 between "<<BASE64 START>>" and "<<BASE64 END>>", and
// "<<<READY>>>" again for the next request. Each page is fetched over plain HTTP with the
// request's cookies and proxy; it runs no scripts.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace CatalogLoaderBrowser
{
	internal static class Program
	{
		private static void Main()
		{
			Console.WriteLine("<<<READY>>>");
			string request;
			while ((request = Console.ReadLine()) != null)
			{
				var page = PageGet(request);
				Console.WriteLine("<<BASE64 START>>");
				Console.WriteLine(Convert.ToBase64String(Encoding.UTF8.GetBytes(page)));
				Console.WriteLine("<<BASE64 END>>");
				Console.WriteLine("<<<READY>>>");
			}
		}

		/// <summary>
		/// Decodes "Url:u[next]Cookies:n[val_delim]v[cook_delim]...[next]Proxy:ip:port[;login;password]"
		/// like UrlExchanger.Decode; a line without "Url:" is the URL alone.
		/// </summary>
		private static string PageGet(string request)
		{
			var parts = request.StartsWith("Url:")
				? request.Split(new[] { "[next]" }, StringSplitOptions.RemoveEmptyEntries)
				: new[] { request };
			var url = parts[0].Replace("Url:", "");
			var web = (HttpWebRequest)WebRequest.Create(url);
			web.CookieContainer = new CookieContainer();
			if (parts.Length > 1)
			{
				foreach (var cookie in parts[1].Replace("Cookies:", "").Split(new[] { "[cook_delim]" }, StringSplitOptions.RemoveEmptyEntries))
				{
					var vals = cookie.Split(new[] { "[val_delim]" }, StringSplitOptions.RemoveEmptyEntries);
					web.CookieContainer.Add(new Uri(url), new Cookie(vals[0], vals.Length > 1 ? vals[1] : ""));
				}
			}
			if (parts.Length > 2)
			{
				var proxy = Regex.Split(parts[2].Replace("Proxy:", ""), "[ \t:;]+");
				web.Proxy = new WebProxy(proxy[0], int.Parse(proxy[1]));
				if (proxy.Length == 4)
				{
					web.Proxy.Credentials = new NetworkCredential(proxy[2], proxy[3]);
				}
			}

			// An error page is shown like any page; a failed connection gives an empty page.
			try
			{
				using (var response = web.GetResponse())
				{
					return TextGet(response);
				}
			}
			catch (WebException ex)
			{
				if (ex.Response == null)
				{
					return "";
				}
				using (ex.Response)
				{
					return TextGet(ex.Response);
				}
			}
		}

		private static string TextGet(WebResponse response)
		{
			var charset = Regex.Match(response.ContentType ?? "", @"charset=""?([\w\-]+)");
			var encoding = charset.Success ? Encoding.GetEncoding(charset.Groups[1].Value) : Encoding.UTF8;
			using (var reader = new StreamReader(response.GetResponseStream(), encoding))
			{
				return reader.ReadToEnd();
			}
		}
	}
}
