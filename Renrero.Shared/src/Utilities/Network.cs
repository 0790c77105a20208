namespace Renrero.Shared.Utilities
{
	using System;
	using System.Net;
	using Renrero.Shared.UI;

	public class Network
	{
		private Network()
		{ }
		/// <summary>
		/// Normalises a calendar location into a fetchable address. Drive paths like "C:\x" and
		/// file: URLs pass through unchanged.
		/// </summary>
		public static string Urlize(string url)
		{
			if(url.StartsWith("file:") ||
				(url.Length > 2 && url[1] == ':'))
			{
				// It's a local url
				return url;
			}
			else if(url.StartsWith("webcal://"))
				return "http" + url.Substring(6);
			else if(url.StartsWith("http://") ||
				url.StartsWith("https://") ||
				url.StartsWith("ftp://"))
			{
				// It's an absolute path
				return url;
			}
			else
				return "http://" + url;
		}
		/// <summary>
		/// Treats a successful DNS lookup of one fixed host as network availability. Any exception
		/// means unavailable.
		/// </summary>
		public static bool Available()
		{
			bool available = false;
			try
			{
				IPHostEntry hostBook = Dns.Resolve("www.suitesite.example");
				if(hostBook.AddressList.Length > 0)
					available = true;
			}
			catch
			{}
				
			return available;
		}

	}
}
