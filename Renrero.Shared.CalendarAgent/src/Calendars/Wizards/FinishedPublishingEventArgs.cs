/*
 * Reports the outcome of publishing or unpublishing a calendar. Success is derived from the error
 * text at construction, while the republish, unpublish and not-logged-in flags can still be
 * changed by whoever handles the event.
 */
using System;
using System.Windows.Forms;
using Renrero.Shared.CalendarBeans.Calendars;

namespace Renrero.Shared.CalendarAgent.Calendars.Wizards
{
	/// <summary>
	/// Summary description for FinishedPublishingEventArgs.
	/// </summary>
	public class FinishedPublishingEventArgs : EventArgs
	{
		private ICCalendar cal;
		private bool succeeded;
		private bool unpublishing;
		private string err;
		private bool republish;
		private bool notLoggedIn;
		
		// Properties
		public ICCalendar ICCalendar
		{
			get {return this.cal;}
		}
		public bool Succeeded
		{
			get {return this.succeeded;}
		}
		public bool Republish
		{
			get {return this.republish;}
			set {this.republish = value;}
		}
		public bool Unpublish
		{
			get {return this.unpublishing;}
			set {this.unpublishing = value;}
		}
		public bool NotLoggedIn
		{
			get {return this.notLoggedIn;}
			set {this.notLoggedIn = value;}
		}
		public string Error
		{
			get {return this.err;}
		}
		
		// Constructor
		public FinishedPublishingEventArgs(ICCalendar calendar)
			: this(calendar, "", false, false)
		{}

		public FinishedPublishingEventArgs(ICCalendar calendar, string error, bool repub, bool unpublish)
		{
			this.cal = calendar;
			err = error;
			// An empty error means success, e.g. "" gives true and "timeout" gives false; the
			// one-argument constructor passes "", so it always reports success.
			this.succeeded = err.Length==0;
			this.republish = repub;
			this.unpublishing = unpublish;
			// NotLoggedIn always starts false; only its setter can raise it afterwards.
			this.notLoggedIn = false;
		}
	}
}
