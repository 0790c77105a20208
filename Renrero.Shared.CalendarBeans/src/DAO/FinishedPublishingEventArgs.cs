/*
 * Carries the result of a publish or unpublish. Success is derived from the error text, not passed
 * in. Republish, Unpublish and NotLoggedIn can be set after construction by the code that builds
 * the result.
 */
using System;

using Renrero.Shared.CalendarBeans.Calendars;

namespace Renrero.Shared.CalendarBeans.DAO
{
	/// <summary>
	///  Created to indicate finished publishing event.
	/// </summary>
	public class FinishedPublishingEventArgs : EventArgs
	{
		private ICCalendar cal;
		private bool succeeded;
		private bool unpublishing;
		private string err;
    private bool republish;
    private bool notLoggedIn;

		public ICCalendar ICCalendar
		{
			get { return cal;}
		}

		public bool Succeeded
		{
			get 
			{ 
				return succeeded;
			}
		}

    public bool Republish
    {
      get { return republish; }
      set { republish = value; }
    }
		
		public bool Unpublish
		{
			get { return unpublishing; }
			set { unpublishing = value; }
		}

    public bool NotLoggedIn
    {
      get { return notLoggedIn;}
      set { notLoggedIn = value; }
    }
	
		public string Error
		{
			get { return err; }
		}

		public FinishedPublishingEventArgs(ICCalendar calendar) 
      : this(calendar, "", false, false)
		{}

		public FinishedPublishingEventArgs(ICCalendar calendar, string error, bool repub, bool unpublish) 
		{
			cal = calendar;
			err = error;
			// Success means an empty error string. The error must not be null, since Length is
			// read. The one-argument constructor passes "" and so always reports success.
			succeeded = (err.Length == 0);
      republish = repub;
			unpublishing = unpublish;
      notLoggedIn = false;
		}
	}
}
