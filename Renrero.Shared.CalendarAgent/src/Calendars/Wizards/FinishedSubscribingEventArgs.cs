/*
 * Reports a subscription's outcome to handlers as a read-only calendar, optional group and success
 * flag, all set only by the constructors.
 */
using System;
using System.Collections;

using Renrero.Shared;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.Groups;

namespace Renrero.Shared.CalendarAgent.Calendars.Wizards
{
	public class FinishedSubscribingEventArgs : EventArgs
	{
		public ICCalendar Calendar		=> calendar;
	    public bool       Succeeded		=> succeeded;
	    
	    public ICGroup     Group		=> group;

	    ICGroup            group;
	    ICCalendar         calendar;

	    bool               succeeded;
	    
		public FinishedSubscribingEventArgs(ICCalendar _calendar, bool _succeeded) {
	        group		= null;
			calendar	= _calendar;
			succeeded	= _succeeded;
		}
		
		/// <summary>
		/// Success is inferred from a non-null calendar; a null calendar gives Succeeded false but
		/// still stores the group.
		/// </summary>
		public FinishedSubscribingEventArgs(ICCalendar _calendar, ICGroup _group) : this(_calendar, _calendar != null)		=> group = _group;
		public FinishedSubscribingEventArgs(ICCalendar _calendar)					: this(_calendar, _calendar != null)		{}

		/// <summary>
		/// The collection is not kept: Calendar and Group stay null while Succeeded is true.
		/// </summary>
		public FinishedSubscribingEventArgs(ICollection cals)						=> succeeded = true;	    
	}
}
