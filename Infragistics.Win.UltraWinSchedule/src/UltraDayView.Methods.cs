using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinScrollBar;
using Infragistics.Win.UltraWinSchedule.DayView;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
    ///  Represents a UltraDayView User interface element.
	/// </summary>
	public partial class UltraDayView : UltraScheduleControlBase, IUltraLicensedComponent, ISelectionManager, IInPlaceTextBoxOwner, ISupportInitialize, ISilentTextBoxOwner
    {
        #region Public Properties

		/// <summary>
		/// Gets/sets the TimeSlotDescriptorAppearance property for the UltraDayView.
		/// </summary>
		[ LocalizedCategory("LC_Appearance")]
		[ LocalizedDescription("LD_UltraDayView_P_TimeSlotDescriptorAppearance") ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Visible ) ]
		public AppearanceBase TimeSlotDescriptorAppearance
		{
			get
			{
				if ( timeSlotDescriptorAppearanceHolder == null )
				{
					timeSlotDescriptorAppearanceHolder = new AppearanceHolder();
					
					timeSlotDescriptorAppearanceHolder.SubObjectPropChanged += 
						new PropChangeEventHandler( this.SubObjectPropChangeHandler );
				}

				// The holder's collection is set again on every read, so the returned appearance
				// always resolves against the control's current Appearances collection.
				timeSlotDescriptorAppearanceHolder.Collection = this.Appearances;	

				return timeSlotDescriptorAppearanceHolder.Appearance;
			}
			set
			{
				// Assigning the appearance the holder already has is a no-op. When there is no
				// holder yet, or the holder has no appearance, the assignment always runs and
				// raises a change notification.
				if ( timeSlotDescriptorAppearanceHolder == null || 
					!timeSlotDescriptorAppearanceHolder.HasAppearance ||
					value != timeSlotDescriptorAppearanceHolder.Appearance )
				{
					if ( timeSlotDescriptorAppearanceHolder == null )
					{
						timeSlotDescriptorAppearanceHolder = new AppearanceHolder();
						
						timeSlotDescriptorAppearanceHolder.SubObjectPropChanged += 
							new PropChangeEventHandler( this.SubObjectPropChangeHandler );
					}

					timeSlotDescriptorAppearanceHolder.Collection = this.Appearances;
					timeSlotDescriptorAppearanceHolder.Appearance = value;
					this.Invalidate();
					this.NotifyPropChange( PropertyIds.TimeSlotDescriptorAppearance );
				}
			}
		}

		/// <summary>
		/// Determines if the data node has a settings object.
		/// </summary>
		[ Browsable(false) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public bool HasTimeSlotDescriptorAppearance
		{
			get
			{
				return ( timeSlotDescriptorAppearanceHolder != null && 
					timeSlotDescriptorAppearanceHolder.HasAppearance );
			}
		}

		/// <summary>
		/// Serialization
		/// </summary>
		/// <returns>true if the appearance should be serialized</returns>
		protected bool ShouldSerializeTimeSlotDescriptorAppearance() 
		{
			return this.HasTimeSlotDescriptorAppearance 
				&& this.timeSlotDescriptorAppearanceHolder.ShouldSerialize();
		}

		/// <summary>
		/// Resets the Settings back to default
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		public void ResetTimeSlotDescriptorAppearance()
		{
			if ( this.HasTimeSlotDescriptorAppearance )
			{
				this.timeSlotDescriptorAppearanceHolder.Reset();
			}
		}

        /// <summary>
        /// Gets/sets the TimeSlotInterval for the UltraDayView
        /// </summary>
        [ LocalizedDescription("LD_UltraDayView_P_TimeSlotInterval") ]
        [ LocalizedCategory("LC_Appearance") ]
		public TimeSlotInterval TimeSlotInterval
		{
			get 
			{
                return this.timeSlotInterval; 
			}
			set 
			{
                if ( value != this.timeSlotInterval )
                {
				    // Validation runs before any state changes, so an undefined value leaves the
				    // control untouched.
				    if ( !Enum.IsDefined( typeof( TimeSlotInterval ), value ) )
					    throw new ArgumentException( );

					this.timeSlotInterval = value;

					// A collection built for a different interval is unhooked and dropped, so the
					// next TimeSlots read rebuilds it with the new interval. Unhooking stops the
					// discarded collection from still reaching SubObjectPropChangeHandler.
					if ( this.timeSlots != null &&
						 this.timeSlots.TimeSlotInterval != value )
					{
						this.timeSlots.SubObjectPropChanged -= 
							new PropChangeEventHandler( this.SubObjectPropChangeHandler );
						this.timeSlots = null;
					}

					// Layout values are only flagged dirty here; they are recomputed when next
					// needed.
					this.ResetScrollbarMetrics( );

					this.TimeSlotDescriptorAreaMetrics.WidthDirty = true;
					this.TimeSlotDescriptorAreaMetrics.HeightDirty = true;

					this.dayHeaderHeightDirty = true;
                    this.timeSlotHeightDirty = true;

					this.ControlUIElement.DirtyChildElements( );

					this.NotifyPropChange( PropertyIds.TimeSlotInterval );
                }
			}
		}
		
		/// <summary>
		/// Returns true if the TimeSlotInterval should be serialized.
		/// </summary>
		protected bool ShouldSerializeTimeSlotInterval()
		{
			// FifteenMinutes is the default and must match the value ResetTimeSlotInterval
			// assigns.
			return this.timeSlotInterval != TimeSlotInterval.FifteenMinutes;
		}

		/// <summary>
		/// Resets the Settings back to default
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		public void ResetTimeSlotInterval()
		{
			// Goes through the setter so the same invalidation and notification run as for any
			// other change.
			this.TimeSlotInterval = TimeSlotInterval.FifteenMinutes;
		}


		/// <summary>
		/// Gets the TimeSlots collection for the UltraDayView.
		/// </summary>
		[ Browsable(false) ]
		[ LocalizedCategory("LC_Appearance") ]
		[ LocalizedDescription("LD_UltraDayView_P_TimeSlots") ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public TimeSlotsCollection TimeSlots
		{
			get 
			{
				if ( timeSlots == null )
				{
					timeSlots = new TimeSlotsCollection( this, this.timeSlotInterval );
						
					timeSlots.SubObjectPropChanged += 
						new PropChangeEventHandler( this.SubObjectPropChangeHandler );
				}

				return timeSlots;
			}
		}
        
        /// <summary>
        /// Gets a reference to the main UI element 
        /// </summary>
		[ Browsable(false) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public UltraDayViewUIElement UIElement{ get { return this.mainElement; } }
        

		/// <summary>
		/// Gets the VisibleDays collection for the UltraDayView.
		/// </summary>
		[ Browsable(false) ]
        [ LocalizedCategory("LC_Misc") ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public VisibleDaysCollection VisibleDays
		{
			get
			{
				if ( visibleDays == null )
				{
					visibleDays = new VisibleDaysCollection( this );
						
					visibleDays.SubObjectPropChanged += 
						new PropChangeEventHandler( this.SubObjectPropChangeHandler );

					// On first access, the collection starts out holding the calendar's active
					// day.
					visibleDays.Add( CalendarInfo.ActiveDay );
				}

				return visibleDays;
			}
		}

		/// <summary>
		/// Gets/sets the WorkingHourTimeSlotAppearance for the UltraDayView.
		/// </summary>
		[ LocalizedCategory("LC_Appearance")]
		[ LocalizedDescription("LD_UltraDayView_P_WorkingHourTimeSlotAppearance") ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Visible ) ]
		public AppearanceBase WorkingHourTimeSlotAppearance
		{
			get
			{
				if ( workingHourTimeSlotAppearanceHolder == null )
				{
					workingHourTimeSlotAppearanceHolder = new AppearanceHolder();
					
					workingHourTimeSlotAppearanceHolder.SubObjectPropChanged += 
						new PropChangeEventHandler( this.SubObjectPropChangeHandler );
				}

				workingHourTimeSlotAppearanceHolder.Collection = this.Appearances;	

				return workingHourTimeSlotAppearanceHolder.Appearance;
			}
			set
			{
				if ( workingHourTimeSlotAppearanceHolder == null || 
					!workingHourTimeSlotAppearanceHolder.HasAppearance ||
					value != workingHourTimeSlotAppearanceHolder.Appearance )
				{
					if ( workingHourTimeSlotAppearanceHolder == null )
					{
						workingHourTimeSlotAppearanceHolder = new AppearanceHolder();
						
						workingHourTimeSlotAppearanceHolder.SubObjectPropChanged += 
							new PropChangeEventHandler( this.SubObjectPropChangeHandler );
					}

					workingHourTimeSlotAppearanceHolder.Collection = this.Appearances;
					workingHourTimeSlotAppearanceHolder.Appearance = value;
					this.Invalidate();
					this.NotifyPropChange( PropertyIds.WorkingHourTimeSlotAppearance );
				}
			}
		}

		/// <summary>
		/// Determines if the data node has a settings object.
		/// </summary>
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		[ Browsable(false) ]
		public bool HasWorkingHourTimeSlotAppearance
		{
			get
			{
				return ( workingHourTimeSlotAppearanceHolder != null && 
						workingHourTimeSlotAppearanceHolder.HasAppearance );
			}
		}

		/// <summary>
		/// Serialization
		/// </summary>
		/// <returns>true if the appearance should be serialized</returns>
		protected bool ShouldSerializeWorkingHourTimeSlotAppearance() 
		{
			return this.HasWorkingHourTimeSlotAppearance 
				    && this.workingHourTimeSlotAppearanceHolder.ShouldSerialize();
		}

		/// <summary>
		/// Resets the Settings back to default
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		public void ResetWorkingHourTimeSlotAppearance()
		{
			if ( this.HasWorkingHourTimeSlotAppearance )
			{
				this.workingHourTimeSlotAppearanceHolder.Reset();
			}
		}

        #endregion Public Properties

        #region Public Methods

		/// <summary>
		/// Performs an <see cref="UltraDayViewAction"/> action.
		/// </summary>
		/// <param name="actionCode">The action to perform</param>
		/// <returns>True if the action was performed successfully, false otherwise.</returns>
		public virtual bool PerformAction( UltraDayViewAction actionCode )
		{
			return this.PerformKeyAction( actionCode, false, false );
		}

		/// <summary>
		/// Performs an <see cref="UltraDayViewAction"/> action.
		/// </summary>
		/// <param name="actionCode">The action to perform</param>
		/// <param name="shift">True if shift key is pressed in conjunction.</param>
		/// <param name="control">True if control key is pressed in conjunction.</param>
		/// <returns>True if the action was performed, false otherwise.</returns>
		public virtual bool PerformKeyAction(
			UltraDayViewAction actionCode, 
			bool shift, bool control
			)
		{
			// Actions the key action mappings do not allow in the current state return false
			// without doing anything.
			if ( !this.KeyActionMappings.IsActionAllowed( actionCode, (long)this.CurrentState ) )
				return false;

			switch( actionCode )
			{
				case UltraDayViewAction.NextTimeSlot:
				{
					return this.PerformActionNextTimeSlot( shift, control );
				}
				case UltraDayViewAction.PreviousTimeSlot:
				{
					return this.PerformActionPreviousTimeSlot( shift, control );
				}
				case UltraDayViewAction.SameTimeSlotNextDay:
				{
					return this.PerformActionSameTimeSlotNextDay( shift, control );
				}
				case UltraDayViewAction.SameTimeSlotPreviousDay:
				{
					return this.PerformActionSameTimeSlotPreviousDay( shift, control );
				}
				case UltraDayViewAction.FirstWorkingHourTimeSlot:
				{
					return this.PerformActionWorkingHourTimeSlot( true, shift, control );
				}
				case UltraDayViewAction.LastWorkingHourTimeSlot:
				{
					return this.PerformActionWorkingHourTimeSlot( false, shift, control );
				}
				case UltraDayViewAction.PageUp:
				{
					return this.PerformActionPageUp( shift, control );
				}
				case UltraDayViewAction.PageDown:
				{
					return this.PerformActionPageDown( shift, control );
				}
				case UltraDayViewAction.NextVisibleDay:
				{
					return this.PerformActionNextVisibleDay( shift, control );
				}
				case UltraDayViewAction.PreviousVisibleDay:
				{
					return this.PerformActionPreviousVisibleDay( shift, control );
				}
				case UltraDayViewAction.DeleteSelectedAppointments:
				{
					return this.PerformActionDeleteSelectedAppointments( shift, control );
				}
				case UltraDayViewAction.EndCurrentEditSaveChanges:
				{
					// Returns true whether or not an edit was in progress.
					InPlaceApptEditManager.EndCurrentEdit( true );
					return true;
				}
				case UltraDayViewAction.EndCurrentEditDiscardChanges:
				{
					InPlaceApptEditManager.EndCurrentEdit( false );
					return true;
				}
				case UltraDayViewAction.EnterEditMode:
				{
					// Only the first selected appointment is put into edit mode.
					if ( this.CalendarInfo.SelectedAppointments.Count == 0 )
						return false;

					Appointment appointment = this.CalendarInfo.SelectedAppointments[ 0 ];

					// Dates are compared with the time stripped. The edit opens on the first
					// visible day inside the appointment's span. For example, an appointment from
					// the 3rd at 22:00 to the 5th at 01:00 with the 4th and 5th visible is edited
					// on the 4th. An end at exactly midnight still counts that day, because
					// EndDateTime.Date is that day.
					DateTime overlappedStart = appointment.StartDateTime.Date;
					DateTime overlappedEnd = appointment.EndDateTime.Date;

					foreach( VisibleDay visibleDay in this.VisibleDays )
					{
						if ( visibleDay.Date >= overlappedStart && 
							 visibleDay.Date <= overlappedEnd )
						{
							DateTime date = visibleDay.Date;

							this.InPlaceApptEditManager.StartEdit( appointment, date, false, false );
							return true;
						}
					}

					// None of the appointment's days are visible, so nothing is edited.
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// Ensures that the specified timeslot is visible.
		/// </summary>
		/// <param name="timeSlotIndex">The zero based index of the timeslot.</param>
		/// <param name="forceIntoFirstTimeSlot">Force the timeslot into the first timeslot index on the UltraDayView.</param>
		/// <returns>True, if the UltraDayView is scrolled to make the timeslot visible.</returns>
		public bool EnsureTimeSlotVisible( int timeSlotIndex, bool forceIntoFirstTimeSlot )
		{
			// Valid indexes run from 0 to TotalTimeSlots - 1.
			if ( timeSlotIndex >= this.TotalTimeSlots || timeSlotIndex < 0 )
				throw new System.ArgumentOutOfRangeException( 
					SR.GetString("LE_ArgumentOutOfRangeException_75"),
                    SR.GetString("LE_V2_Exception_140")
					);

			// A slot above the view, or any slot when forceIntoFirstTimeSlot is set, becomes the
			// top slot. This returns true even if the slot was already shown.
			if ( timeSlotIndex < this.FirstVisibleTimeSlotIndex || forceIntoFirstTimeSlot )
			{
				// Flags the scroll bar metrics so its value is resynced to the new first index.
				this.ResetScrollbarMetrics( );

				this.FirstVisibleTimeSlotIndex = timeSlotIndex;
				return true;
			}
			
			if ( timeSlotIndex > this.LastVisibleTimeSlotIndex )
			{
				this.ResetScrollbarMetrics( );

				// Scrolls just far enough that the slot becomes the last visible one. For example,
				// with 10 visible slots and index 30, the first visible index becomes 21, showing
				// 21 through 30.
				this.FirstVisibleTimeSlotIndex = timeSlotIndex - this.TotalVisibleTimeSlots + 1;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Ensures that the timeslot specified by the hour minute combination is visible.
		/// </summary>
		/// <param name="hour">The hour</param>
		/// <param name="minute">The minute</param>
		/// <param name="forceIntoFirstTimeSlot">Forces the timeslot into the first timeslot index on the UltraDayView.</param>
		public bool EnsureTimeSlotVisible( int hour, int minute, bool forceIntoFirstTimeSlot )
		{
			// Hour and minute are checked here so out-of-range input raises these messages rather
			// than an exception from the DateTime constructor.
			if ( hour < 0 || hour > 23 )
				throw new ArgumentOutOfRangeException(
					SR.GetString("LE_ArgumentOutOfRangeException_77"),
                    SR.GetString("LE_V2_Exception_141")
					);

			if ( minute < 0 || minute > 59 )
				throw new ArgumentOutOfRangeException(
					SR.GetString("LE_ArgumentOutOfRangeException_79"),
                    SR.GetString("LE_V2_Exception_142")
					);

			// Year, month and day of 1 are the smallest values DateTime accepts; only the time
			// part is meant to matter.
			DateTime time = new DateTime( 1, 1, 1, hour, minute, 0 );
			return this.EnsureTimeSlotVisible( this.TimeSlots.GetTimeSlotFromTime( time ), 
				forceIntoFirstTimeSlot );
		}

		/// <summary>
		/// Ensures that the timeslot referenced by the time component is visible.
		/// </summary>
		/// <param name="time">The date/time containing a time</param>
		/// <param name="forceIntoFirstTimeSlot">Forces the timeslot into the first timeslot index on the UltraDayView.</param>
		public bool EnsureTimeSlotVisible( DateTime time, bool forceIntoFirstTimeSlot )
		{
			return this.EnsureTimeSlotVisible( this.TimeSlots.GetTimeSlotFromTime( time ), 
				forceIntoFirstTimeSlot );
		}

		/// <summary>
		/// Returns the appointment that was displayed at the specified location.
		/// </summary>
		/// <param name="x">The x coordinate</param>
		/// <param name="y">The y cooordiante</param>
		/// <returns></returns>
		public Appointment GetAppointmentFromPoint( int x, int y )
		{
			return this.GetAppointmentFromPoint( new Point( x, y ) );
		}
		
		/// <summary>
		/// Returns the appointment that was displayed at the specified location.
		/// </summary>
		/// <param name="point">The point defining the location</param>
		/// <returns></returns>
		public Appointment GetAppointmentFromPoint( Point point )
		{
			UIElement element = this.GetAppointmentUIElementFromPoint( point );

			if ( element == null )
				return null;

            // The exact type is compared, so an element of a derived type yields null.
            if (element.GetType() == typeof(AppointmentUIElement))
                return ((AppointmentUIElement)element).Appointment;

            if (element.GetType() == typeof(AllDayEventUIElement))
                return ((AllDayEventUIElement)element).AllDayEvent as Appointment;

			return null;
		}

		/// <summary>
		/// Returns the timeslot displayed at the specified location.
		/// </summary>
		/// <param name="x">The x coordinate</param>
		/// <param name="y">The y cooordiante</param>
		/// <returns></returns>
		public TimeSlot GetTimeSlotFromPoint( int x, int y )
		{
			return this.GetTimeSlotFromPoint( new Point( x, y ) );
		}

		/// <summary>
		/// Returns the timeslot displayed at the specified location.
		/// </summary>
		/// <param name="point">The point defining the location</param>
		/// <returns></returns>
		public TimeSlot GetTimeSlotFromPoint( Point point )
		{
            TimeSlotUIElement element = this.TimeSlotNearestPoint(point, true);

			if ( element != null )
				return (TimeSlot)element.GetContext(typeof(TimeSlot));

			return null;
		}

		/// <summary>
		/// Returns the Timeslot associated with the specified time.
		/// </summary>
		/// <param name="time"></param>
		/// <returns></returns>
		public TimeSlot GetTimeSlotFromTime( DateTime time )
		{
            // Linear scan that looks only at hour and minute, so seconds are ignored. If no slot
            // contains the time, a plain Exception is thrown rather than returning null.
            foreach (TimeSlot timeSlot in this.TimeSlots)
            {
                if (timeSlot.ContainsTime(time.Hour, time.Minute) )
                {
                    return timeSlot;
                }
            }

			throw new Exception(SR.GetString("LE_Exception_81"));
		}

		/// <summary>
		/// Returns the visible day element displayed at the specified location.
		/// </summary>
		/// <param name="x">The x coordinate</param>
		/// <param name="y">The y cooordiante</param>
		/// <returns></returns>
		public VisibleDay GetVisibleDayFromPoint( int x, int y )
		{
			return this.GetVisibleDayFromPoint( new Point( x, y ) );
		}
		
		/// <summary>
		/// Returns the visible day element displayed at the specified location.
		/// </summary>
		/// <param name="point">The point defining the location</param>
		/// <returns></returns>
		public VisibleDay GetVisibleDayFromPoint( Point point )
		{
			if (this.UIElement == null)
				return null;

			// DayNearestPoint can return a day even when the point is outside it. The hit test
			// below returns null unless the point really lies in the heading area or inside a day
			// element.
			DayUIElement element = this. DayNearestPoint( point );

			if ( element == null )
				return null;

            UIElement element2 = this.UIElement.ElementFromPoint( point );
            
            if (element2 == null )
                return null;

            if (element2.GetAncestor( typeof( HeadingAreaUIElement ) ) == null && element2.GetAncestor( typeof( DayUIElement ) ) == null)
				return null;

			return element.VisibleDay;

		}
		#endregion Public Methods

		#region Private Properties
		/// <summary>
		/// Created once and cached, so the same delegate instance is added to and removed from the
		/// calendar info.
		/// </summary>
		private CalendarInfoChangedEventHandler CalendarInfoChangedEventHandler
		{
			get
			{
				if ( this.calendarInfoChangedEventHandler == null )
				{
					this.calendarInfoChangedEventHandler = new CalendarInfoChangedEventHandler( this.CalendarInfoChanged );
				}

				return this.calendarInfoChangedEventHandler;
			}
		}

		private CalendarLookChangedEventHandler CalendarLookChangedEventHandler
		{
			get
			{
				if ( this.calendarLookChangedEventHandler == null )
				{
					this.calendarLookChangedEventHandler = new CalendarLookChangedEventHandler( this.CalendarLookChanged );
				}

				return this.calendarLookChangedEventHandler;
			}
		}
		#endregion Private Properties

		#region Private Methods

		private void CalendarInfoChanged(object sender,CalendarInfoChangedEventArgs e)
		{
            // Notifications that arrive after disposal are ignored.
            if ( this.IsDisposed )
                return;

			// An Enabled change on one of these date objects only needs a repaint, not a layout
			// rebuild. The types are matched exactly, so derived types fall through to the general
			// handling.
			PropChangeInfo info = e.PropChangeInfo.FindPropId(PropertyIds.Enabled);
			
            if (info != null)
			{
                Type sourceType = info.Source.GetType();

                if ( sourceType == typeof(Day) 
                    ||
                    sourceType == typeof(Month) 
                    ||
                    sourceType == typeof(Week) 
                    ||
                    sourceType == typeof(Year) 
 )
				{
					this.ControlUIElement.Invalidate();
					return;
				}
			}

			// Ids of other enum types are not switched on and fall through to the general
			// DirtyChildElements call.
			if ( e.PropChangeInfo.PropId is PropertyIds )
			{
				PropertyIds propId = (PropertyIds)e.PropChangeInfo.PropId;

				switch( propId )
				{
                    // A new streamer invalidates every cached measurement, including slot and
                    // header heights. Appointment and holiday changes below leave those two
                    // heights alone.
                    case PropertyIds.CalendarInfoStreamer:
                    {
						// A pending in-place edit is saved, not discarded, before the layout is
						// rebuilt.
						this.InPlaceApptEditManager.EndCurrentEdit( true );

						this.timeSlotHeightDirty = true;
						this.dayHeaderHeightDirty = true;

						this.AllDayEventManager.Dirty = true;
						this.TimeSlotDescriptorAreaMetrics.HeightDirty = true;
						this.ResetScrollbarMetrics();

						this.ControlUIElement.DirtyChildElements();

						return;
					}
                    case PropertyIds.Appointments:
                    case PropertyIds.Holidays:
                    {
						this.InPlaceApptEditManager.EndCurrentEdit( true );

						this.AllDayEventManager.Dirty = true;
						this.TimeSlotDescriptorAreaMetrics.HeightDirty = true;
						this.ResetScrollbarMetrics();

						this.ControlUIElement.DirtyChildElements();

						return;
					}
					case PropertyIds.SelectedDays:
					{
						// Skips the reload when the control itself changed the selected days, so
						// it does not react to its own change.
						if ( this.selectedDaysChangeTriggeredInternally )
							return;

						this.ReloadVisibleDays( true, true );
						return;
					}
					case PropertyIds.ActiveDay:
					{
						this.ReloadVisibleDays( true, true );
						return;
					}
				}
			}

			this.ControlUIElement.DirtyChildElements();
		}

		private void CalendarLookChanged(object sender,CalendarLookChangedEventArgs e)
		{
			if ( e.PropChangeInfo.PropId is PropertyIds )
			{
				PropertyIds propId = (PropertyIds)e.PropChangeInfo.PropId;

				switch( propId )
				{
					case PropertyIds.AppointmentAppearance:
					{
						// Only font name or size changes, a font data change, or a change with no
						// trigger can alter text height. Any of these forces slot heights and the
						// all-day area to be remeasured.
						if ( e.PropChangeInfo.FindPropId( FontDataPropIds.Name ) != null ||
							 e.PropChangeInfo.FindPropId( FontDataPropIds.Size ) != null ||
							 e.PropChangeInfo.FindPropId( AppearancePropIds.FontData ) != null ||
							 e.PropChangeInfo.Trigger == null )
						{
							this.timeSlotHeightDirty = true;
							this.AllDayEventManager.Dirty = true;
						}
						this.ControlUIElement.DirtyChildElements();
						return;
					}
					case PropertyIds.HolidayAppearance:
					{
						if ( e.PropChangeInfo.FindPropId( FontDataPropIds.Name ) != null ||
							 e.PropChangeInfo.FindPropId( FontDataPropIds.Size ) != null )
						{
							this.AllDayEventManager.Dirty = true;
						}
						this.ControlUIElement.DirtyChildElements();
						return;
					}
					case PropertyIds.AllDayEventAppearance:
					{
						if ( e.PropChangeInfo.FindPropId( FontDataPropIds.Name ) != null ||
							e.PropChangeInfo.FindPropId( FontDataPropIds.Size ) != null )
							this.AllDayEventManager.Dirty = true;

						this.ControlUIElement.DirtyChildElements();
						return;
					}
					case PropertyIds.DayHeaderAppearance:
					{
						if ( e.PropChangeInfo.FindPropId( FontDataPropIds.Name ) != null ||
							 e.PropChangeInfo.FindPropId( FontDataPropIds.Size ) != null )
							this.dayHeaderHeightDirty = true;
						this.ControlUIElement.DirtyChildElements();
						return;
					}
					case PropertyIds.ScrollBarLook:
					{
						// A change to a sub-property of the look is left to the general dirtying
						// below. Only a change with no trigger reassigns the look to the scroll
						// bar.
						if ( e.PropChangeInfo.Trigger != null )
							break;

						if ( this.scrollBar != null )
						{
							this.scrollBar.ScrollBarLook = this.CalendarLook.ScrollBarLook;
						}
						break;
					}
				}
			}

			this.ControlUIElement.DirtyChildElements();
		}

		
        /// <summary>
        /// Handles the Scroll event of the scroll bar.
        /// </summary>
        protected void OnScroll(object sender, ScrollEventArgs args) 
		{
			// The scroll bar value is the first visible time slot index, one unit per slot.
			this.FirstVisibleTimeSlotIndex = args.NewValue;
		}

		/// <summary>
		/// Handles the ValueChanged event of the scroll bar.
		/// </summary>
		protected void OnScrollValueChanged(object sender, EventArgs args) 
		{
		}

		#endregion Private Methods

		#region Internal/Private

		internal bool AppointmentInEdit( Appointment appointment )
		{
			if ( !this.InPlaceApptEditManager.EditInProgress )
				return false;

			if ( this.InPlaceApptEditManager.Appointment == null )
				return false;

			// Compared with Equals, not by reference.
			if ( !this.InPlaceApptEditManager.Appointment.Equals( appointment ) )
				return false;

			return true;
		}

		/// <summary>
		/// The position of the time slot in the associated descriptor.
		/// For instance, all of the 15 minute time slots will have a 
		/// position of between 0 and 3, inclusive.  All of the 30 minute
		/// time slots will have a position of between 0 and 1, inclusive.
		/// </summary>
		/// <param name="timeSlotIndex">Absolute time slot index.</param>
		/// <returns>0 based index of the position in the descriptor.</returns>
		internal int GetTimeSlotPositionInDescriptor( int timeSlotIndex )
		{
			// For indexes below TimeSlotsPerDescriptor the modulo gives the same result. For
			// example, with four slots per descriptor, index 9 gives position 1.
			if ( timeSlotIndex < this.TimeSlotsPerDescriptor )
				return timeSlotIndex;
			else
				return timeSlotIndex % this.TimeSlotsPerDescriptor;
		}

		/// <summary>
		/// Returns the width of the specified visible day.
		/// </summary>
		/// <param name="visibleDayIndex">The visible day index.</param>
		/// <returns>The width of the visible day.</returns>
		internal int GetVisibleDayWidth( int visibleDayIndex )
		{
			// Integer division drops the remainder, and dayExtraWidth adds each day's extra
			// pixels. For example, a width of 700 over 3 days gives 233 per day with 1 pixel left
			// over. With no visible days, the whole area width is returned and dayExtraWidth is
			// not read.
			this.EnsureDayExtraWidthUpdated();

            if ( this.visibleDays.Count > 0 )
                return this.DayAreaWidth / this.visibleDays.Count + this.dayExtraWidth[ visibleDayIndex ];
            else
                return this.DayAreaWidth;
		}

		/// <summary>
		/// Returns the width of the preceeding daya.
		/// </summary>
		/// <param name="currentVisibleDayIndex">The visible day index</param>
		/// <returns></returns>
		internal int GetWidthOfPreceedingVisibleDays( int currentVisibleDayIndex )
		{
			this.EnsureDayExtraWidthUpdated();

			int result = 0;

			// Index 0 gives 0. The result is the x offset of the day within the day area.
			for( int i = 0; i < currentVisibleDayIndex; i++ )
				result += this.GetVisibleDayWidth( i );

			return result;
		}

		internal void ConfigureScrollBar( )
		{
			// The scroll bar exists only while it is needed. When it is removed, its handlers are
			// unhooked before it is disposed.
			if ( this.NeedScrollBar )
			{
				if ( this.scrollBar == null )
				{
					this.scrollBar = 
						new ScrollBarInfo(this, Orientation.Vertical, this.Appearances);

                    this.scrollBar.ScrollBarLook = CalendarLook.ScrollBarLook;

					this.scrollBar.Scroll += this.ScrollHandler;
					this.scrollBar.ValueChanged += this.ScrollValueChangedHandler;

					this.scrollBar.SmallChange = 1;

					// A newly created scroll bar always gets its metrics computed on this same
					// call.
					resetScrollBarMetrics = true;
				}
				
				if (this.resetScrollBarMetrics)
				{
                    // These are page sizes in slots. Most cover one hour, for example 12
                    // five-minute slots, but sixty-minute slots page by four hours. An interval
                    // not listed keeps the previous LargeChange.
                    switch (this.timeSlotInterval)
					{
						case TimeSlotInterval.FiveMinutes:
							this.scrollBar.LargeChange = 12;
							break;
						case TimeSlotInterval.TenMinutes:
							this.scrollBar.LargeChange = 6;
							break;
						case TimeSlotInterval.FifteenMinutes:
							this.scrollBar.LargeChange = 4;
							break;
						case TimeSlotInterval.ThirtyMinutes:
							this.scrollBar.LargeChange = 2;
							break;
						case TimeSlotInterval.SixtyMinutes:
							this.scrollBar.LargeChange = 4;
							break;
						case TimeSlotInterval.SixMinutes:
							this.scrollBar.LargeChange = 10;
							break;
					}

					// Under the usual scroll bar rule that the highest reachable value is Maximum
					// - LargeChange + 1, this makes the largest allowed first index the highest
					// reachable value. For example, a largest index of 56 with LargeChange 4 gives
					// a Maximum of 59.
					this.scrollBar.Maximum = this.LargestAllowableFirstVisibleTimeSlotIndex;
					this.scrollBar.Maximum += this.scrollBar.LargeChange - 1;
					this.scrollBar.Minimum = 0;

                    // Clamped before being copied to Value, so Value stays within the range just
                    // set. This covers cases such as a larger interval or a taller control
                    // lowering the limit.
                    if (this.FirstVisibleTimeSlotIndex > this.LargestAllowableFirstVisibleTimeSlotIndex )
                        this.FirstVisibleTimeSlotIndex = this.LargestAllowableFirstVisibleTimeSlotIndex;

					this.scrollBar.Value = this.FirstVisibleTimeSlotIndex;

					// Metrics are not recomputed again until ResetScrollbarMetrics sets the flag.
					this.resetScrollBarMetrics = false;
				}
			}
			else if ( this.scrollBar != null )
			{
				this.scrollBar.Scroll -= this.ScrollHandler;
				this.scrollBar.ValueChanged -= this.ScrollValueChangedHandler;

				this.scrollBar.Dispose();
				this.scrollBar = null;
			}
		}

		internal void ResetScrollbarMetrics( )
		{
			this.resetScrollBarMetrics = true;
		}

		internal Size MeasureString( AppearanceData appearance, Font font, string stringToMeasure )
		{
			// The reference graphics is always disposed here. A font passed in, and the control's
			// own Font, are never disposed; only a font created from the appearance is.
			Graphics graphics = DrawUtility.CreateReferenceGraphics( this );

			Font fontToUse;
			bool tempFontCreated;

			if ( null != font )
			{
				fontToUse = font;
				tempFontCreated = false;
			}
			else
			{
				// A null result means the appearance sets no font of its own, so the control's
				// font is used instead.
				fontToUse = appearance.CreateFont( this.Font );

				if ( null == fontToUse )
				{
					tempFontCreated = false;
					fontToUse = this.Font;
				}
				else
					tempFontCreated = true;
			}		

			Size size = graphics.MeasureString( stringToMeasure, fontToUse ).ToSize( );

			graphics.Dispose( );
			if ( tempFontCreated )
				fontToUse.Dispose( );

			return size;
		}

		internal bool IsDateTimeInSelectedTimeSlotRange( DateTime dateTime )
		{
			// Both ends of the selected range are inclusive.
			if ( dateTime < this.SelectedTimeSlotRange.StartDateTime || 
				dateTime > this.SelectedTimeSlotRange.EndDateTime )
				return false;

			return true;
		}

		/// <summary>
		/// For display purposes, an appointment with the AllDayEvent property set to
		/// false, even though it spans more than one day, results in a two hour 
		/// time-slot highlighting when rendered.  We must render this appointment
		/// in the all-day event area, even though its AllDayEvent property is set
		/// to false.
		/// </summary>
		/// <param name="appointment">The appointment object.</param>
		/// <returns>True if the appointment should be shown in the all-day event area.</returns>
		internal bool DisplayAppointmentInAllDayEventArea( Appointment appointment )
		{
			if ( appointment.AllDayEvent == true )
				return true;

			// The span must be strictly over one day. For example, 9:00 to 9:00 the next day is
			// exactly 1.0 and stays in the time slot area, while 9:00 to 9:01 the next day moves
			// to the all-day area.
			return ( appointment.EndDateTime - appointment.StartDateTime ).TotalDays > 1;
		}
		#endregion Internal/Private

        /// <summary>
        /// Returns the handler for the Scroll event of the scroll bar.
        /// </summary>
        protected ScrollEventHandler ScrollHandler
		{
			get
			{
				if ( this.scrollHandler == null )
				{
					this.scrollHandler = new ScrollEventHandler(this.OnScroll);
				}

				return this.scrollHandler;
			}
		}

		/// <summary>
		/// Returns the handler for the ValueChanged event of the scroll bar.
		/// </summary>
		protected EventHandler ScrollValueChangedHandler
		{
			get
			{
				if ( this.scrollValueChangedHandler == null )
				{
					this.scrollValueChangedHandler = new EventHandler(this.OnScrollValueChanged);
				}

				return this.scrollValueChangedHandler;
			}
		}

		#region Base Class Overrides

		/// <summary>
		/// internal use
		/// </summary>
		/// <param name="newInfo"></param>
		/// <param name="oldInfo"></param>
		protected override void OnCalendarInfoAttach( UltraCalendarInfo newInfo,UltraCalendarInfo oldInfo)
		{
			// The old info is unhooked before the new one is hooked, so a detached calendar info
			// no longer drives this control.
			if ( oldInfo != null )
			{
				oldInfo.CalendarInfoChanged -= this.CalendarInfoChangedEventHandler;
			}
			
			if ( newInfo != null )
			{
				newInfo.CalendarInfoChanged += this.CalendarInfoChangedEventHandler;
			}

			// Every cached measurement depends on the calendar data, so all of them are flagged
			// dirty, and any open edit is saved first.
			this.AllDayEventManager.Dirty = true;
			this.InPlaceApptEditManager.EndCurrentEdit( true );
			this.timeSlotHeightDirty = true;
			this.dayHeaderHeightDirty = true;
			this.TimeSlotDescriptorAreaMetrics.HeightDirty = true;
			this.ResetScrollbarMetrics();

			this.ControlUIElement.DirtyChildElements();
			
		}

		/// <summary>
		/// internal use
		/// </summary>
		/// <param name="newLook"></param>
		/// <param name="oldLook"></param>
		protected override void OnCalendarLookAttach( UltraCalendarLook newLook, UltraCalendarLook oldLook )
		{
			// The old look is unhooked before the new one is hooked, so only the attached look
			// raises changes here.
			if ( oldLook != null )
			{
				oldLook.CalendarLookChanged -= this.CalendarLookChangedEventHandler;
			}
			
			if ( newLook != null )
			{
				newLook.CalendarLookChanged += this.CalendarLookChangedEventHandler;
			}

			if ( this.scrollBar != null )
				this.scrollBar.ScrollBarLook = this.CalendarLook.ScrollBarLook;

			this.ControlUIElement.DirtyChildElements();
		}

		#endregion Base Class Overrides
	}
}
