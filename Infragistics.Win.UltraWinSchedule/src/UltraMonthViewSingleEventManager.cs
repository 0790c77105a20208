using System;
using System.ComponentModel;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Class that controls the enable/disabled state of events and whether they are already in progress.
	/// Returned from the <see cref="UltraMonthViewSingleBase.Events"/> property.
	/// </summary>
	public class UltraMonthViewSingleEventManager : EventManagerBase
	{
		private UltraMonthViewSingleBase control;

        private static int[] beforeEventIndexes = null;
        private static int[] afterEventIndexes = null;

		/// <summary>
		/// 12 is passed to EventManagerBase, presumably as the number of events managed; every
		/// event id cast to int must stay below it.
		/// </summary>
		internal UltraMonthViewSingleEventManager(UltraMonthViewSingleBase control)
			: base(12)
		{
			this.control = control;
		}

		/// <summary>
		/// Returns the control whose events are being managed. (read only)
		/// </summary>
		[Browsable(false)]
		public UltraMonthViewSingleBase UltraMonthViewSingleBase { get { return this.control; } }

		/// <summary>
		/// Returns/sets whether an event is currently being processed.
		/// </summary>
		/// <remarks>
		/// <p class="body">This property checks a counter that is maintained when 
		/// determining whether an event is in progress. When an event is fired, the counter
		/// is incremented and when the event returns the counter is decremeted.</p>
		/// </remarks>
		/// <param name="eventid">The UltraMonthViewSingleBaseControl.Events.EventIds value for the event</param>
		/// <returns>True if events is being processed.</returns>
		public bool InProgress(UltraMonthViewSingleEventIds eventid)
		{ 
			// These wrappers cast the typed id to the int slot that the base class tracks.
			return this.InProgress((int)eventid); 
		}

		/// <summary>
		/// Returns/sets whether an event has been enabled for firing. Flags default to true.
		/// </summary>
		/// <param name="eventid">The UltraMonthViewSingleBaseControl.Events.EventIds value for the event</param>
		/// <returns>True if events is enabled</returns>
		public bool IsEnabled(UltraMonthViewSingleEventIds eventid)
		{
			return this.IsEnabled((int)eventid);
		}

        #region SetEnabled

        /// <summary>
        /// Set whether an event has been enabled for firing. Flags default to true.
        /// </summary>
        /// <param name="eventid"></param>
        /// <param name="enabled"></param>
        [Obsolete("This overload is no longer being used and will be removed in a future version of the control.")]
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public void SetEnabled(CalendarInfoEventIds eventid, bool enabled)
        {
            // The CalendarInfoEventIds value is cast straight to an int index, so it means
            // whatever this manager's slot with that number is.
            this.SetEnabled((int)eventid, enabled);
        }

		/// <summary>
		/// Set whether an event has been enabled for firing. Flags default to true.
		/// </summary>
		/// <param name="eventid"></param>
		/// <param name="enabled"></param>
		public void SetEnabled(UltraMonthViewSingleEventIds eventid, bool enabled)
		{
			this.SetEnabled((int)eventid, enabled);
		}
        #endregion

		/// <summary>
		/// Returns/sets whether a group of events is enabled.
		/// </summary>
		/// <remarks>
		/// <p class="body">If a event group is partially enabled, the IsEnabled property will 
		/// return true if only one event in the group is enabled. Setting the Enabled property 
		/// will change to the value specified for all events in the group.</p>
		/// </remarks>
		/// <param name="group">The UltraMonthViewSingleBaseControl.Events.EventGroups to get group for enabled/disabled state</param>
		/// <returns>True if any of the events in the group are enabled</returns>
		public bool IsEnabled(UltraMonthViewSingleEventGroups group) 
		{
			switch(group)
			{
				case UltraMonthViewSingleEventGroups.AllEvents:
				{
					// AllEvents is handled by the base class's own flag, not by the index arrays.
					return this.AllEventsEnabled;
				}
				case UltraMonthViewSingleEventGroups.BeforeEvents:
				{
					return this.IsEnabled(this.BeforeEventIndexes);
				}
				case UltraMonthViewSingleEventGroups.AfterEvents:
				{
					return this.IsEnabled(this.AfterEventIndexes);
				}
				default:
				{
					System.Diagnostics.Debug.Fail("Group if not expected");
					return false;
				}
			}
		}

		/// <summary>
		/// Returns/sets whether a group of events is enabled.
		/// </summary>
		/// <remarks>
		/// <p class="body">If a event group is partially enabled, the IsEnabled property will 
		/// return true if only one event in the group is enabled. Setting the Enabled property 
		/// will change to the value specified for all events in the group.</p>
		/// </remarks>
		/// <param name="group">The UltraMonthViewSingleBaseControl.Events.EventGroups to get group for enabled/disabled state</param>
		/// <param name="enabled">Specifies whether to enable all of the events or disable all of the events in the gvien group.</param>
		public void SetEnabled(UltraMonthViewSingleEventGroups group, bool enabled) 
		{
			switch(group)
			{
				case UltraMonthViewSingleEventGroups.AllEvents:
				{
					this.AllEventsEnabled = enabled;
					break;
				}
				case UltraMonthViewSingleEventGroups.BeforeEvents:
				{
					this.SetEnabled(this.BeforeEventIndexes, enabled);
					break;
				}
				case UltraMonthViewSingleEventGroups.AfterEvents:
				{
					this.SetEnabled(this.AfterEventIndexes, enabled);
					break;
				}
				default:
				{
					System.Diagnostics.Debug.Fail("Group if not expected");
					break;
				}
			}
		}

		/// <summary>
		/// Returns the indexes of the 'After' events.
		/// </summary>
		protected int[] AfterEventIndexes 
		{ 
			get 
			{
				if (null == UltraMonthViewSingleEventManager.afterEventIndexes)
				{
                    // Both groups hold only index 0, so enabling or disabling the Before or After
                    // group affects that one slot only. The arrays are static and are shared by
                    // every instance.
                    UltraMonthViewSingleEventManager.afterEventIndexes = new int[] { 0 };
				}
                return UltraMonthViewSingleEventManager.afterEventIndexes;
			}
		}

		/// <summary>
		/// Returns the indexes of the 'before' events
		/// </summary>
		protected int[] BeforeEventIndexes 
		{ 
			get 
			{
				if (null == UltraMonthViewSingleEventManager.beforeEventIndexes)
				{
                    UltraMonthViewSingleEventManager.beforeEventIndexes = new int[] { 0 };
				}
                return UltraMonthViewSingleEventManager.beforeEventIndexes;
			}
		}

		/// <summary>
		/// Allows control to increment events to indicate an event has been fired and is in process.
		/// </summary>
		/// <param name="eventid">The UltraMonthViewSingleBaseControl.Events.EventIds value for the event</param>
		internal void IncrementInProgress(UltraMonthViewSingleEventIds eventid)
		{ 
			// Every increment must be paired with a DecrementInProgress, or InProgress stays true
			// for that event.
			base.IncrementInProgress((int)eventid); 
		}


		/// <summary>
		/// Allows control to decrement events and indicate an event is no longer in progress.
		/// </summary>
		/// <param name="eventid">The UltraMonthViewSingleBaseControl.Events.EventIds value for the event</param>
		internal void DecrementInProgress(UltraMonthViewSingleEventIds eventid)
		{ 
			base.DecrementInProgress((int)eventid);
		}

		/// <summary>
		/// Returns boolean value that indicates if the specified event can be fired.
		/// </summary>
		/// <remarks>
		/// <p class="body">This convienence method checks whether the event is enabled 
		/// before firing it.</p>
		/// </remarks>
		/// <param name="eventid">The UltraMonthViewSingleBaseControl.Events.EventIds value for the event to check.</param>
		/// <returns>True if an event can be fired.</returns>
		public bool CanFireEvent(UltraMonthViewSingleEventIds eventid)
		{ 
			// Only the enabled flag is checked. An event that is already in progress can still be
			// fired again.
			return this.IsEnabled(eventid);
		}
	}
}
