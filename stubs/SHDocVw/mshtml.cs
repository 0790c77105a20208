// Stand-in for the IE HTML document (mshtml): a loaded page reports the cookies its address holds.
namespace mshtml
{
	public class HTMLDocumentClass
	{
		private string cookie;

		public HTMLDocumentClass(string cookie)
		{
			this.cookie = cookie;
		}

		public string IHTMLDocument2_get_cookie()
		{
			return cookie;
		}
	}
}
