using System;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;

using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule.DayView;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// A control that displays time slots and appointments in a day-based interface.
	/// </summary>
	public partial class UltraDayView : UltraScheduleControlBase, IUltraLicensedComponent, ISelectionManager, IInPlaceTextBoxOwner, ISupportInitialize, ISilentTextBoxOwner
	{
		#region internal properties (used by UI Elements)

		/// <summary>
		/// Returns a reference to the UIElement for the passed in appointment and
		/// date combintion.
		/// </summary>
		/// <param name="appointment">An appointment that you would like an element for.</param>
		/// <param name="date">The date for which you would like to find the appointment's element.</param>
		/// <returns>Returns the AppointmentUIElement for the passed in appointment or null,
		/// if the appointment does not appear on the passed in date.</returns>
		internal UIElement GetUIElementFromAppointment(Appointment appointment, DateTime date)
		{
			DayAreaUIElement dayAreaUI = (DayAreaUIElement)ControlUIElement.GetDescendant(typeof(DayAreaUIElement));
			DayUIElement dayUI = null;
			AppointmentUIElement apptUI = null;
			int i;
			int x;
			for (i = 0; i < dayAreaUI.ChildElements.Count; i++)
			{
				dayUI = dayAreaUI.ChildElements[i] as DayUIElement;
				if (dayUI != null)
				{
					// The passed date must carry no time part, because it is compared against a
					// date-only value.
					if (dayUI.Date.Date == date)
					{
						for (x = 0; x < dayUI.ChildElements.Count; x++)
						{
							apptUI = dayUI.ChildElements[x] as AppointmentUIElement;
							if (apptUI != null)
							{
								if (apptUI.Appointment.Equals(appointment))
								{
									return apptUI;
								}
							}
						}
					}
				}
			}

			
			// Appointments not found among the timed day columns are then searched for in the
			// all-day area.
			AllDayEventAreaUIElement allDayArea = (AllDayEventAreaUIElement)ControlUIElement.GetDescendant(typeof(AllDayEventAreaUIElement));
			AllDayEventUIElement allDayUI = null;
			for (i = 0; i < allDayArea.ChildElements.Count; i++)
			{
				allDayUI = allDayArea.ChildElements[i] as AllDayEventUIElement;
				if (allDayUI != null)
				{
					if (allDayUI.AllDayEvent.Equals(appointment))
						return allDayUI;
				}

			}
			

			return null;
		}



		/// <summary>
		/// Returns the index of the starting time slot for the given appointment and date.
		/// If the given date is not the same as the appointment.StartDateTime
		/// then this method will return the index of the earliest time slot in
		/// this control.
		/// </summary>
		/// <param name="appointment"></param>
		/// <param name="date"></param>
		/// <returns></returns>
		internal int GetStartingTimeSlotIndexForAppointmentOnDate(Appointment appointment, DateTime date)
		{
			if (appointment.StartDateTime.Date != date)
				return 0;
			return this.TimeSlots.GetTimeSlotFromTime(appointment.StartDateTime);
		}

		
		/// <summary>
		/// Returns the index of the last time slot occupied by the given appointment on the given date.
		/// If the given date is not the same as appointment.EndDateTime.Date
		/// the this method will return the last time slot index in this control.
		/// </summary>
		/// <param name="appointment"></param>
		/// <param name="date"></param>
		/// <returns></returns>
		internal int GetEndingTimeSlotIndexForAppointmentOnDate(Appointment appointment, DateTime date)
		{
			if (appointment.EndDateTime.Date != date )
				return this.TotalTimeSlots - 1;
			// A zero-length appointment ends in the slot at its own time; otherwise the end minute
			// itself belongs to the next slot, so one minute is taken off. Example: with 30-minute
			// slots, an end at 10:00 lands in the 9:30 slot.
			if (appointment.StartDateTime == appointment.EndDateTime)
				return this.TimeSlots.GetTimeSlotFromTime(appointment.EndDateTime);

			// get the actual time slot occupied by the end time of the appointment.
			return this.TimeSlots.GetTimeSlotFromTime(appointment.EndDateTime.AddMinutes(-1));
		}


		/// <summary>
		/// Returns the DateTime that serves as the starting point for the given appointment for the the given date.
		/// If the appointment's StartDateTime does not take place on the given date then this method will
		/// return a date which specifies the earliest hour and minute of the given date.
		/// </summary>
		/// <param name="appointment"></param>
		/// <param name="date"></param>
		/// <returns></returns>
		internal DateTime GetStartingDateTimeForAppointmentOnDay(Appointment appointment, DateTime date)
		{
			if (appointment.StartDateTime.Date != date)
				return UltraCalendarInfo.ForceEarliestTimeOfDay(date);
			return appointment.StartDateTime;
		}


		/// <summary>
		/// Returns the DateTime that serves as the ending point for the given appointment for the the given date.
		/// If the appointment's EndDateTime does not take place on the given date then this method will
		/// return a date which specifies the last hour and minute of the given date.
		/// </summary>
		/// <param name="appointment"></param>
		/// <param name="date"></param>
		/// <returns></returns>
		internal DateTime GetEndingDateTimeForAppointmentOnDay(Appointment appointment, DateTime date)
		{

			if (appointment.EndDateTime.Date != date)
				return UltraCalendarInfo.ForceLatestTimeOfDay(date);
			return appointment.EndDateTime;
		}


		/// <summary>
		/// Scrolls the DaysArea UIElement up or down so that the given appointment is visible in the given date's
		/// day range, if the appointment only takes up portions of the day range.
		/// </summary>
		/// <param name="appointment">Represents the appointment that should be scrolled into view.</param>
		/// <param name="date">Represents the day's range in which the appointment should be visible.</param>
		/// <returns>True, if the DaysArea got scrolled so that the appointment is visible.</returns>
		internal bool ScrollAppointmentIntoView(Appointment appointment, DateTime date)
		{
			// Appointments shown in the all-day area are not placed in time slots, so there is
			// nothing to scroll; IsAppointmentInView treats them as always visible for the same
			// reason.
			if (DisplayAppointmentInAllDayEventArea(appointment))
				return false;

			int startPos = this.GetStartingTimeSlotIndexForAppointmentOnDate(appointment, date);

			// Scrolls only when the start slot is off screen, and the first visible index is
			// capped so the view never scrolls past the last full page of slots.
			if (startPos < this.firstVisibleTimeSlotIndex || startPos > this.LastVisibleTimeSlotIndex)
			{
				this.FirstVisibleTimeSlotIndex = Math.Min(this.LargestAllowableFirstVisibleTimeSlotIndex, startPos);
				return true;
			}
			return false;
		}


		/// <summary>
		/// Scrolls the DaysAreaUIElement down (by using a negative numberOfTimeSlots)
		/// or up (by using a positive numberOfTimeSlots) the number of time
		/// slots specified in numberofTimeSlots, if possible.
		/// </summary>
		/// <param name="numberOfTimeSlots">The number of time slots to scroll down or up.</param>
		internal void ScrollBy(int numberOfTimeSlots)
		{
			int originalVal = this.FirstVisibleTimeSlotIndex;
			this.FirstVisibleTimeSlotIndex += numberOfTimeSlots;
			// Scrollbar metrics are reset only when the property setter actually changed the
			// value, which it may not do when the request is out of range.
			if (this.FirstVisibleTimeSlotIndex != originalVal)
				this.ResetScrollbarMetrics();
		}


		/// <summary>
		/// Returns True, if the given appointment's starting time and ending time falls
		/// anywhere within the visible time slots for the given date's DayUIElement.
		/// </summary>
		/// <param name="appointment">Represents the appointment for which you want to info.</param>
		/// <param name="date">The date's DayUIElement against which to test the current visible slots.</param>
		/// <returns>True, if the given appointment is at least partially visible in the given date's DayUIElement.</returns>
		internal bool IsAppointmentInView(Appointment appointment, DateTime date)
		{
			if (DisplayAppointmentInAllDayEventArea(appointment))
				return true;

			int startPos = this.GetStartingTimeSlotIndexForAppointmentOnDate(appointment, date);
			return (startPos >= this.firstVisibleTimeSlotIndex &&
				startPos <= this.LastVisibleTimeSlotIndex);
		}


		/// <summary>
		/// Destroys the tooltip.  Called when mouse enters an element or when
		/// mouse-up processed
		/// </summary>
		internal void HideAppointmentToolTip()
		{
			if (this.toolTip != null)
			{
				this.toolTip.Hide();
				this.toolTip.Dispose();
				this.toolTip = null;
			}
		}

		/// <summary>
		/// Shows the tooltip.  displayRect is used determine where the tooltip appears
		/// and when automatic dismissal occurs
		/// </summary>
		/// <param name="appointment"></param>
		/// <param name="displayRect"></param>
		internal void DisplayAppointmentToolTip(Appointment appointment, Rectangle displayRect)
		{
			// Make sure we are not dragging an appointment. If this is the case, it is very possible that a mouse enter action will occur in 
			// BeforeAppointmentToolTipDisplayed.This can happen, for example, if you increase the duration of an appointment by dragging the
			// bottom of it down. If this happens, we could end up in an infinite loop as the appointment keeps getting bigger and bigger when dragging.
			if (this.appointmentDragData != null)
			{
				return;
			}

			// Don't show tooltip if the editor is active or pending.
			if (this.InPlaceApptEditManager.EditIsPending || this.InPlaceApptEditManager.EditInProgress)
				return;

			// Instead of display the Appointment's Subject only, display the Appointment's TimeSpan and Subject
			// in the tooltip.
			string toolTip = UltraScheduleControlBase.GetAppointmentToolTipText(appointment);

			BeforeAppointmentToolTipDisplayedEventArgs e = new BeforeAppointmentToolTipDisplayedEventArgs(appointment, toolTip );

			this.FireEvent( DayViewEventIds.BeforeAppointmentToolTipDisplayed, e );

			if (e.Cancel)
				return;

			this.ToolTip.ToolTipText = e.ToolTipText;

			// We want to style the ToolTip to look like a normal ToolTip.
			//
			this.ToolTip.BackColor = System.Drawing.SystemColors.Info;
			this.ToolTip.ForeColor = System.Drawing.SystemColors.InfoText;
			this.ToolTip.InitialDelay = 750;
			// An AutoPopDelay of zero leaves the dismissal to the display rectangle passed to
			// Show.
			this.ToolTip.AutoPopDelay = 0;
			this.ToolTip.BorderStyle = ToolTipBorderStyle.FixedSingle;

			try
			{
				// FindForm can fail when the control is not yet on a form; the tooltip then simply
				// has no owner.
				this.ToolTip.Owner = this.FindForm();
			}
			catch { }

			// Set the font of the ToolTip to match the font of this control.
			System.Drawing.Font font = new System.Drawing.Font( AppointmentUIElement.FONT_NAME, AppointmentUIElement.FONT_SIZE );
			this.ToolTip.Font = font;
			// The font is disposed right after assignment, so the tooltip is relied on to hold its
			// own copy of it.
			font.Dispose();

			//Show it.
			// We need the location where we show the tool tip to be on screen. So we get the screen
			// coordinates of the display rectangle top-left corner before we show the tool tip.
			Point ctrlScreenPoint = PointToScreen(new Point(displayRect.X, displayRect.Y));
			displayRect.X = ctrlScreenPoint.X;
			displayRect.Y = ctrlScreenPoint.Y;
			this.ToolTip.Show( displayRect );
		}

		/// <summary>
		/// Returns true if the state specified on the passed in argument
		/// is the current state of this calendar.
		/// </summary>
		/// <param name="state"></param>
		/// <returns></returns>
		internal bool IsStateActive(UltraDayViewState state)
		{
			// All flags in the passed state must be set, so a combined state only counts as active
			// when every part is.
			return (this.CurrentState & state) == state;
		}



		/// <summary>
		/// Returns a pointer to the TimeSlotUIElement that is closest to the
		/// specified point. The function traverses the UIElement hierarchy
		/// starting with the root, and ending at the TimeSlotAreaUIElement,
		/// at which point it iterates the UIElement's children comparing the
		/// distance from the given point to the distances as calculated
		/// for the TimeSlotUIElements.
		/// If the restrictPoint is set to false, then a point that appears outside
		/// of the intersection of the TimeSlotArea and the DayArea is
		/// restricted to the closest point that is part of that intersection
		/// and the DayUIElement and TimeSlotUIElement are calculated based
		/// on that adjusted point value. If the restrictPoint is set to true
		/// then the method will return null when there's no intersection
		/// between the TimeSlotArea and the DayArea.
		/// </summary>
		/// <param name="point"></param>
		/// <param name="restrictPointToTimeSlotArea"></param>
		/// <returns>A reference to the closest TimeSlotUIElement. If no appropriate
		/// TimeSlotUIElement was found then a null reference is returned.</returns>
		internal TimeSlotUIElement TimeSlotNearestPoint(Point point, bool restrictPointToTimeSlotArea)
		{
            int indexOffset;
			int i;
			
			DayAreaUIElement dayAreaUI = (DayAreaUIElement)ControlUIElement.GetDescendant(typeof(DayAreaUIElement));
			if (dayAreaUI == null)
			{
				return null;
			}
			DayUIElement dayUI = this.DayNearestPoint(point);
			if (dayUI == null)
			{
				return null;
			}
			Rectangle intersection;
			// if we are currently trying to drag an appointment, then the method will return the closest
			// time slot that intersects below the DayUIElement passed as a parameter.
			if (restrictPointToTimeSlotArea)
			{
				// While dragging, the point must fall inside the day area's rows and left of the
				// scrollbar, otherwise no slot is returned.
				intersection = ControlUIElement.RectInsideBorders;
				intersection.Width -= this.ScrollBarWidth;
				intersection.Y = dayAreaUI.RectInsideBorders.Y;
				intersection.Height = dayAreaUI.RectInsideBorders.Height;
				
				if (!intersection.Contains(point))
					return null;
			}

			indexOffset = -1;
			for (i = 0; i < dayUI.ChildElements.Count; i++)
			{	
				if (dayUI.ChildElements[i].GetType() == typeof(TimeSlotUIElement))
				{
					indexOffset++;

					// Points above the first slot snap to it and points below the last visible
					// slot snap to that one, so a drag past either edge still targets a slot.
					if (indexOffset == 0)
					{
						if (point.Y < dayUI.ChildElements[i].Rect.Top)
						{
							return (TimeSlotUIElement)dayUI.ChildElements[i];
						}
					}
					if (indexOffset == this.TotalVisibleTimeSlots - 1)
					{
						if (point.Y > dayUI.ChildElements[i].Rect.Bottom)
						{
							return (TimeSlotUIElement)dayUI.ChildElements[i];
						}
					}
					if (point.Y < dayUI.ChildElements[i].Rect.Top)
						continue;
					
					if (point.Y > dayUI.ChildElements[i].Rect.Bottom)
						continue;
					
					return (TimeSlotUIElement)dayUI.ChildElements[i];
				}	
			}
			return null;
		}

		#endregion internal properties (used by UI Elements)

		#region Methods

		/// <summary>
		/// Clears all (or optionally some) selections.
		/// </summary>
		private void ClearSelections(bool repaint,
									 bool clearTimeSlotSelections,
									 bool clearVisibleDaySelections,
									 bool clearAppointmentSelections,
									 bool clearHolidaySelections)
		{
			if (clearVisibleDaySelections && this.SelectedVisibleDays.Count > 0)
			{
				this.SelectedVisibleDays.Clear();
				if (repaint)
				{
					ControlUIElement.GetDescendant(typeof(HeadingAreaUIElement)).Invalidate(true);
				}
			}

			if (clearAppointmentSelections)
			{
				// Any in-place edit is ended before the appointment selection is cleared, so no
				// edit is left open on a deselected appointment.
				this.InPlaceApptEditManager.EndCurrentEdit(true);

				if (this.CalendarInfo.SelectedAppointments.Count > 0)
				{
					this.CalendarInfo.SelectedAppointments.Clear();
					if (repaint)
					{
						ControlUIElement.GetDescendant(typeof(DayAreaUIElement)).Invalidate(true);
					}
				}
			}

			if (clearTimeSlotSelections && this.selectedTimeSlotRange != null)
			{
				this.selectedTimeSlotRange = null;
				if (repaint)
				{
					ControlUIElement.GetDescendant(typeof(DayAreaUIElement)).Invalidate(true);
				}
			}

			if (clearHolidaySelections && this.CalendarInfo.SelectedHolidays.Count > 0)
			{
				this.CalendarInfo.SelectedHolidays.Clear();

				if (repaint)
				{
					ControlUIElement.GetDescendant(typeof(DayAreaUIElement)).Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Returns a pointer to the DayUIElement that is visually
		/// closest to the given point. The DayAreaUIElement's children
		/// are iterated until an appropriate DayUIElement is found.
		/// Appropriate, in this context, means that the given
		/// point is within the horizontal boundaries of the DayUIElement.
		/// If no DayUIElement is found at all then a null reference is returned.
		/// </summary>
		/// <param name="point"></param>
		/// <returns>A reference to the DayUIElement that is closest to the given
		/// point. Note that if the X value of the given point does not intersect
		/// any DayUIElement's horizontal range then a null reference will be returned.</returns>
		private DayUIElement DayNearestPoint(Point point)
		{
			DayAreaUIElement dayAreaUI = (DayAreaUIElement)ControlUIElement.GetDescendant(typeof(DayAreaUIElement));
			if (dayAreaUI != null)
			{
				DayUIElement dayUI = null;
				for (int i = 0; i < dayAreaUI.ChildElements.Count; i++)
				{
					dayUI = dayAreaUI.ChildElements[i] as DayUIElement;
					if (dayUI != null)
					{
						// Points left of the first day or right of the last child snap to those
						// days; the last check only applies when the last child is a day element.
						if (i == 0)
						{
							if (point.X < dayUI.Rect.Left)
							{
								return dayUI;
							}
						}
						if (i == dayAreaUI.ChildElements.Count - 1)
						{
							if (point.X > dayUI.Rect.Right)
							{
								return dayUI;
							}
						}
						if (dayUI.IsXCoordinateInElement(point.X))
						{
							return dayUI;
						}
					}
				}
			}
			return null;
		}

		
		/// <summary>
		/// Dragging appointments with the mouse entry point. Drag detection,
		/// done by MouseProc, calls this method. This method determines on which element
		/// the user has currently placed the mouse, and based on that information calls
		/// the appropriate dragging methods that will update the appointments contained
		/// in this.AppointmentDragData.
		/// </summary>
		private void DragAppointments(MouseMessageInfo msginfo)
		{
			//Remove any existing tooltips
			this.HideAppointmentToolTip();

			bool inAllDayArea = false;
			AllDayEventAreaUIElement allDayArea =
				this.ControlUIElement.GetDescendant(typeof(AllDayEventAreaUIElement))
				as AllDayEventAreaUIElement;

			if (allDayArea != null &&
				allDayArea.PointInElement(new Point( msginfo.X, msginfo.Y )))
			{
				inAllDayArea = true;
			}


			// depending on where the user has the mouse, call the appropriate method
			// that will drag the appointments to that day and time elements:
			if (inAllDayArea)
			{
				this.DragAppointmentsIntoAllDayEventArea(msginfo);
			}
			else
			{
				this.DragAppointmentsToTimeSlot(msginfo);
			}
		}


		/// <summary>
		/// Dragging appointments into the all day event area. Called from
		/// DragAppointments, this method handles updating the appointments
		/// contained in the this.AppointmentDragData into the all day
		/// event area.
		/// </summary>
		private void DragAppointmentsIntoAllDayEventArea(MouseMessageInfo msginfo)
		{
			DayUIElement dayUI = this.DayNearestPoint(new Point(msginfo.X, msginfo.Y));

			this.appointmentDragData.ReceivedInitialTimeSlotDrag = false;

			// Re-entering the same day does nothing, so events fire only once for each day the
			// mouse crosses.
			if (this.appointmentDragData.LastAllDayEventAreaDragDate.Date == dayUI.Date)
			{
				Debug.WriteLineIf(debugging,"Done dragging appointments to all day event area");
				return;
			}

			// Fire events to report drag
			//
			CancelableAppointmentsEventArgs e1 = new CancelableAppointmentsEventArgs( this.CalendarInfo.SelectedAppointments.SelectedAppointmentsArray );

			this.FireEvent( DayViewEventIds.BeforeAppointmentsMoved, e1 );

			// A listener may cancel, or may end the drag from inside the event, so the drag state
			// is checked again before anything is moved.
			if ( e1.Cancel == true || this.IsStateActive( UltraDayViewState.DraggingAppointments ) == false )
				return;

			Debug.WriteLineIf( debugging, "Dragging appointments into all day event area." );

			bool primaryIsInAllDayArea = this.DisplayAppointmentInAllDayEventArea(this.appointmentDragData.PrimaryAppointment);
			TimeSpan timeSpanDraggingOffset = new TimeSpan(0);
			if (primaryIsInAllDayArea)
				timeSpanDraggingOffset = dayUI.Date - this.appointmentDragData.PrimaryAppointment.StartDateTime.Date;
			object[] appts = this.CalendarInfo.SelectedAppointments.All;
			Appointment appt = null;
			
			for (int i = 0; i < appts.Length; i++)
			{
				appt = appts[i] as Appointment;

				Debug.WriteLineIf(debugging, "Dragging appt " + appt.Subject + " to visible days: ");


				if (!appt.Locked)
				{
					AppointmentInfo apptInfo = this.appointmentDragData.GetAppointmentInfo(appt);

					// Appointments already shown in the all day event area are shifted
					// by the same number of days as the primary appointment.
					bool apptIsInAllDayArea = this.DisplayAppointmentInAllDayEventArea(appt);
					// Appointments already in the all-day area keep their shape and move by the
					// same number of days as the primary appointment, which is zero when the
					// primary itself is not an all-day item.
					if ( apptIsInAllDayArea )
					{
						appt.OffsetStartTime( timeSpanDraggingOffset );
					}
					else
					{
						// Timed appointments become all-day items placed at midnight of the last
						// date they were explicitly dragged over, keeping their original duration;
						// DatesAdjusted records that their dates changed.
						appt.AllDayEvent = true;
						// when an appointment is dragged into the all day event area,
						// it is moved to the last date it was explicitly dragged over.
						if (appt.StartDateTime.Date != apptInfo.LastExplicitDate.Date)
						{
							appt.StartDateTime = new DateTime(apptInfo.LastExplicitDate.Year,
								apptInfo.LastExplicitDate.Month,
								apptInfo.LastExplicitDate.Day,
								0, 0, 0);
							TimeSpan dt = apptInfo.OriginalEndDateTime - apptInfo.OriginalStartDateTime;
							appt.EndDateTime = appt.StartDateTime.Add(dt);
							apptInfo.DatesAdjusted = true;
						}
					}
					apptInfo.LastExplicitDate = appt.StartDateTime.Date;
				}
            }
			this.UIElement.DirtyChildElements(false);
			this.UIElement.Invalidate(true);

			// Fire events to report drag
			//
			AfterAppointmentsMovedEventArgs e2 = new AfterAppointmentsMovedEventArgs( this.CalendarInfo.SelectedAppointments.SelectedAppointmentsArray );

			this.FireEvent( DayViewEventIds.AfterAppointmentsMoved, e2 );

			// A listener of the after event may end the drag, in which case the drag data must not
			// be updated further.
			if ( this.IsStateActive( UltraDayViewState.DraggingAppointments ) == false )
				return;

			this.appointmentDragData.LastAllDayEventAreaDragDate = dayUI.Date;


			DayUIElement lastDragDayUI = (DayUIElement)this.appointmentDragData.LastTimeSlot.
				GetAncestor(typeof(DayUIElement));
			// we are now going to dragging the last selected appointment but
			// from the all day event area element now, we need to make sure
			// that we reassign the Last selected time slot so that our selected
			// appointments can look at it.
			if (lastDragDayUI.Date != dayUI.Date)
			{
				TimeSlotUIElement timeSlotUI;
				int timeSlotChildIndex;

				timeSlotUI = null;
				for (timeSlotChildIndex = 0; timeSlotChildIndex < dayUI.ChildElements.Count; timeSlotChildIndex++)
				{
					timeSlotUI = dayUI.ChildElements[timeSlotChildIndex] as TimeSlotUIElement;
					if (timeSlotUI != null)
					{
						if (timeSlotUI.TimeSlotIndex == this.appointmentDragData.LastTimeSlot.TimeSlotIndex)
						{
							this.appointmentDragData.LastTimeSlot = timeSlotUI;
							return;
						}
					}
				}
			}
		}


		/// <summary>
		/// Called anytime visible days are used to determine which UIElements to draw.
		/// This makes sure that the days that take up fractions of pixels - because the
		/// count of the days does not divide evenly into them - are distributed evenly
		/// between the days.
		/// </summary>
		private void EnsureDayExtraWidthUpdated()
		{
			// Recalculated only when the day count or the control width has changed since the last
			// pass.
			if ((this.dayExtraWidthBasedOnCount != this.VisibleDays.Count) ||
				(this.dayExtraWidthBasedOnControlWidth != this.ControlUIElement.RectInsideBorders.Width))
			{
				for (int i = 0; i < VisibleDaysCollection.MAX_VISIBLE_DAYS; i++)
				{
					this.dayExtraWidth[i] = 0;
				}
				
				int remainder = 0;
				if (this.VisibleDays.Count > 0)
				{
					// Leftover pixels are given one each to the first days. Example: a width of
					// 703 across 7 days gives 100 each, with the first 3 days 101 wide.
					remainder = this.DayAreaWidth % this.VisibleDays.Count;
				}
				if (remainder > 0)
				{
					for (int i = 0; i < remainder; i++)
					{
						this.dayExtraWidth[i] = 1;
					}
				}
				this.dayExtraWidthBasedOnCount = visibleDays.Count;
				this.dayExtraWidthBasedOnControlWidth = this.ControlUIElement.RectInsideBorders.Width;

			}
		}

		/// <summary>
		/// Called whenever a list of selected appointments is returned from the Appointments property.
		/// Checks whether the specified primary appointment is first in the list and if not swaps it
		/// with the first appointment.
		/// </summary>
		/// <param name="selectedAppts">list of appointments selected.</param>
		/// <param name="primaryAppointment"></param>
		private void EnsurePrimaryAppointmentIsFirst(ref object[] selectedAppts, Appointment primaryAppointment)
		{
			// Swaps the primary appointment into position 0 and its former occupant into the
			// primary's old place; an array with no match is left as it is. The array must not be
			// empty.
			if (((Appointment)selectedAppts[0]).Equals( primaryAppointment ) == true)
				return;

			Appointment firstAppt = selectedAppts[0] as Appointment;
			for (int i = 1; i < selectedAppts.Length; i++)
			{
				if (((Appointment)selectedAppts[i]).Equals(primaryAppointment ) == true )
				{
					selectedAppts[i] = firstAppt;
					selectedAppts[0] = primaryAppointment;
				}
			}
		}



		/// <summary>
		/// Called when this class processes the key command VK_DOWN.
		/// </summary>
		/// <param name="shift"></param>
		/// <param name="control"></param>
		/// <returns></returns>
		private bool PerformActionNextTimeSlot(bool shift, bool control)
		{
			// Dynamic time slot label width change.
			//
			this.VerifyAllDaysInSelectedTimeSlotRangeVisible();

			int i = this.SelectedTimeSlotRange.EndDateTimeSlotIndexAsSelectedByUser;

			this.selectingTimeSlots = true;

			if (this.CalendarInfo.SelectedAppointments.Count == 0)
			{
				// With no appointment selected and the user at the last slot there is nowhere to
				// move, so the slot is only scrolled into view and false reports that the key was
				// not consumed; selectingTimeSlots is reset first because this path returns early.
				if (i < this.TotalTimeSlots - 1)
				{
					this.EnsureTimeSlotVisible(i + 1, false);
				}
				else
				{
					// Always ensure the time slot is visible
					EnsureTimeSlotVisible(i, false);
					this.selectingTimeSlots = false;
					return false;
				}
			}

			if (!shift)
			{
				this.timeSlotPivot = null;
			}

			// first, get the current time slot for the DateTime:
			TimeSlotUIElement timeSlotUI = TimeSlotFromDateAndIndex(
				this.SelectedTimeSlotRange.EndDateTimeAsSelectedByUser.Date,
				i + 1);
			// No slot element exists for the next index, which happens when the target lies
			// outside the generated slot elements. With an appointment selected the target is
			// derived from the pivot appointment's end time relative to the first visible slot's
			// end time. Example: interval 30, first visible index 16 ending 8:30, appointment
			// ending 10:00 gives 90 / 30 + 1 = 4, so index 20.
			if (timeSlotUI == null && this.CalendarInfo.SelectedAppointments.Count > 0)
			{
                Appointment lastAppointment = this.appointmentPivot;

				int interval = (int)this.TimeSlotInterval;
				DateTime nd = new DateTime(lastAppointment.EndDateTime.Year, 
					lastAppointment.EndDateTime.Month, 
					lastAppointment.EndDateTime.Day, 
					this.FirstVisibleTimeSlot.EndTime.Hour, 
					this.FirstVisibleTimeSlot.EndTime.Minute,
					0);
				TimeSpan difference = lastAppointment.EndDateTime.Subtract(nd);
				int numberOfMinutes = (int)difference.TotalMinutes;
				int index = this.FirstVisibleTimeSlotIndex + (numberOfMinutes / interval) + 1;
				// A zero-length appointment occupies the slot at its time rather than the one
				// before it, so the index is pushed one further when it is more than one slot past
				// the first visible slot.
				if (lastAppointment.StartDateTime == lastAppointment.EndDateTime)
				{
					if ((index - this.FirstVisibleTimeSlotIndex) > 1)
						index++;
				}
				timeSlotUI = this.TimeSlotFromDateAndIndex(lastAppointment.EndDateTime,
					index);
				this.EnsureTimeSlotVisible(index, false);
			}
			SelectableTimeSlot sts = null;

			if (timeSlotUI != null)
				sts = (SelectableTimeSlot)timeSlotUI.SelectableItem;
			if (sts != null)
			{
				ISelectionStrategy selectionStrategy = new SelectionStrategyContiguous(this);
				selectionStrategy.ProcessKeyBoardItem(sts, shift, control);
			}
			this.selectingTimeSlots = false;

			return true;
		}


		/// <summary>
		/// Called when this control needs to process the key command VK_UP.
		/// </summary>
		/// <param name="shift"></param>
		/// <param name="control"></param>
		/// <returns></returns>
		private bool PerformActionPreviousTimeSlot(bool shift, bool control)
		{

			// Dynamic time slot label width change.
			//
			this.VerifyAllDaysInSelectedTimeSlotRangeVisible();

			int i = this.SelectedTimeSlotRange.EndDateTimeSlotIndexAsSelectedByUser;

			this.selectingTimeSlots = true;

			if (this.CalendarInfo.SelectedAppointments.Count == 0)
			{
				if (i > 0)
				{
					this.EnsureTimeSlotVisible(i - 1, false);
				}
				else
				{
					// Always ensure the time slot is visible
					EnsureTimeSlotVisible(i, false);
					this.selectingTimeSlots = false;
					return false;
				}	
			}

			if (!shift)
			{
				this.timeSlotPivot = null;
			}

			TimeSlotUIElement timeSlotUI = TimeSlotFromDateAndIndex(
				this.SelectedTimeSlotRange.EndDateTimeAsSelectedByUser.Date,
				i - 1);
            // Same fallback as for the down key, but measured from the pivot appointment's start
            // time and without the extra + 1, so the target is the slot at the start rather than
            // past the end. Example: interval 30, first visible slot ending 8:30 at index 16,
            // appointment starting 9:30 gives 60 / 30 = 2, so index 18.
            if (timeSlotUI == null && this.CalendarInfo.SelectedAppointments.Count > 0)
			{
                Appointment lastAppointment = this.appointmentPivot;

				int interval = (int)this.TimeSlotInterval;
				DateTime nd = new DateTime( lastAppointment.StartDateTime.Year,
					lastAppointment.StartDateTime.Month,
					lastAppointment.StartDateTime.Day,
					this.FirstVisibleTimeSlot.EndTime.Hour,
					this.FirstVisibleTimeSlot.EndTime.Minute,
					0);
				TimeSpan difference = lastAppointment.StartDateTime.Subtract(nd);
				int numberOfMinutes = (int)difference.TotalMinutes;
				int index = this.FirstVisibleTimeSlotIndex + (numberOfMinutes / interval);
				timeSlotUI = this.TimeSlotFromDateAndIndex(lastAppointment.StartDateTime, index);
				this.EnsureTimeSlotVisible(index, false);
			}
			SelectableTimeSlot sts = null;
			if (timeSlotUI != null)
				sts = (SelectableTimeSlot)timeSlotUI.SelectableItem;
			if (sts != null)
			{
				ISelectionStrategy selectionStrategy = new SelectionStrategyContiguous(this);
				selectionStrategy.ProcessKeyBoardItem(sts, shift, control);
			}
			this.selectingTimeSlots = false;

			return true;
		}



		/// <summary>
		/// Called when this control needs to process the key command VK_RIGHT.
		/// </summary>
		/// <param name="shift"></param>
		/// <param name="control"></param>
		/// <returns></returns>
		private bool PerformActionSameTimeSlotNextDay(bool shift, bool control)
		{
			// Dynamic time slot label width change.
			//
			this.VerifyAllDaysInSelectedTimeSlotRangeVisible();

			DayAreaUIElement dayAreaUI;

			int timeSlotIndex;
			if (shift == true)
			{
				// if we are at the last visible days and the user is still
				// to the right edge of the SelectedTimeSlotRange, then change our
				// current slection - if we are at it, and move it the size of our
				// day window, so that we can select time slots in the next visible days.
				if (this.SelectedTimeSlotRange.StartDateTime.Date == this.VisibleDays.FirstVisibleDay.Date &&
					this.SelectedTimeSlotRange.EndDateTime.Date == this.VisibleDays.LastVisibleDay.Date)
				{
					SelectedTimeSlotRange updatedRange = new SelectedTimeSlotRange(this,
						this.SelectedTimeSlotRange.StartDateTime,
						this.SelectedTimeSlotRange.StartDateTime.AddMinutes((int)this.TimeSlotInterval - 1));

					updatedRange.OffsetStartAndEndDates(1);

					BeforeTimeSlotSelectionChangedEventArgs e = new BeforeTimeSlotSelectionChangedEventArgs(this.selectedTimeSlotRange, updatedRange);

					this.FireEvent( DayViewEventIds.BeforeTimeSlotSelectionChanged, e );

					if ( e.Cancel == false )
					{
						this.selectedTimeSlotRange = updatedRange;
						this.ScrollVisibleDays(true, false, false);
						// The pivot moves with the range so a later shift-extend measures from the
						// same relative slot.
						if (timeSlotPivot != null)
							timeSlotPivot.OffsetTimeSlot(1);

						this.FireEvent( DayViewEventIds.AfterTimeSlotSelectionChanged, new EventArgs() );

						this.UIElement.DirtyChildElements();
						return true;
					}
					else
						return false;
				}
				else if (this.SelectedTimeSlotRange.EndDateTimeAsSelectedByUser.Date == this.VisibleDays.LastVisibleDay.Date)
				{
					this.ScrollVisibleDays(true, false, false);
					dayAreaUI = (DayAreaUIElement)this.ControlUIElement.GetDescendant(typeof(DayAreaUIElement));
					dayAreaUI.DirtyChildElements(false);
					dayAreaUI.VerifyChildElements(true);
				}
				// we need to determine which time slot we are pointing to - using the end date time as selected by the user and
				// the next visible day's start:
				DateTime nextSelectionEndDate = this.SelectedTimeSlotRange.EndDateTimeAsSelectedByUser.AddDays(1);
				timeSlotIndex = this.SelectedTimeSlotRange.EndDateTimeSlotIndexAsSelectedByUser;
				TimeSlotUIElement timeSlotUI = TimeSlotFromDateAndIndex(nextSelectionEndDate.Date, timeSlotIndex);
				if (timeSlotUI != null)
				{
					SelectableTimeSlot selectableTimeSlot = (SelectableTimeSlot)timeSlotUI.SelectableItem;
					if (selectableTimeSlot != null)
					{
						ISelectionStrategy selectionStrategy = new SelectionStrategyContiguous(this);
						selectionStrategy.ProcessKeyBoardItem(selectableTimeSlot, shift, control);
					}
				}
			}
			else
			{

				// Without shift the whole range moves one day. The clone is offset so the event
				// can compare old and new ranges, and the current range stays unchanged if the
				// move is cancelled.
				SelectedTimeSlotRange updatedRange = selectedTimeSlotRange.Clone();
				updatedRange.OffsetStartAndEndDates(1);

				BeforeTimeSlotSelectionChangedEventArgs e = new BeforeTimeSlotSelectionChangedEventArgs(this.selectedTimeSlotRange, updatedRange);
				this.FireEvent( DayViewEventIds.BeforeTimeSlotSelectionChanged, e );

				if (e.Cancel == false)
				{
					// The check reads the range before it is replaced, so the visible days scroll
					// only when the old end sits on the last visible day.
					if (this.SelectedTimeSlotRange.EndDateTime.Date == this.VisibleDays.LastVisibleDay.Date)
						this.ScrollVisibleDays(true, false, false);

					this.selectedTimeSlotRange = updatedRange;
					if (timeSlotPivot != null)
						timeSlotPivot.OffsetTimeSlot(1);

					this.FireEvent( DayViewEventIds.AfterTimeSlotSelectionChanged, new EventArgs() );
				}
				else
					return false;

			}
			this.UIElement.DirtyChildElements();

			return true;
		}

		#endregion Methods
	}
}
