// Stand-in for the IE browser control's type library (SHDocVw): the event interface BrowserComponent
// implements (only the two events the stand-in raises) and the print command ids it sends.
namespace SHDocVw
{
	public interface DWebBrowserEvents
	{
		void BeforeNavigate(string URL, int Flags, string TargetFrameName, ref object PostData, string Headers, ref bool Cancel);
		void NavigateComplete(string URL);
	}

	public enum OLECMDID { OLECMDID_PRINT = 6, OLECMDID_PRINTPREVIEW = 7 }

	public enum OLECMDEXECOPT { OLECMDEXECOPT_DODEFAULT = 0 }
}
