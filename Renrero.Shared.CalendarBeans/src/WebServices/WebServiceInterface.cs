using System;
using CookComputing.XmlRpc;
using System.Net;
using System.Text;


namespace Renrero.Shared.CalendarBeans.WebServices
{
  /// <summary>
  /// Base for XML-RPC service clients; subclasses keep the userid and password for their calls.
  /// </summary>
  public class WebServiceInterface : XmlRpcClientProtocol
  {
    protected string userid;
    protected string password;

    protected WebServiceInterface(string _serverUrl, string _userid, string _password)
    {
      userid = _userid;
      password = _password;

      // Disable the timeout as it doesn't work in the provided C# XML-RPC library.
      // I'm positive that the library is at fault - it
      // doesn't do the Thread.Sleep(0) call provided in the
      // example, so there can't be any pause for the process
      // to read in the data.
      Timeout = -1;
      Url =_serverUrl;
      // Uses the system default proxy; WebProxy.GetDefaultProxy is obsolete in .NET Framework 4.5.
      Proxy = WebProxy.GetDefaultProxy();
    }

    /// <summary>
    /// Encodes the string as UTF-8 and then Base64.
    /// </summary>
    protected string Base64Encode(string str)
		{ 
			return System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(str));
		} 
  }
}
