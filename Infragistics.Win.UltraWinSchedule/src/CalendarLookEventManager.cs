namespace Infragistics.Win.UltraWinSchedule
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Infragistics.Shared;
	using Infragistics.Win;

	/// <summary>
	/// Used by a UltraCalendarLook to manage the set of events.  The instance of this class
	/// is available through the UltraCalendarLook's EventManager property.
	/// </summary>
	public class CalendarLookEventManager : Infragistics.Shared.EventManagerBase
	{
		#region Private Vars

		private UltraCalendarLook calendarLook;
		/// <summary>
		/// Static, so one group array is shared by every event manager instance and built on first
		/// use.
		/// </summary>
		private static int [] beforeEventIndexes = null;
		private static int [] afterEventIndexes = null;

		#endregion // Private Vars

		#region Constructor

		/// <summary>
		/// The base slot count comes from the number of values in CalendarLookEventIds, so adding
		/// an event id grows the manager automatically.
		/// </summary>
		internal CalendarLookEventManager( UltraCalendarLook owningCalendarLook ) 
			: base( System.Enum.GetValues( typeof( CalendarLookEventIds ) ).Length )
		{
			this.calendarLook = owningCalendarLook;
		}
		#endregion // Constructor

		#region Public Methods and Properties

		#region CalendarLook

		/// <summary>
		/// Returns the CalendarLook that this EventManager instance was created for
		/// </summary>
		[Browsable(false)]
		public UltraCalendarLook CalendarLook
		{
			get
			{
				return this.calendarLook;
			}
		}

		#endregion // CalendarLook

		#region InProgress

		/// <summary>
		/// Used to determine whether processing is currently taking place within an event.  
		/// </summary>
		/// <param name="eventid">The <see cref="CalendarLookEventIds"/> to check.</param>
		/// <returns>True if the specified event is still being processed by the control.</returns>
		public bool InProgress( CalendarLookEventIds eventid )
		{
			// Event ids are passed to the base as their integer values, so the enum values must
			// stay within the slot count given to the base.
			return base.InProgress( (int)eventid );
		}

		#endregion // InProgress

		#region IsEnabled

		/// <summary>
		/// Determines whether the specified event is currently enabled.
		/// </summary>
		/// <param name="eventid">The <see cref="CalendarLookEventIds"/> to check.</param>
		/// <returns>True if the specified event is currently enabled. False if not.</returns>
		public bool IsEnabled( CalendarLookEventIds eventid )
		{
			return base.IsEnabled( (int)eventid );
		}

		#endregion // IsEnabled

		#region SetEnabled

		/// <summary>
		/// Enables/Disables the specified event.
		/// </summary>
		/// <param name="eventid">The <see cref="CalendarLookEventIds"/> to enable/disable</param>
		/// <param name="enabled">Specifies whether the specified event should be enabled/disabled</param>
		public void SetEnabled( CalendarLookEventIds eventid, bool enabled )
		{
			base.SetEnabled( (int)eventid, enabled );
		}

		/// <summary>
		/// Returns true if the specified group is enabled
		/// </summary>
		/// <param name="group">Specifies the <see cref="CalendarLookEventGroups"/></param>
		public bool IsEnabled( CalendarLookEventGroups group )
		{
			switch ( group )
			{
				// Any other group value falls through to return false.
				case CalendarLookEventGroups.AllEvents:
					return this.AllEventsEnabled;
				case CalendarLookEventGroups.BeforeEvents:
					return this.IsEnabled( this.BeforeEventIndexes );
				case CalendarLookEventGroups.AfterEvents:
					return this.IsEnabled( this.AfterEventIndexes );
			}
			return false;
		}

		/// <summary>
		/// Sets the specified group enabled/disabled
		/// </summary>
		/// <param name="group">Specifies the <see cref="CalendarLookEventGroups"/></param>
		/// <param name="enabled">Specifies whether to enable/disable the specified group</param>
		public void SetEnabled( CalendarLookEventGroups group, bool enabled )
		{
			switch ( group )
			{
				case CalendarLookEventGroups.AllEvents:
					this.AllEventsEnabled = enabled;
					break;
				case CalendarLookEventGroups.BeforeEvents:
					this.SetEnabled( this.BeforeEventIndexes, enabled );
					break;
				case CalendarLookEventGroups.AfterEvents:
					this.SetEnabled( this.AfterEventIndexes, enabled );
					break;
			}
		}

		/// <summary>
		/// Returns an array of the "after" event grouping
		/// </summary>
		protected int[] AfterEventIndexes
		{
			get 
			{
				if ( afterEventIndexes == null )
				{
					// A one-element int array holds a zero, so the group refers to the event whose
					// integer value is zero.
					int[] tmp = new int[1];
					afterEventIndexes = tmp;
				}
				return afterEventIndexes;
			}
		}

		/// <summary>
		/// Returns an array of the "before" event grouping
		/// </summary>
		protected int[] BeforeEventIndexes
		{
			get 
			{
				if ( beforeEventIndexes == null )
				{
					int[] tmp = new int[1];
					beforeEventIndexes = tmp;
				}
				return beforeEventIndexes;
			}
		}
		#endregion // IsEnabled

		#endregion // Public Methods and Properties

		#region Internal Methods

		internal void IncrementInProgress( CalendarLookEventIds eventid )
		{
			base.IncrementInProgress( (int)eventid );
		}

		internal void DecrementInProgress( CalendarLookEventIds eventid )
		{
			base.DecrementInProgress( (int) eventid );
		}		
		#endregion // Internal Methods

		#region ICanFireEvent Implementation

		/// <summary>
		/// Used to Determine if this object can fire the specified event.
		/// </summary>
		/// <param name="eventid">The <see cref="CalendarLookEventIds"/> to check.</param>
		/// <returns>True if the specified event can be fired.</returns>
		public bool CanFireEvent( CalendarLookEventIds eventid )
		{
			// ResolveAppearance can always fire, even when that event is disabled.
			if ( eventid == CalendarLookEventIds.ResolveAppearance )
				return true;

			return this.IsEnabled( eventid );
		}

		#endregion // ICanFireEvent Implementation

	}


	/// <summary>
	/// Specifies the information about changes in the CalendarLook object.
	/// </summary>
	public class CalendarLookChangedEventArgs : EventArgs
	{
		private PropChangeInfo propChangeInfo;
		internal CalendarLookChangedEventArgs( PropChangeInfo propChangeInfo )
		{
			this.propChangeInfo = propChangeInfo;
		}

		/// <summary>
		/// Information about the source of the change.
		/// </summary>
		public PropChangeInfo PropChangeInfo { get { return this.propChangeInfo; } }
	}
}
