/*
 * Describes how a publishing run ended: a status from Stati plus an optional message, both fixed
 * at construction.
 */
namespace Renrero.Shared.CalendarAgent.Calendars.Wizards
{
	public class PublishingCompleteEventArgs
	{
	    public enum Stati
	    {
	        Complete,
	        Warning,
	        Error,
	        Cancelled
	    }

	    Stati           status;

	    public string   Message	=> message;
		public Stati    Status	=> status;

	    /// <summary>
	    /// Starts empty so constructors taking no message, such as the Stati-only one, still expose
	    /// a non-null Message.
	    /// </summary>
	    string          message	= "";

		public PublishingCompleteEventArgs()							{ status = Stati.Complete; }
		public PublishingCompleteEventArgs(string _message)				{ message = _message; status = Stati.Complete; }
		public PublishingCompleteEventArgs(string _message, Stati _status){ message = _message; status = _status; }
		public PublishingCompleteEventArgs(Stati _status)				{ status = _status; }
	}
}
