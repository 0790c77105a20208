/*
 * Pairs an Infragistics schedule Appointment with the PropChangeInfo that describes a property
 * change on it. Both are set once in the constructor and exposed read-only, so handlers can
 * inspect what changed.
 */
using Infragistics.Shared;
using Infragistics.Win.UltraWinSchedule;

namespace Renrero.Shared.CalendarAgent.Calendars
{
    public class AppointmentChangedEventArgs
    {
        private Appointment appointment;
        public Appointment Appointment
        {
            get
            {
                return appointment;
            }
        }

        private PropChangeInfo propChangeInfo;
        public PropChangeInfo PropChangeInfo
        {
            get
            {
                return propChangeInfo;
            }
        }

        /// <summary>
        /// Stores both references as passed, with no null check; neither can be replaced after
        /// construction.
        /// </summary>
        public AppointmentChangedEventArgs(Appointment _appointment, PropChangeInfo _propChangeInfo)
        {
            appointment = _appointment;
            propChangeInfo = _propChangeInfo;
        }
    }
}
