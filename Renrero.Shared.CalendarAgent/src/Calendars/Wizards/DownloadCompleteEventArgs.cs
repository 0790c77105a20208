/*
 * Reports a finished calendar download: the one-argument constructor marks it Complete, while the
 * two-argument one marks it Error and keeps the given message.
 */
using System;

namespace Renrero.Shared.CalendarAgent.Calendars.Wizards
{
	public class DownloadCompleteEventArgs : EventArgs
	{
		public enum Stati {Complete, Error};

		private Renrero.Shared.CalendarBeans.Calendars.ICCalendar calendar;
		public Renrero.Shared.CalendarBeans.Calendars.ICCalendar Calendar
		{
			get {return this.calendar;}
		}

		private string message;
		public string Message
		{
			get {return this.message;}
		}

		private Stati status;
		public Stati Status
		{
			get {return this.status;}
		}

		/// <summary>
		/// Message stays null on the Complete path, so callers should check Status before reading
		/// it.
		/// </summary>
		public DownloadCompleteEventArgs(Renrero.Shared.CalendarBeans.Calendars.ICCalendar _calendar)
		{
			this.calendar = _calendar;
			this.status = Stati.Complete;
		}

		public DownloadCompleteEventArgs(Renrero.Shared.CalendarBeans.Calendars.ICCalendar _calendar, string _message)
		{
			this.calendar = _calendar;
			this.message = _message;
			this.status = Stati.Error;
		}
	}	
}
