namespace Renrero.Shared.CalendarBeans.WebServices
{
	/// <summary>
	/// Summary description for WebServiceResponse.
	/// </summary>
	public struct WebServiceResponse
	{
		/// <summary>
		/// Code 0 means success. The wrappers in this namespace use -1 for local failures and the
		/// network check.
		/// </summary>
		public WebServiceResponse(int _code, string _message)
		{
			code = _code;
			message = _message;
		}
		
		public int code;
		public string message;
	}
}
