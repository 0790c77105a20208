/*
 * Carries the kind of change, and an optional message, to handlers of ICCalendar's Update event.
 */
using System;

namespace Renrero.Shared.CalendarBeans.Calendars
{
	public class UpdateEventArgs
	{
		public enum Types
		{
			Downloading = 0,
			Uploading = 1,
			Finished = 2,
			NotFound = 3,
			Changed = 4
		};

		private Types type;
		private string message;

		public Types Type
		{
			get
			{
				return type;
			}
		}

		public string Message
		{
			get
			{
				return message;
			}
		}

		public UpdateEventArgs(Types _type)
		{
			type = _type;
			// Without a message, the text is empty rather than null.
			message = "";
		}

		public UpdateEventArgs(Types _type, string _message)
		{
			type = _type;
			message = _message;
		}
	}
}
