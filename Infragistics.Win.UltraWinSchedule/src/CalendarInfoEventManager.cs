using System.ComponentModel;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Wraps EventManagerBase so that events are addressed by CalendarInfoEventIds and by event
	/// groups instead of raw integers.
	/// </summary>
	public class CalendarInfoEventManager : EventManagerBase
	{
		// Cacheing these for better performance.
		//
		private static int[] beforeEventIndexes = null;
		/// <summary>
		/// These arrays are shared by all instances and built on first use. They are not locked, so
		/// two threads may both build them, and the arrays they build hold the same values.
		/// </summary>
		private static int[] afterEventIndexes = null; 

		#region Private Member Variables
		private UltraCalendarInfo	calendarInfo;
		#endregion Private Member Variables

		#region Constructors
		/// <summary>
		/// The base class is sized to NumberOfEvents, so every event id must be below that value.
		/// </summary>
		internal CalendarInfoEventManager(UltraCalendarInfo calendarInfo) : base((int)CalendarInfoEventIds.NumberOfEvents)
		{
			this.calendarInfo = calendarInfo;
		}
		#endregion Constructors

		#region Properties

		#region CalendarInfo
		/// <summary>
		/// Returns the UltraCalendarInfo object that this object provides event management for
		/// </summary>
		[Browsable(false)]
		public UltraCalendarInfo CalendarInfo
		{
			get
			{
				return this.calendarInfo;
			}
		}
		#endregion CalendarInfo

		#endregion Properties

		#region Methods

		#region InProgress
		/// <summary>
		/// Returns true if the event with the op code is being sent to listeners.
		/// </summary>
		/// <param name="eventid">Event to ask about.</param>
		/// <returns>Returns true if the event with the op code is being sent to listeners.</returns>
		public bool InProgress( CalendarInfoEventIds eventid )
		{
			return base.InProgress( (int)eventid );
		}
		#endregion //InProgress

		#region IsEnabled

		/// <summary>
		/// Returns true if the event with the eventid is enabled. For group events use the overload of this method that takes the group argument.
		/// </summary>
		/// <param name="eventid">EventId</param>
		/// <returns>Returns true if the the specified event is enabled.</returns>
		public bool IsEnabled( CalendarInfoEventIds eventid )
		{
			return base.IsEnabled( (int)eventid );
		}

		/// <summary>
		/// Enables/disables the specified event.
		/// </summary>
		/// <param name="eventid">EventId</param>
		/// <param name="enabled">enabled</param>
		public void SetEnabled( CalendarInfoEventIds eventid, bool enabled )
		{
			base.SetEnabled( (int)eventid, enabled );
		}

		/// <summary>
		/// Returns true if the specified events are enabled.
		/// </summary>
		/// <param name="group">group Event group</param>
		/// <returns>Returns true if all the events in the group are enabled.</returns>
		public bool IsEnabled( CalendarInfoEventGroups group )
		{
			// AllEvents checks the global switch. The Before and After groups return true only if
			// every id in the group is enabled.
			switch ( group )
			{
				case CalendarInfoEventGroups.AllEvents:
					return base.AllEventsEnabled;

				case CalendarInfoEventGroups.BeforeEvents:
					return base.IsEnabled( this.BeforeEventIndexes );

				case CalendarInfoEventGroups.AfterEvents:
					return base.IsEnabled( this.AfterEventIndexes );

				default:
					// Unknown groups are reported as disabled.
					return false;
			}
		}

		/// <summary>
		/// Enables/disables specified event groups.
		/// </summary>
		/// <param name="group">group Event group</param>
		/// <param name="enabled">enabled</param>
		public void SetEnabled( CalendarInfoEventGroups group, bool enabled )
		{
			switch ( group )
			{
				case CalendarInfoEventGroups.AllEvents:
					// This sets the global switch, independently of the enabled state of each
					// individual event.
					base.AllEventsEnabled = enabled;
					break;

				case CalendarInfoEventGroups.BeforeEvents:
					base.SetEnabled( this.BeforeEventIndexes, enabled );
					break;
                        
				case CalendarInfoEventGroups.AfterEvents:
					base.SetEnabled( this.AfterEventIndexes, enabled );
					break;

				default:
					// Unknown groups are ignored without raising an error.
					break;
			}
		}

		#endregion

		#region AfterEventIndexes

		/// <summary>
		/// All After events.  Add new events to the end and don't insert newones in the middle.
		/// </summary>
		protected int[] AfterEventIndexes
		{
			get
			{
                // This holds the After ids only. CalendarInfoChanged belongs to neither group, so
                // group toggles never affect it.
                if (CalendarInfoEventManager.afterEventIndexes == null)
                    CalendarInfoEventManager.afterEventIndexes = new int[] { (int)CalendarInfoEventIds.AfterAppointmentActivated,
                                                                               (int)CalendarInfoEventIds.AfterAppointmentDataChanged,
                                                                               (int)CalendarInfoEventIds.AfterAppointmentDeactivated,
                                                                               (int)CalendarInfoEventIds.AfterAppointmentSelected,
                                                                               (int)CalendarInfoEventIds.AfterAppointmentSelectionChanged,
                                                                               (int)CalendarInfoEventIds.AfterAppointmentUnselected,
                                                                               (int)CalendarInfoEventIds.AfterAppointmentsChanged,
                                                                               (int)CalendarInfoEventIds.AfterHolidayActivated,
                                                                               (int)CalendarInfoEventIds.AfterHolidayDataChanged,
                                                                               (int)CalendarInfoEventIds.AfterHolidayDeactivated,
                                                                               (int)CalendarInfoEventIds.AfterHolidaySelectionChanged,
                                                                               (int)CalendarInfoEventIds.AfterNoteActivated,
                                                                               (int)CalendarInfoEventIds.AfterNoteDataChanged,
                                                                               (int)CalendarInfoEventIds.AfterNoteDeactivated
                    };

				return CalendarInfoEventManager.afterEventIndexes;
			}
		}

		#endregion // AfterEventIndexes

		#region BeforeEventIndexes
		/// <summary>
		/// All Before events.  Add new events to the end and don't insert newones in the middle.
		/// </summary>
		protected int[] BeforeEventIndexes
		{
			get
			{
                // BeforeDisplayAppointmentDialog and BeforeValidateAppointment are included here,
                // so disabling the Before group suppresses them as well.
                if (CalendarInfoEventManager.beforeEventIndexes == null)
                    CalendarInfoEventManager.beforeEventIndexes = new int[] { (int)CalendarInfoEventIds.BeforeAppointmentActivated,
                                                                                (int)CalendarInfoEventIds.BeforeAppointmentDataChanged,
                                                                                (int)CalendarInfoEventIds.BeforeAppointmentDeactivated,
                                                                                (int)CalendarInfoEventIds.BeforeAppointmentSelected,
                                                                                (int)CalendarInfoEventIds.BeforeAppointmentSelectionChanged,
                                                                                (int)CalendarInfoEventIds.BeforeAppointmentUnselected,
                                                                                (int)CalendarInfoEventIds.BeforeDisplayAppointmentDialog,
                                                                                (int)CalendarInfoEventIds.BeforeHolidayActivated,
                                                                                (int)CalendarInfoEventIds.BeforeHolidayDataChanged,
                                                                                (int)CalendarInfoEventIds.BeforeHolidayDeactivated,
                                                                                (int)CalendarInfoEventIds.BeforeHolidaySelectionChanged,
                                                                                (int)CalendarInfoEventIds.BeforeNoteActivated,
                                                                                (int)CalendarInfoEventIds.BeforeNoteDataChanged,
                                                                                (int)CalendarInfoEventIds.BeforeNoteDeactivated,
                                                                                (int)CalendarInfoEventIds.BeforeValidateAppointment
                    };

				return CalendarInfoEventManager.beforeEventIndexes;
			}
		}
		#endregion // BeforeEventIndexes


		#region IncrementInProgress

		// Use this instead of IncrementInProgress directly so you can filter it.  Or we might also write this project
		// with our eventing model if we're not the same as Microsoft's model.
		// 
		internal void IncrementInProgress(CalendarInfoEventIds eventid)
		{
			// Increments and decrements must be paired per event id, because InProgress reports
			// true while the count is above zero.
			base.IncrementInProgress((int)eventid);
		}
		#endregion //IncrementInProgress

		#region DecrementInProgress

		// Use this instead of DecrementInProgress directly so you can filter it.  Or we might also write this project
		// with our eventing model if we're not the same as Microsoft's model.
		// 
		internal void DecrementInProgress(CalendarInfoEventIds eventid)
		{
			base.DecrementInProgress((int)eventid);
		}
		#endregion //DecrementInProgress

		#region CanFireEvent
		/// <summary>
		/// Returns true if the event can be fired.  Use this to check if the event is enalbed otherwise you
		/// won't know about it and it will be written so as not to fire if it's disabled.
		/// </summary>
		/// <param name="eventid">The event to check.</param>
		/// <returns>True if the event can be fired.</returns>
		public bool CanFireEvent(CalendarInfoEventIds eventid)
		{
			// The change events are placed in the enumeration for convenience.  We don't want to call this method for
			// them however because we do call them even when the event handler is missing so the event manager here 
			// shouldn't keep us from firing that event.
			if(eventid == CalendarInfoEventIds.CalendarInfoChanged)
				return true;

			// Every other event is gated by its enabled state alone.
			return IsEnabled(eventid);
		}
		#endregion //CanFireEvent

		#endregion Methods
	}
}
