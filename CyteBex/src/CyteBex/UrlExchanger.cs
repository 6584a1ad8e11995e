/*
 * Builds and parses the single-line request sent to the helper: "Url:" plus the URL, then
 * "[next]Cookies:" plus name/value pairs, and optionally "[next]Proxy:" plus the Proxy text.
 * Decode reverses Encode, and input that lacks the Url: prefix is treated as a bare URL.
 */
using System;
using System.Runtime.Serialization.Json;
using System.Net;

namespace CyteBex
{
	public class UrlExchanger
	{
		public const string val_delim = "[val_delim]";
		public const string cook_delim = "[cook_delim]";
		public const string URL_prefix = "Url:";
		public const string Cookies_prefix = "Cookies:";
		public const string Proxy_prefix = "Proxy:";
		
		public string Url;
		public System.Net.CookieContainer Cookies;
		public Proxy Proxy;

        public string Encode()
        {
			// Only the cookies the container holds for this URL are sent, and Cookies must not be
			// null.
			var myCookies = Cookies.GetCookies(new Uri(Url));
			var cookies = "";

            foreach (Cookie cookie in myCookies)
			{
				// Every cookie, the last included, is followed by cook_delim.
				cookies += cookie.Name + val_delim + cookie.Value + cook_delim;
			}

			var urlAndCookies = String.Format("{0}{1}[next]{2}{3}", URL_prefix, Url, Cookies_prefix, cookies);
          

			if (Proxy != null)
			{
				urlAndCookies += String.Format("[next]{0}{1}", Proxy_prefix, Proxy);
			}
			return urlAndCookies;
        }


		public void Decode(string encodedStr)
		{
			if (!encodedStr.StartsWith(URL_prefix))
			{
				Url = encodedStr;
				return;
			}

			// The parts are read in order as the URL, cookie and proxy sections.
			var parts = encodedStr.GetParts(UtilSmall.CNT_DELIMETER_NEXT);
			if (parts.Length > 0)
			{
				Url = parts[0].Replace(URL_prefix, "");
			}

			if (parts.Length > 1)
			{
				var cookiesAll = parts[1].Replace(Cookies_prefix, "");
				var cookieParts = cookiesAll.GetParts(cook_delim);

				Cookies = new CookieContainer();
				foreach (var cookie in cookieParts)
				{
					var cookieName = "";
					var cookieVal = "";
					var vals = cookie.GetParts(val_delim);
					
					if (vals.Length > 0)
					{
						cookieName = vals[0];
					}
					if (vals.Length > 1)
					{
						cookieVal = vals[1];
					}
					// Each decoded cookie is registered for the decoded URL.
					Cookies.Add(new Uri(Url), new Cookie(cookieName, cookieVal));

				}

			}
			if (parts.Length > 2) // proxies
			{
				var proxyStr = parts[2].Replace(Proxy_prefix, "");
			    // Proxy parses its own ToString form; text that does not match leaves its
			    // properties unset.
			    Proxy = new Proxy(proxyStr);
			}
		}
	}
}
