using System;
using System.Net;
using Renrero.Shared.Diagnostics;

namespace Renrero.Shared.BaseLayer.Utilities
{
	public class Network
	{
		private Network() {}

		/// <summary>
		/// Local paths pass through unchanged: "file:" URLs, anything whose second character is
		/// ':', such as a drive path like "C:\x", and a path from the root, like "/home/x".
		/// </summary>
		public static string Urlize( string url )
		{
			if( url.StartsWith( "file:" ) || 
			    ( url.Length > 2 && url[1] == ':' ) || url.StartsWith( "/" ) )
				return url;

			if( url.StartsWith( "webcal://" ) )
				url = "http" + url.Substring( 6 );

			if( url.StartsWith( "http://" ) ||
				url.StartsWith( "https://" ) ||
				url.StartsWith( "ftp://" ) )
				return url;
          
			if (!url.StartsWith("http://")) url = "http://" + url;
        
			return url;
		}

		public static string CalNameFromURI( string uri )
		{
            System.Uri u = new System.Uri(uri);
            string[] segments = u.Segments;
			string name;
			if( segments.Length > 0 )
			{
				name = segments[segments.Length-1];
				int dot = name.IndexOf( '.' );
				if( dot > 0 )
					name = name.Substring( 0, dot );
			}
			else
			{
				name = "New Calendar";
			}

			return name;
		}
		
		/// <summary>
		/// Reachability is judged only by whether DNS resolves the host. Any resolution error
		/// counts as unavailable.
		/// </summary>
		public static bool Available()
		{
			bool retValue = false;

			try
			{
				IPHostEntry h = Dns.Resolve("www.calendarhost.example");
				if(h.AddressList.Length > 0)
				{
					retValue = true;
				}
			}
			catch
			{}

			return retValue;
		}
	}
}
