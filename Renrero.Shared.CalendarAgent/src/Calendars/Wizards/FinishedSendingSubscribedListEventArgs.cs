/*
 * Holds a success flag and a message in public fields that any holder can overwrite.
 */
namespace Renrero.Shared.CalendarAgent.Calendars.Wizards
{
	public class FinishedSendingSubscribedListEventArgs
	{
		public bool Succeeded;
		public string Message; // error

		public FinishedSendingSubscribedListEventArgs(bool succeeded, string message)
		{
			this.Succeeded = succeeded;
			this.Message = message;
		}
	}
}
