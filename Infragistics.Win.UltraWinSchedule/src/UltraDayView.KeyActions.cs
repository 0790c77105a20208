/*
 * Keyboard and mouse helpers for the day view. They move or extend the selected time-slot range
 * and the selected visible days one day at a time, page the time slots, delete the selected
 * appointments, copy appointments during a control-drag and resize an appointment. The view
 * scrolls through ScrollVisibleDays, which adds and removes dates in
 * CalendarInfo.SelectedDateRanges and then rebuilds VisibleDays through ReloadVisibleDays. The
 * shared selection state is selectedTimeSlotRange with timeSlotPivot, and visibleDayPivot with
 * firstVisibleDaySelected and lastVisibleDaySelected. Most changes fire a cancellable Before
 * event, apply the change, fire the After event, then dirty or invalidate UI elements so they are
 * rebuilt.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinSchedule.DayView;

namespace Infragistics.Win.UltraWinSchedule
{
	public partial class UltraDayView : UltraScheduleControlBase, IUltraLicensedComponent, ISelectionManager, IInPlaceTextBoxOwner, ISupportInitialize, ISilentTextBoxOwner
	{		

		#region Methods
			    
		#region PerformActionSameTimeSlotPreviousDay
		/// <summary>
		/// Moves the time-slot selection one day earlier and returns false only when a
		/// BeforeTimeSlotSelectionChanged handler cancels. With shift, the selection is extended
		/// through the contiguous selection strategy. Without shift, the whole range moves back a
		/// day. The view scrolls back a day whenever the selection has reached the first visible
		/// day.
		/// </summary>
		private bool PerformActionSameTimeSlotPreviousDay(bool shift, bool control)
		{

			// Collapses a range that covers any hidden day, so the comparisons below against the
			// first and last visible day refer to days that are actually shown.
			this.VerifyAllDaysInSelectedTimeSlotRangeVisible();


			if (shift)
			{
				// Handles a selection anchored on the last visible day and extended back to the
				// first one, so it spans every visible day. It can't grow further within the view,
				// so it collapses to a single slot at the end time, one day earlier, and the view
				// scrolls back.
				if (this.SelectedTimeSlotRange.StartDateTimeAsSelectedByUser.Date == this.VisibleDays.LastVisibleDay.Date)
				{
					if (this.SelectedTimeSlotRange.EndDateTimeAsSelectedByUser.Date == this.VisibleDays.FirstVisibleDay.Date)
					{
						// The end is the start plus the interval minus one minute. For example, a
						// 30-minute interval from 9:00 gives 9:00–9:29.
						SelectedTimeSlotRange newTimeSlotRange = new SelectedTimeSlotRange(this, this.SelectedTimeSlotRange.EndDateTimeAsSelectedByUser, this.SelectedTimeSlotRange.EndDateTimeAsSelectedByUser.AddMinutes((int)this.TimeSlotInterval - 1));
						newTimeSlotRange.OffsetStartAndEndDates(-1);
							                    
						BeforeTimeSlotSelectionChangedEventArgs te = new BeforeTimeSlotSelectionChangedEventArgs(selectedTimeSlotRange, newTimeSlotRange);
						this.FireEvent(DayViewEventIds.BeforeTimeSlotSelectionChanged, te);							
			                    
						if (!te.Cancel)
						{		
							// The scroll reloads the visible days before the new range is stored,
							// so the earlier day exists in VisibleDays when the range is assigned.
							this.ScrollVisibleDays(false, false, false);
							selectedTimeSlotRange = newTimeSlotRange;
							
                            // Rebuilds the day area's elements now, so that
                            // TimeSlotFromDateAndIndex below can find a slot on the day that just
                            // scrolled into view.
                            this.ControlUIElement.GetDescendant(typeof(DayAreaUIElement)).DirtyChildElements(false);
                            this.ControlUIElement.GetDescendant(typeof(DayAreaUIElement)).VerifyChildElements(true);

							TimeSlotUIElement newTimeSlot = this.TimeSlotFromDateAndIndex(this.SelectedTimeSlotRange.StartDateTimeAsSelectedByUser.Date, this.SelectedTimeSlotRange.StartDateTimeSlotIndexAsSelectedByUser);
							// The new slot becomes the anchor, so the next shift press extends
							// from it.
							if (newTimeSlot != null) timeSlotPivot = (SelectableTimeSlot)newTimeSlot.SelectableItem;

							this.FireEvent(DayViewEventIds.AfterTimeSlotSelectionChanged, new System.EventArgs());

							this.ControlUIElement.DirtyChildElements(false);
							this.ControlUIElement.Invalidate(true);
							return true;
						}
						else return false;
					}
				}
			
				// When the end is on the first visible day, the previous day has no elements yet,
				// so the view scrolls back and the day area is rebuilt before the lookup.
				if (this.SelectedTimeSlotRange.EndDateTimeAsSelectedByUser.Date == this.VisibleDays.FirstVisibleDay.Date)
				{
					this.ScrollVisibleDays(false, false, false);

					this.ControlUIElement.GetDescendant(typeof(DayAreaUIElement)).DirtyChildElements(false);
					this.ControlUIElement.GetDescendant(typeof(DayAreaUIElement)).VerifyChildElements(true);
				}
				
				// Looks up the same slot index as the current end, one day earlier. If no element
				// is found, the selection stays unchanged but the method still repaints and
				// returns true.
				TimeSlotUIElement nextTimeSlot = this.TimeSlotFromDateAndIndex(this.SelectedTimeSlotRange.EndDateTimeAsSelectedByUser.AddDays(-1).Date, this.SelectedTimeSlotRange.EndDateTimeSlotIndexAsSelectedByUser);
			
				if (nextTimeSlot != null)
				{
					SelectableTimeSlot nextSelectableTimeSlot = (SelectableTimeSlot)nextTimeSlot.SelectableItem;

					if (nextSelectableTimeSlot != null)
					{
						// The contiguous strategy extends the selection from the pivot to this
						// slot.
						ISelectionStrategy selectionStrategy = new SelectionStrategyContiguous(this);
						selectionStrategy.ProcessKeyBoardItem(nextSelectableTimeSlot, shift, control);				
					}
				}	
			}	
			else
			{
				// Without shift, the entire range moves, multi-day ranges included. For example,
				// Tue 9:00–9:29 becomes Mon 9:00–9:29.
				SelectedTimeSlotRange newTimeSlotRange = selectedTimeSlotRange.Clone();	
				newTimeSlotRange.OffsetStartAndEndDates(-1);

				BeforeTimeSlotSelectionChangedEventArgs te = new BeforeTimeSlotSelectionChangedEventArgs(selectedTimeSlotRange, newTimeSlotRange);
				this.FireEvent(DayViewEventIds.BeforeTimeSlotSelectionChanged, te);	

				if (!te.Cancel)
				{		
					// A range starting on the first visible day would move out of view, so the
					// view scrolls back one day first.
					if (this.SelectedTimeSlotRange.StartDateTime.Date == this.VisibleDays.FirstVisibleDay.Date)
					{
						this.ScrollVisibleDays(false, false, false);
					}
					selectedTimeSlotRange = newTimeSlotRange;

					if (timeSlotPivot != null)
					{
						// Keeps the anchor on the same day as the moved range.
						timeSlotPivot.OffsetTimeSlot(-1);
					}

					this.FireEvent(DayViewEventIds.AfterTimeSlotSelectionChanged, new System.EventArgs());
				}
				else return false;						
			}
			
            // Both branches end here, except the collapse case, which returns earlier.
            this.ControlUIElement.DirtyChildElements(false);
            this.ControlUIElement.Invalidate(true);
            return true;
		}
		#endregion // PerformActionSameTimeSlotPreviousDay

		#region PerformActionWorkingHourTimeSlot
		/// <summary>
		/// Replaces the selection with a single slot at the work-day start or end of the weekday of
		/// the current start date. With work hours 8:00–17:00 and a 30-minute interval, true gives
		/// 8:00–8:29 and false gives 17:00–17:29. Seconds are set to zero, and shift and control
		/// are not used.
		/// </summary>
		private bool PerformActionWorkingHourTimeSlot(bool firstWorkingHour, bool shift, bool control)
		{
			DateTime date = this.SelectedTimeSlotRange.StartDateTime;
			// The calendar's DaysOfWeek collection is indexed by System.DayOfWeek and holds the
			// work times for that weekday.
			DayOfWeek day = this.CalendarInfo.DaysOfWeek[date.DayOfWeek];

			DateTime newStartTime;
			if (firstWorkingHour)
			{
				newStartTime = new DateTime(date.Year, date.Month, date.Day, day.WorkDayStartTime.Hour, day.WorkDayStartTime.Minute, 0);
			}
			else
			{
				newStartTime = new DateTime(date.Year, date.Month, date.Day, day.WorkDayEndTime.Hour, day.WorkDayEndTime.Minute, 0);
			}
			selectedTimeSlotRange = new SelectedTimeSlotRange(this, newStartTime, newStartTime.AddMinutes((int)this.TimeSlotInterval - 1));

			int newTimeSlotIndex = this.SelectedTimeSlotRange.StartDateTimeSlotIndex;		

			// When EnsureTimeSlotVisible returns false, the day area is rebuilt and invalidated
			// here so the new selection is still painted.
			if (!this.EnsureTimeSlotVisible(newTimeSlotIndex, false))
			{
				this.ControlUIElement.GetDescendant(typeof(DayAreaUIElement)).DirtyChildElements(false);
                this.ControlUIElement.GetDescendant(typeof(DayAreaUIElement)).Invalidate(true);
			}
			
			return true;
		}
		#endregion // PerformActionWorkingHourTimeSlot

		#region PerformActionPageUp
		/// <summary>
		/// Scrolls up by one screenful of time slots, as a negative count. The selection is left
		/// unchanged.
		/// </summary>
		private bool PerformActionPageUp(bool shift, bool control)
		{				
			this.ScrollBy(-1 * this.TotalVisibleTimeSlots);

			return true;			
		}
		#endregion // PerformActionPageUp

		#region PerformActionPageDown
		/// <summary>
		/// Scrolls down by one screenful of time slots. The selection is left unchanged.
		/// </summary>
		private bool PerformActionPageDown(bool shift, bool control)
		{		
			this.ScrollBy(this.TotalVisibleTimeSlots);		
			
			return true;			
		}
		#endregion // PerformActionPageDown

		#region PerformActionNextVisibleDay
		/// <summary>
		/// Moves or extends the selected visible days one day forward. firstVisibleDaySelected and
		/// lastVisibleDaySelected mark the selection's ends and visibleDayPivot its anchor.
		/// Reaching the last visible day scrolls the view forward by one enabled day.
		/// </summary>
		private bool PerformActionNextVisibleDay(bool shift, bool control)
		{
			if (shift) 
			{
				// selectedCount == visibleCount
				if (this.SelectedVisibleDays.Count == this.VisibleDays.Count && firstVisibleDaySelected.Date == this.VisibleDays.FirstVisibleDay.Date)  
				{
					// Every visible day is selected, starting at the first, so the selection can't
					// grow. The view scrolls forward and the selection collapses to the new first
					// visible day.
					this.ScrollVisibleDays(true, false, false);
					this.SelectedVisibleDays.Clear();
					this.SelectedVisibleDays.Add(this.VisibleDays.FirstVisibleDay);
					this.visibleDayPivot = this.VisibleDays.FirstVisibleDay;
					this.firstVisibleDaySelected = this.VisibleDays.FirstVisibleDay;
					this.lastVisibleDaySelected = this.VisibleDays.FirstVisibleDay;
				}
				else
				{				
					if (lastVisibleDaySelected.Date == this.VisibleDays.LastVisibleDay.Date) 
					{
						// The indexes are captured before scrolling. Scrolling forward drops the
						// first day, so each date moves one position left and index − 1 refers to
						// the same date afterwards. For example, with 5 visible days, index 4
						// becomes 3.
						int pivotIndex = this.VisibleDays.GetIndexOf(this.visibleDayPivot);
						int firstIndex = this.VisibleDays.GetIndexOf(this.firstVisibleDaySelected);
						int lastIndex = this.VisibleDays.GetIndexOf(this.lastVisibleDaySelected);

						this.ScrollVisibleDays(true, false, false);

						this.visibleDayPivot = this.VisibleDays[pivotIndex - 1];
						this.firstVisibleDaySelected = this.VisibleDays[firstIndex - 1];
						this.lastVisibleDaySelected = this.VisibleDays[lastIndex - 1];

                        // Rebuilds the all-day area so its elements match the shifted days before
                        // the strategy uses them.
                        this.ControlUIElement.GetDescendant(typeof(AllDayEventAreaUIElement)).DirtyChildElements(false);
                        this.ControlUIElement.GetDescendant(typeof(AllDayEventAreaUIElement)).VerifyChildElements(true);
					}

					// The day after the last selected one. After the scroll above it always exists
					// in VisibleDays.
					VisibleDay nextVisibleDay = this.VisibleDays[this.VisibleDays.GetIndexOf(this.lastVisibleDaySelected) + 1];
				
					ISelectionStrategy selectionStrategy = new SelectionStrategyContiguous(this);
					selectionStrategy.ProcessKeyBoardItem(nextVisibleDay, shift, control);
				}
			}
			else
			{
				// Without shift at the right edge, the view scrolls and the single selection moves
				// to the newly added last visible day.
				if (lastVisibleDaySelected.Date == this.VisibleDays.LastVisibleDay.Date)
				{
					this.ScrollVisibleDays(true, false, false);
									
					this.SelectedVisibleDays.Clear();
					this.SelectedVisibleDays.Add(this.VisibleDays.LastVisibleDay);
					this.visibleDayPivot = this.VisibleDays.LastVisibleDay;
					this.firstVisibleDaySelected = this.VisibleDays.LastVisibleDay;
					this.lastVisibleDaySelected = this.VisibleDays.LastVisibleDay;
				}
				else
				{
					// Otherwise the strategy, called without shift, replaces the selection with
					// the following day.
					VisibleDay nextVisibleDay = this.VisibleDays[this.VisibleDays.GetIndexOf(lastVisibleDaySelected) + 1];
				
					ISelectionStrategy selectionStrategy = new SelectionStrategyContiguous(this);
					selectionStrategy.ProcessKeyBoardItem(nextVisibleDay, shift, control);
				}
			}

            // Marks the control's elements dirty so the day headers and all-day area show the new
            // selection.
            this.ControlUIElement.DirtyChildElements();
			return true;
		}
		#endregion // PerformActionNextVisibleDay

		#region PerformActionPreviousVisibleDay
		/// <summary>
		/// Mirror of PerformActionNextVisibleDay: moves or extends the selected visible days one
		/// day back, scrolling backward when the first visible day is reached.
		/// </summary>
		private bool PerformActionPreviousVisibleDay(bool shift, bool control)
		{
			if (shift) 
			{
				// selectedCount == visibleCount
				if (this.SelectedVisibleDays.Count == this.VisibleDays.Count && this.firstVisibleDaySelected.Date == this.VisibleDays.LastVisibleDay.Date)  
				{					
					this.ScrollVisibleDays(false, false, false);
					this.SelectedVisibleDays.Clear();
					this.SelectedVisibleDays.Add(this.VisibleDays.FirstVisibleDay);
					this.visibleDayPivot = this.VisibleDays.FirstVisibleDay;
					this.firstVisibleDaySelected = this.VisibleDays.FirstVisibleDay;
					this.lastVisibleDaySelected = this.VisibleDays.FirstVisibleDay;
				}
				else
				{				
					if (lastVisibleDaySelected.Date == VisibleDays.FirstVisibleDay.Date) 
					{
						// Scrolling back drops the last day and inserts one at the front, so each
						// captured index + 1 refers to the same date afterwards.
						int pivotIndex = this.VisibleDays.GetIndexOf(this.visibleDayPivot);
						int firstIndex = this.VisibleDays.GetIndexOf(this.firstVisibleDaySelected);
						int lastIndex = this.VisibleDays.GetIndexOf(this.lastVisibleDaySelected);

						this.ScrollVisibleDays(false, false, false);

						this.visibleDayPivot = this.VisibleDays[pivotIndex + 1];
						this.firstVisibleDaySelected = this.VisibleDays[firstIndex + 1];
						this.lastVisibleDaySelected = this.VisibleDays[lastIndex + 1];

                        this.ControlUIElement.GetDescendant(typeof(AllDayEventAreaUIElement)).DirtyChildElements(false);
                        this.ControlUIElement.GetDescendant(typeof(AllDayEventAreaUIElement)).VerifyChildElements(true);
					}

					// The day before the last selected one. It exists after the scroll above.
					VisibleDay nextVisibleDay = this.VisibleDays[this.VisibleDays.GetIndexOf(lastVisibleDaySelected) - 1];
				
					ISelectionStrategy selectionStrategy = new SelectionStrategyContiguous(this);
					selectionStrategy.ProcessKeyBoardItem(nextVisibleDay, shift, control);
				}
			}
			else
			{
				// Without shift at the left edge, the view scrolls back and the single selection
				// moves to the new first visible day.
				if (lastVisibleDaySelected.Date == VisibleDays.FirstVisibleDay.Date)
				{
					this.ScrollVisibleDays(false, false, false);
									
					this.SelectedVisibleDays.Clear();
					this.SelectedVisibleDays.Add(this.VisibleDays.FirstVisibleDay);
					this.visibleDayPivot = this.VisibleDays.FirstVisibleDay;

					this.firstVisibleDaySelected = this.VisibleDays.FirstVisibleDay;
					this.lastVisibleDaySelected = this.VisibleDays.FirstVisibleDay;
				}
				else
				{
					VisibleDay nextVisibleDay = this.VisibleDays[this.VisibleDays.GetIndexOf(lastVisibleDaySelected) - 1];
				
					ISelectionStrategy selectionStrategy = new SelectionStrategyContiguous(this);
					selectionStrategy.ProcessKeyBoardItem(nextVisibleDay, shift, control);
				}
			}
        
            this.ControlUIElement.DirtyChildElements();
			return true;
		}
		#endregion // PerformActionPreviousVisibleDay

		#region PerformActionDeleteSelectedAppointments
		/// <summary>
		/// Deletes the selected appointments. It returns false when none are selected, when the
		/// Before event is cancelled or when the user does not answer Yes. The selection is first
		/// copied into an array, so the removal loop walks a fixed list while Appointments changes.
		/// </summary>
		private bool PerformActionDeleteSelectedAppointments(bool shift, bool control)
		{
			if (this.CalendarInfo.SelectedAppointments.Count < 1) return false;

			Appointment[] appointmentsToDelete = new Appointment[this.CalendarInfo.SelectedAppointments.Count];
			this.CalendarInfo.SelectedAppointments.CopyTo(appointmentsToDelete, 0);

			// The true argument starts DisplayPromptMsg on, and a handler can turn the prompt off.
			BeforeAppointmentsDeletedEventArgs te = new BeforeAppointmentsDeletedEventArgs(appointmentsToDelete, true);
			this.FireEvent(DayViewEventIds.BeforeAppointmentsDeleted, te );
			
			if(!te.Cancel) 
			{
				if (te.DisplayPromptMsg)
				{
					string msg = SR.GetString("DeleteSelectedDay", this.CalendarInfo.SelectedAppointments.Count.ToString());
					string captionText = SR.GetString("LDR_UltraDayView_DeleteAppointmentsCaption");

					NativeWindowMethods.Beep(); 
            
					// The second button, No, is the default, so pressing Enter does not delete.
					DialogResult result  = MessageBox.Show(msg, captionText, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
					if ( result != DialogResult.Yes)  
					{
						return false;
					}
				}

				// Removes each appointment from the calendar's Appointments collection. The After
				// event carries no data.
				foreach (Appointment appointment in appointmentsToDelete) this.CalendarInfo.Appointments.Remove(appointment);
				
				this.FireEvent(DayViewEventIds.AfterAppointmentsDeleted, new EventArgs());
                this.ControlUIElement.DirtyChildElements();
				return true;


			}
			return false;
		}
		#endregion // PerformActionDeleteSelectedAppointments

		#region ProcessAppointmentDragControlKey
		/// <summary>
		/// During an appointment drag, pressing control (down true) adds a copy of each unlocked
		/// selected appointment at its pre-drag position. The dragged originals move while the
		/// copies stay put. Releasing control removes those copies again. A repeated key-down while
		/// copies exist does nothing, and there is no effect without drag data.
		/// </summary>
		private void ProcessAppointmentDragControlKey(bool down)
		{
			if (this.appointmentDragData == null) return;
			
			//Loop through all selected appointments
			//Clone and selected appt and restore to original date location

			if (down)
			{
				if (this.appointmentDragData.DuplicatedAppointments.Count > 0) return;
				
				Appointment duplicateAppt = null;

				foreach (Appointment appt in this.CalendarInfo.SelectedAppointments)
				{
					if (!appt.Locked)
					{
						// A copy of the appointment and its model, in the same calendar (a serialized clone has no model)
                        duplicateAppt = new Appointment(appt);

						// The copy is bound to the same CalendarInfo as the original.
						duplicateAppt.InitCalendarInfo(this.CalendarInfo);

						// Restores the copy to the times saved when the drag began. If no saved
						// info matches, the copy keeps the dragged appointment's current times.
						foreach (AppointmentInfo item in this.appointmentDragData.HoldAppointmentInfo)
						{
							if (item.Appt.Equals(appt))
							{
								duplicateAppt.StartDateTime = item.OriginalStartDateTime;
								duplicateAppt.EndDateTime = item.OriginalEndDateTime;
								duplicateAppt.AllDayEvent = item.OriginalAllDayEvent;
								break;
							}
						}

						// Recorded in the drag data so the key-up branch removes exactly these
						// copies.
						this.appointmentDragData.DuplicatedAppointments.Add(duplicateAppt);

						// The copy is added to both the CalendarInfo collection and its calendar's
						// model collection. The key-up branch removes it from both.
						this.CalendarInfo.Appointments.Add(duplicateAppt);
						// the copy joins its calendar's stored appointments until the drag turns back into a move
						duplicateAppt.Calendar.Appointments.Add(duplicateAppt.Model);
					}
				}
			}
			else
			{
				// There are no copies to remove.
				if (this.appointmentDragData.DuplicatedAppointments.Count < 1) return;

				foreach (Appointment o in this.appointmentDragData.DuplicatedAppointments)
				{
					this.CalendarInfo.Appointments.Remove(o);
					o.Calendar.Appointments.Remove(o.Model);
				}

				// Cleared so a later control press creates fresh copies.
				this.appointmentDragData.DuplicatedAppointments.Clear();
			}
			
		}
		#endregion // ProcessAppointmentDragControlKey

		#region ReloadVisibleDays
		/// <summary>
		/// Rebuilds VisibleDays from the selected date ranges, in range order and inclusive of both
		/// ends. Disabled dates are skipped, the count is capped at MAX_VISIBLE_DAYS, and the
		/// active day is used when nothing qualifies. Selected visible days that are no longer
		/// shown are dropped, and the time-slot range and a repaint are optional.
		/// </summary>
		private void ReloadVisibleDays(bool verifySelectedTimeSlotRange, bool updateUI)
		{
			// When the selected date ranges are changed, our visible days will be updated and the
			// previous edit will be canceled. Since we don't want to that, we'll end current edit
			// BEFORE modifying the visible days.
			//
			this.InPlaceApptEditManager.EndCurrentEdit(false);

			this.VisibleDays.Clear();

			foreach (DateRange dateRange in this.CalendarInfo.SelectedDateRanges)
			{
				for (DateTime date = dateRange.StartDate; date <= dateRange.EndDate; date = date.AddDays(1))
				{
					// This break only stops the current range. The check after the loop stops the
					// remaining ranges.
					if (this.VisibleDays.Count >= VisibleDaysCollection.MAX_VISIBLE_DAYS) break;

					if (this.CalendarInfo.IsDateEnabled(date)) this.VisibleDays.Add(date);
				}

				if (this.VisibleDays.Count >= VisibleDaysCollection.MAX_VISIBLE_DAYS) break;
			}
				
			// VisibleDays is never left empty. The active day is added without an enabled check.
			if (this.VisibleDays.Count == 0) this.VisibleDays.Add(this.CalendarInfo.ActiveDay);
		                	
			//Verify selected VisibleDayCollection daty and reset if necessary
			object[] values = this.SelectedVisibleDays.All;
			// The old selection is snapshotted through All, cleared, and only days whose date is
			// still visible are re-added.
			this.SelectedVisibleDays.Clear();
			for (int i = 0; i < values.Length; i++)
			{
				if (this.VisibleDays.Exists(((VisibleDay)values[i]).Date))
				{			
					this.SelectedVisibleDays.Add((VisibleDay)values[i]);
				}
			}

			// Callers that scroll during a selection change pass false here, because they assign
			// the range themselves.
			if (verifySelectedTimeSlotRange) this.VerifySelectedTimeSlotRange();

			//Reset the dirty flag so the UI is repainted for the new VisibleDays count and AllDayEvent renderings
			this.AllDayEventManager.Dirty = true;

			if (updateUI)
			{
                this.ControlUIElement.DirtyChildElements(false);
				this.ControlUIElement.Invalidate(true);
            }
		}
		#endregion // ReloadVisibleDays

		#region RestoreAppointmentsToPreDragPositions
		/// <summary>
		/// Cancels a drag's effect. It first removes any control-drag copies, then resets each
		/// unlocked selected appointment's start and end to the times saved in the drag data.
		/// appointmentDragData must be set, since it is used directly below.
		/// </summary>
		private void RestoreAppointmentsToPreDragPositions()
		{
			//Process control key down to verify duplicated appts are removed if necessary
			this.ProcessAppointmentDragControlKey(false);

			//Loop through selected appointments and reset them to their pre-drag start and end times/actual dates
			object[] selectedAppointments = this.CalendarInfo.SelectedAppointments.All;
			Appointment selectedAppointment = null;

			foreach (object appt in selectedAppointments)
			{
				selectedAppointment = appt as Appointment;
				if (!selectedAppointment.Locked)
				{
					AppointmentInfo appointmentInfo = this.appointmentDragData.GetAppointmentInfo(selectedAppointment);

					selectedAppointment.StartDateTime = appointmentInfo.OriginalStartDateTime;
					selectedAppointment.EndDateTime = appointmentInfo.OriginalEndDateTime;
				}
			}
		}
		#endregion // RestoreAppointmentsToPreDragPositions

		#region VerifySelectedTimeSlotRange
		/// <summary>
		/// If no visible day falls between the range's start and end dates, the range shifts by
		/// whole days to start on the first visible day, keeping its times and length. For example,
		/// a range on Mar 3 at 9:00 with Mar 10 first visible gets a span of 7 and moves to Mar 10
		/// at 9:00. The span is negative when the visible days are earlier.
		/// </summary>
		private void VerifySelectedTimeSlotRange()
		{
			bool inRange = false;

			foreach (VisibleDay day in this.VisibleDays)
			{
				if ((day.Date >= this.SelectedTimeSlotRange.StartDateTime.Date) && (day.Date <= this.SelectedTimeSlotRange.EndDateTime.Date)) 
				{
					inRange = true;
					break;
				}
			}

			if (!inRange) 
			{			
				TimeSpan span = this.VisibleDays.FirstVisibleDay.Date - this.SelectedTimeSlotRange.StartDateTime.Date;
				this.SelectedTimeSlotRange.OffsetStartAndEndDates(span.TotalDays);
			}
		}
		#endregion // VerifySelectedTimeSlotRange

		#region SetDefaultSelectedTimeSlotRange
		/// <summary>
		/// Sets a single slot at the work-day start of the first visible day's weekday. The date
		/// part is 1/1/0001, so only the time of day comes from the calendar.
		/// </summary>
		private void SetDefaultSelectedTimeSlotRange()
		{
            DateTime actualDate = this.VisibleDays.FirstVisibleDay.Date;

			DayOfWeek weekDay = this.CalendarInfo.DaysOfWeek[actualDate.DayOfWeek];
            DateTime defaultStartDateTime = new DateTime(1, 1, 1, weekDay.WorkDayStartTime.Hour, weekDay.WorkDayStartTime.Minute, 0);
			selectedTimeSlotRange = new SelectedTimeSlotRange(this, defaultStartDateTime, defaultStartDateTime.AddMinutes((int)this.TimeSlotInterval - 1));
		}
		#endregion // SetDefaultSelectedTimeSlotRange

		#region TimeSlotFromDateAndIndex
		/// <summary>
		/// Finds the time-slot element for a date and slot index by scanning the day area's
		/// DayUIElements, then that day's TimeSlotUIElements. It returns null when no element
		/// exists yet, so after a scroll callers rebuild the day area before calling. It requires a
		/// DayAreaUIElement in the element tree.
		/// </summary>
		private TimeSlotUIElement TimeSlotFromDateAndIndex(DateTime targetDate, int targetTimeSlotIndex)
		{
			Infragistics.Win.UltraWinSchedule.DayView.DayAreaUIElement dayAreaUIElement = this.ControlUIElement.GetDescendant(typeof(Infragistics.Win.UltraWinSchedule.DayView.DayAreaUIElement)) as Infragistics.Win.UltraWinSchedule.DayView.DayAreaUIElement;

			Infragistics.Win.UltraWinSchedule.DayView.DayUIElement dayUIElement = null;
			for (int i = 0; i < dayAreaUIElement.ChildElements.Count; i++) 
			{
				dayUIElement = dayAreaUIElement.ChildElements[i] as Infragistics.Win.UltraWinSchedule.DayView.DayUIElement;
				if (dayUIElement != null && dayUIElement.Date == targetDate.Date)
				{
					Infragistics.Win.UltraWinSchedule.DayView.TimeSlotUIElement timeSlotUIElement = null;
					for (int j = 0; j < dayUIElement.ChildElements.Count; j++)		
					{
						timeSlotUIElement = dayUIElement.ChildElements[j] as Infragistics.Win.UltraWinSchedule.DayView.TimeSlotUIElement;
						if (timeSlotUIElement != null && timeSlotUIElement.TimeSlotIndex  == targetTimeSlotIndex)
						{
							return timeSlotUIElement;
						}
					}
				}
			}
			return null;
		}
		#endregion // TimeSlotFromDateAndIndex
			
		#region VerifyAllDaysInSelectedTimeSlotRangeVisible
		/// <summary>
		/// If any date from the range's start to its end is not visible, the range collapses to one
		/// slot at its start time. For example, with a 30-minute interval, Mon 9:00 to Wed 10:29
		/// with Wednesday hidden becomes Mon 9:00–9:29.
		/// </summary>
		private void VerifyAllDaysInSelectedTimeSlotRangeVisible()
		{
			for (DateTime date = this.SelectedTimeSlotRange.StartDateTime.Date; date <= this.SelectedTimeSlotRange.EndDateTime.Date; date = date.AddDays(1))
			{
				if (!this.VisibleDays.Exists(date))
				{
					this.selectedTimeSlotRange = new SelectedTimeSlotRange(this, selectedTimeSlotRange.StartDateTime, selectedTimeSlotRange.StartDateTime.AddMinutes((int)this.TimeSlotInterval - 1));
					break;
				}
			}
		}
		#endregion // VerifyAllDaysInSelectedTimeSlotRangeVisible

		#region ScrollVisibleDays
		private void ScrollVisibleDays(bool forward, bool verifySelectedTimeSlotRange, bool updateUI)
		{			
			// Marks the selected-date changes below as internal, and the flag is reset before the
			// reload.
			this.selectedDaysChangeTriggeredInternally = true;
			if (forward)
			{					
				// Adds the nearest enabled date after the last visible day, then removes the first
				// visible day, keeping the number of days. For example, with weekends disabled, a
				// view ending on Friday adds Monday.
				this.CalendarInfo.SelectedDateRanges.Add(this.GetNearestEnabledDate(this.VisibleDays.LastVisibleDay.Date.AddDays(1), true));
                this.CalendarInfo.SelectedDateRanges.Remove(this.VisibleDays.FirstVisibleDay.Date);
			}
			else
			{				
                // Backward: adds the nearest enabled date before the first visible day and removes
                // the last visible day.
                this.CalendarInfo.SelectedDateRanges.Add(this.GetNearestEnabledDate(this.VisibleDays.FirstVisibleDay.Date.AddDays(-1), false));
                this.CalendarInfo.SelectedDateRanges.Remove(this.VisibleDays.LastVisibleDay.Date);

			}

			this.selectedDaysChangeTriggeredInternally = false;
			this.ReloadVisibleDays(verifySelectedTimeSlotRange, updateUI);			
		}
		#endregion // ScrollVisibleDays

		#region GetNearestEnabledDate
		/// <summary>
		/// Returns the closest selectable date from date in the given direction. newDate starts as
		/// date, so it is returned unchanged if the call leaves it untouched.
		/// </summary>
		private DateTime GetNearestEnabledDate(DateTime date, bool directionForward)
		{
			DateTime newDate = date;
			ClosestDayToReturn closestDayToReturn = directionForward? ClosestDayToReturn.Forward : ClosestDayToReturn.Backward;
			this.CalendarInfo.GetClosestSelectableDate(date, closestDayToReturn, ref newDate);

			return newDate;
		}
		#endregion // GetNearestEnabledDate

		#region ResizeAppointment
		/// <summary>
		/// Resizes the appointment held in AppointmentResizeData to follow the slot under the
		/// pointer. The slot offset from the pivot is converted to minutes and applied to the
		/// original end (bottom) or original start (top). The result is clamped so the appointment
		/// never inverts, though zero length is possible. BeforeAppointmentResized and
		/// AfterAppointmentResized are fired around the change.
		/// </summary>
		private void ResizeAppointment(SelectableTimeSlot selectableTimeSlot)
		{
			if (!AppointmentResizeData.Resizing) return;

			// Take the timeSlot.OverallPosition and get the delta between this value and our saved pivot value which
			// is originally set at what the appt being resized was saved as when initial mouse down in the non-resize area
			int timeSlotIncrements = selectableTimeSlot.OverallPosition - this.AppointmentResizeData.PivotTimeSlotOverallPosition;

			//Only fire the events when the currentSlotMovedBy deviates from the last time this method was called, otherwise this process could break
			if (timeSlotIncrements != this.AppointmentResizeData.LastTotalTimeSlotsSpanned)
			{
				if(this.AppointmentResizeData.ResizingFromBottom) //Bottom
				{
					// For example, with a 15-minute interval, an original end of 10:00 and the
					// pointer 3 slots below the pivot, the new end is 10:45. Five slots above with
					// a 9:30 start gives 8:45, which is clamped to 9:30.
					DateTime newEndDateTime = this.AppointmentResizeData.OriginalAppointmentEndTime.AddMinutes(timeSlotIncrements * (int)this.TimeSlotInterval);
					if (newEndDateTime <= this.AppointmentResizeData.OriginalAppointmentStartTime) newEndDateTime = this.AppointmentResizeData.OriginalAppointmentStartTime;

					// Returns early when nothing would change. LastTotalTimeSlotsSpanned is not
					// updated in that case.
					if (newEndDateTime == this.AppointmentResizeData.Appointment.EndDateTime) return;
				
					BeforeAppointmentResizedEventArgs te = new BeforeAppointmentResizedEventArgs(this.AppointmentResizeData.Appointment, this.AppointmentResizeData.OriginalAppointmentStartTime, newEndDateTime);
					this.FireEvent(DayViewEventIds.BeforeAppointmentResized, te);
				
					if (!te.Cancel) 
					{
						this.AppointmentResizeData.Appointment.EndDateTime = newEndDateTime;
						
						AppointmentEventArgs te2 = new AppointmentEventArgs(this.AppointmentResizeData.Appointment);
						this.FireEvent(DayViewEventIds.AfterAppointmentResized, te2);
					}
				}
				else //Top
				{
					DateTime newStartDateTime = this.AppointmentResizeData.OriginalAppointmentStartTime.AddMinutes(timeSlotIncrements * (int)this.TimeSlotInterval);
					// For the top edge, the start is clamped to the original end. For example, a
					// 9:00–10:00 appointment dragged 6 fifteen-minute slots down gives 10:30,
					// which becomes 10:00.
					if (newStartDateTime >= this.AppointmentResizeData.OriginalAppointmentEndTime) newStartDateTime = this.AppointmentResizeData.OriginalAppointmentEndTime;

					if (newStartDateTime == this.AppointmentResizeData.Appointment.StartDateTime) return;

					BeforeAppointmentResizedEventArgs te = new BeforeAppointmentResizedEventArgs(this.AppointmentResizeData.Appointment, newStartDateTime, this.AppointmentResizeData.OriginalAppointmentEndTime);
					this.FireEvent(DayViewEventIds.BeforeAppointmentResized, te);
				
					if (!te.Cancel) 
					{
						this.AppointmentResizeData.Appointment.StartDateTime = newStartDateTime;
						
						AppointmentEventArgs te2 = new AppointmentEventArgs(this.AppointmentResizeData.Appointment);
						this.FireEvent(DayViewEventIds.AfterAppointmentResized, te2);
					}
				}

				// Recorded even when a handler cancelled, so the same slot does not raise the
				// Before event again.
				this.AppointmentResizeData.LastTotalTimeSlotsSpanned = timeSlotIncrements;
			}



		}
		#endregion // ResizeAppointment

		#region GetAppointmentUIElementFromPoint
		/// <summary>
		/// Takes the deepest element at the point and walks up its parents. It returns the first
		/// appointment element, or an all-day element that represents an appointment, and null when
		/// none is found.
		/// </summary>
		private UIElement GetAppointmentUIElementFromPoint(System.Drawing.Point point)
		{			
			UIElement startingElement = this.ControlUIElement.ElementFromPoint(point);

			if (startingElement != null)
			{
				for (UIElement uiElement = startingElement; uiElement != null; uiElement = uiElement.Parent)
				{
					if (uiElement is AppointmentUIElement)		
					{
						return uiElement;
					}
					else if (uiElement is AllDayEventUIElement && ((AllDayEventUIElement)uiElement).IsAppointment)
					{
						return uiElement;
					}
				}
			}
			return null;
		}
		#endregion // GetAppointmentUIElementFromPoint

		#region GetTimeSlotUIElementFromPoint
		/// <summary>
		/// Walks up from the deepest element at the point to the first TimeSlotUIElement, and
		/// returns null when there is none.
		/// </summary>
		private Infragistics.Win.UltraWinSchedule.DayView.TimeSlotUIElement GetTimeSlotUIElementFromPoint(System.Drawing.Point point)
		{			
			UIElement startingElement = this.ControlUIElement.ElementFromPoint(point);

			if (startingElement != null)
			{
				for (UIElement uiElement = startingElement; uiElement != null; uiElement = uiElement.Parent)
				{
					if (uiElement is Infragistics.Win.UltraWinSchedule.DayView.TimeSlotUIElement)		
					{
						return (Infragistics.Win.UltraWinSchedule.DayView.TimeSlotUIElement)uiElement;
					}
				}
			}
			return null;
		}
		#endregion // GetTimeSlotUIElementFromPoint
			
		#endregion // Methods 


	}
}
