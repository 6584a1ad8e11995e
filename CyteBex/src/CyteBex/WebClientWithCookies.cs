using System;
using System.Net;

namespace CyteBex
{
	/// <summary>
	/// WebClient that keeps the cookies the server sets for the next requests and gives every
	/// request the timeout passed in milliseconds.
	/// </summary>
	public class WebClientWithCookies : WebClient
	{
		private CookieContainer CookieContainer = new CookieContainer();
		private int Timeout;

		public WebClientWithCookies(int timeoutMs)
		{
			Timeout = timeoutMs;
		}

		protected override WebRequest GetWebRequest(Uri address)
		{
			var request = base.GetWebRequest(address);
			request.Timeout = Timeout;
			var httpRequest = request as HttpWebRequest;
			if (httpRequest != null)
			{
				httpRequest.CookieContainer = CookieContainer;
				httpRequest.ReadWriteTimeout = Timeout;
			}
			return request;
		}
	}
}
