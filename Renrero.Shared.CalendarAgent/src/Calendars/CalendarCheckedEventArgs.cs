/*
 * Event data carrying an ICCalendars collection, fixed at construction and read through the
 * Calendars property.
 */
using System;
using Renrero.Shared.CalendarBeans.Calendars;

namespace Renrero.Shared.CalendarAgent.Calendars
{
    public class CalendarCheckedEventArgs : EventArgs
    {
        private ICCalendars calendars;
        public ICCalendars Calendars
        {
            get
            {
                return calendars;
            }
        }

        /// <summary>
        /// Keeps the reference as passed; null is not rejected.
        /// </summary>
        public CalendarCheckedEventArgs(ICCalendars _calendars)
        {
            calendars = _calendars;
        }
    }
}
