/*
 * Carries an appointment and a calendar to code handling a move or copy, with one flag deciding
 * which of the two it is.
 */
using Infragistics.Win.UltraWinSchedule;
using Renrero.Shared.CalendarBeans.Calendars;

namespace SynoNor.Properties
{
	public class AppointmentMoveCopyEventArgs
	{
        private Appointment         appointment;
        private ICCalendar          calendar;
        private bool                copyFlag;

        public Appointment          Appointment     { get { return appointment; } }
        public ICCalendar           Calendar        { get { return calendar; } }

        public bool                 IsCopyOperation { get { return copyFlag; } }
        /// <summary>
        /// Derived from the same flag as IsCopyOperation, so exactly one of the two is true.
        /// </summary>
        public bool                 IsMoveOperation { get { return !copyFlag; } }

        /// <summary>
        /// Arguments are stored unchecked, and nothing later reassigns the fields.
        /// </summary>
        public AppointmentMoveCopyEventArgs(Appointment _appointment, ICCalendar _calendar, bool _copyFlag)
        {
            appointment     = _appointment;
            calendar        = _calendar;
            copyFlag        = _copyFlag;
        }
	}
}
