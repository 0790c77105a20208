/*
 * Event data carrying a single ICCalendar, fixed at construction and exposed read-only through the
 * Calendar property.
 */
using System;
using Renrero.Shared.CalendarBeans.Calendars;

namespace Renrero.Shared.CalendarAgent.Calendars
{
    public class CalendarEventArgs : EventArgs
    {
        private ICCalendar calendar;
        public ICCalendar Calendar
        {
            get
            {
                return calendar;
            }
        }

        /// <summary>
        /// Null is accepted and stored unchanged.
        /// </summary>
        public CalendarEventArgs(ICCalendar _calendar)
        {
            calendar = _calendar;
        }
    }
}
