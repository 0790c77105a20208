/*
 * Asks an XML-RPC update service whether an update exists for a program and version, sending the
 * engine's unique identifier with the request. Update returns false without calling out when the
 * network is unavailable, and also returns false after logging any exception. Otherwise it returns
 * true when the response code is nonzero.
 */
using System;
using System.Net;
using CookComputing.XmlRpc;
using Renrero.Shared.Diagnostics;

namespace Renrero.Shared.CalendarBeans 
{
	public struct CheckResponse
	{
		public int code;
	}

	public class UpdateCheck : XmlRpcClientProtocol
	{
		public UpdateCheck()
		{
			Timeout = -1;
			Url = "http://updates.example/updatecheck.php";
			Proxy = WebProxy.GetDefaultProxy();
		}

		public bool Update()
		{
			return Update("eventSherpa", "2.0a");
		}
		public bool Update(string program, string version)
		{
			if(!BaseLayer.Utilities.Network.Available())
				return false;

			CheckResponse res;
			try
			{
				res = this.CheckForUpdate(program, version, CalendarEngine.Instance.UniqueIdentifier.ToString());
				return (res.code != 0);
			}
			catch(Exception e)
			{
				Renrero.Shared.Diagnostics.Log.WriteLine(LogLevel.Caught, "Error checking for update: {0}", e.Message);
				return false;
			}
		}

		[XmlRpcMethod]
		public CheckResponse CheckForUpdate(string program, string version, string guid)
		{
			return ((CheckResponse)(this.Invoke("CheckForUpdate", new object[] {program, version, guid})));
		}
	}
}
