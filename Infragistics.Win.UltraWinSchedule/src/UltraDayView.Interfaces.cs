/*
 * Handles the day view's selection, drag, in-place editing and initialization callbacks, and
 * lazily creates the helper objects they use. Selection covers four kinds of item: time slots,
 * visible days, appointments and holidays. Each kind has its own pivot field, which SetPivotItem
 * writes and SelectRange, GetPivotItem and ItemNearestPoint read. Time slot items carry a Type
 * that sends them either to selected-range updates or to ResizeAppointment. An appointment drag
 * runs OnDragStart, then OnDragMove, then OnDragEnd, all through appointmentDragData. OnMouseUp
 * resets the per-gesture flags and may begin in-place editing of a single selected appointment.
 */
using System;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinSchedule.DayView;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// UltraDayView control.
	/// </summary>
	public partial class UltraDayView : UltraScheduleControlBase, Infragistics.Shared.IUltraLicensedComponent,
		ISelectionManager, IInPlaceTextBoxOwner, ISupportInitialize, ISilentTextBoxOwner
	{
		#region Private Properties

		/// <summary>
		/// Cap on all-day event rows; being static readonly rather than const, the value is read at
		/// run time instead of being copied into callers at compile time.
		/// </summary>
		internal static readonly int MAX_ALL_DAY_EVENT_ROWS		 	= 16;
		internal static readonly int DEFAULT_ALL_DAY_EVENT_AREA_HEIGHT = 25;

		#endregion //Private Properties

		#region Internal Properties

		/// <summary>
		/// Created on first access so the property never returns null; OnMouseUp,
		/// DoDragScrollVertical and DoesDragNeedScrollVertical read Resizing or call EndResize on
		/// it without a null check.
		/// </summary>
		internal AppointmentResizeData AppointmentResizeData
		{
			get{ if (this.apptResizeData == null) this.apptResizeData = new AppointmentResizeData(); return this.apptResizeData; }
		}

		internal Cursor DragCursor
		{
			get
			{
				// Loaded once from a manifest resource scoped to UltraDayView's namespace, then
				// cached; the stream is closed once the Cursor constructor has read it.
				if (this.dragCursor == null)
				{
					Type t = typeof(UltraDayView);
					System.IO.Stream s = t.Module.Assembly.GetManifestResourceStream(t, "DRAGMOVE.CUR");
					this.dragCursor = new Cursor(s);
					s.Close();

				}
				return this.dragCursor;
			}
		}

		/// <summary>
		/// Same lazy resource load as DragCursor; OnDragStart shows this cursor when Control is
		/// held as the drag begins.
		/// </summary>
		internal Cursor DragPlusCursor
		{
			get
			{
				if (this.dragPlusCursor == null)
				{
					Type t = typeof(UltraDayView);
					System.IO.Stream s = t.Module.Assembly.GetManifestResourceStream(t, "DragMovePlus.cur");
					this.dragPlusCursor = new Cursor(s);
					s.Close();
				}

				return this.dragPlusCursor;
			}
		}

		/// <summary>
		/// Non-null only while an appointment drag is running: OnDragStart sets it, OnDragEnd
		/// clears it, and the drag-scroll methods test it to tell a move from a time slot selection
		/// or resize.
		/// </summary>
		internal AppointmentDragData AppointmentDragData
		{
			get{ return this.appointmentDragData; }
			set{ this.appointmentDragData = value; }
		}

		/// <summary>
		/// Returns a ToolTip object that can be used to display tooltips within this control.
		/// </summary>
		internal ToolTip ToolTip
		{
			// Created lazily with this control as its owner, then reused on every later access.
			get
			{
				if (this.toolTip == null)
					this.toolTip = new ToolTip(this);

				return this.toolTip;
			}
		}

		internal InPlaceApptEditManager InPlaceApptEditManager
		{
			// Created lazily, so OnMouseUp, SelectRange and OnLostFocus can call StartEdit or
			// EndCurrentEdit without checking for null.
			get
			{
				if (this.inPlaceApptEditManager == null)
					this.inPlaceApptEditManager = new InPlaceApptEditManager(this);

				return this.inPlaceApptEditManager;
			}
		}

		#endregion //Internal Properties

		#region Internal Methods

		/// <summary>
		/// Derives a default end time of one time slot after startTime; interval starts at 30 and
		/// stays 30 for any TimeSlotInterval value not listed. Example: FifteenMinutes with a 9:00
		/// start gives a 9:15 end.
		/// </summary>
		internal void DisplayAppointmentDialog(bool allDayEvent, DateTime startTime)
		{
			#region Refactored

			int interval = 30;

			switch (this.TimeSlotInterval)
			{
				case TimeSlotInterval.FiveMinutes:
					interval = 5;
					break;
				case TimeSlotInterval.SixMinutes:
					interval = 6;
					break;
				case TimeSlotInterval.TenMinutes:
					interval = 10;
					break;
				case TimeSlotInterval.FifteenMinutes:
					interval = 15;
					break;
				case TimeSlotInterval.ThirtyMinutes:
					interval = 30;
					break;
				case TimeSlotInterval.SixtyMinutes:
					interval = 60;
					break;
			}

			DateTime endTime = startTime.AddMinutes(interval);
			this.DisplayAppointmentDialog(allDayEvent, startTime, endTime);

			#endregion // Refactored
		}

		/// <summary>
		/// Forwards to CalendarInfo, which takes the all-day flag as its last argument rather than
		/// its first.
		/// </summary>
		internal void DisplayAppointmentDialog(bool allDayEvent, DateTime startTime, DateTime endTime)
		{
			CalendarInfo.DisplayAppointmentDialog( startTime, endTime, allDayEvent);
		}


		#endregion //Internal Methods

		#region ISelectionManager Interface

		/// <summary>
		/// Focuses the control only for a non-null item when it is not already focused. The UI
		/// permission is asserted around Focus only when HasSamePublicKey holds for this type, and
		/// any exception is swallowed so a focus failure cannot interrupt selection. The result is
		/// false in every case.
		/// </summary>
		bool ISelectionManager.ActivateItem(Infragistics.Shared.ISelectableItem item)
		{
			if (item != null)
				if (!this.Focused)
				{
					try
					{
						UIPermission uiPermission = null;
						if (DisposableObject.HasSamePublicKey(GetType()))
						{
							uiPermission = new UIPermission(UIPermissionWindow.AllWindows);
							uiPermission.Assert();
						}
						Focus();
						if (uiPermission != null)
							System.Security.CodeAccessPermission.RevertAssert();
					}
					catch{}
				}
			
			return false;
		}

		void ISelectionManager.ClearInitialSelection()
		{
		}

		void ISelectionManager.EnterSnakingMode(Infragistics.Shared.ISelectableItem item)
		{
		}

		void ISelectionManager.DoDragScrollVertical(int timerInterval)
		{
			// Scrolls one time slot per timer tick. A mouse point within one TimeSlotHeight below
			// the day area's top scrolls up unless the first slot is already visible; any other
			// point scrolls down unless the last slot is visible. Example: with the area top at
			// 100 and slots 20 high, y 110 scrolls up and y 130 scrolls down.
			Point mousePoint = this.PointToClient(Control.MousePosition);

			DayAreaUIElement dayAreaUI = this.UIElement.GetDescendant(typeof(DayAreaUIElement)) as DayAreaUIElement;
			bool scrolled = false;

			if (mousePoint.Y < dayAreaUI.Rect.Top + this.TimeSlotHeight)
			{
				if (this.FirstVisibleTimeSlotIndex > 0)
				{ 
					this.ScrollBy(-1);
					scrolled = true;
				}
			}
			else if (this.LastVisibleTimeSlotIndex < this.TotalTimeSlots - 1)
			{
				this.ScrollBy(1);
				scrolled = true;
			}

			// Scrolling moves a different slot under the mouse, so a time slot selection or resize
			// is extended to it; an appointment move is excluded. The slot is fed to a contiguous
			// strategy as a keyboard item, and its Type is set first so that SelectItem or
			// SelectRange sends it to range selection or to resizing.
			if (scrolled && this.timeSlotPivot != null && this.appointmentDragData == null &&
				(this.selectingTimeSlots || this.AppointmentResizeData.Resizing))
			{
				SelectableTimeSlot selectableTimeSlot = (SelectableTimeSlot)this.TimeSlotNearestPoint(mousePoint, false).SelectableItem;
				
				if (selectableTimeSlot != null)
				{
					ISelectionStrategy selectionStrategy = new SelectionStrategyContiguous(this);

					if (this.selectingTimeSlots)
						selectableTimeSlot.Type = SelectableTimeSlotType.TimeSlotSelection;
					else
						selectableTimeSlot.Type = SelectableTimeSlotType.AppointmentResizing;

					selectionStrategy.ProcessKeyBoardItem(selectableTimeSlot, true, false);
				}
            }
		}

		void ISelectionManager.DoDragScrollHorizontal(int timerInterval)
		{
		}

		bool ISelectionManager.DoesDragNeedScrollVertical(System.Drawing.Point MouseLoc, ref int nTimerInterval)
		{
			// Because && binds tighter than ||, a time slot pivot is required only for the
			// selection case; an appointment drag or resize qualifies on its own.
			if ((this.timeSlotPivot != null && this.selectingTimeSlots || 
				this.appointmentDragData != null || this.AppointmentResizeData.Resizing))
			{
				DayAreaUIElement dayAreaUI = this.UIElement.GetDescendant(typeof(DayAreaUIElement)) as DayAreaUIElement;

				// Builds two hot bands, each one slot tall and as wide as the control minus the
				// scroll bar, at the top and bottom of the day area. Example: day area Y 50,
				// Bottom 450 and slot height 20 give a top band over y 50–69 and a bottom band
				// over y 430–449.
				Rectangle topHitRect = this.UIElement.RectInsideBorders;

				topHitRect.Width -= this.ScrollBarWidth;
				topHitRect.Y = dayAreaUI.RectInsideBorders.Y;
				topHitRect.Height = this.TimeSlotHeight;

				Rectangle bottomHitRect = this.UIElement.RectInsideBorders;

				bottomHitRect.Width -= this.ScrollBarWidth;
				bottomHitRect.Y = dayAreaUI.RectInsideBorders.Bottom - this.TimeSlotHeight;
				bottomHitRect.Height = this.TimeSlotHeight;

				// A band counts only when there is still room to scroll that way; the timer
				// interval is then set to 10.
				if ((topHitRect.Contains(MouseLoc) && this.FirstVisibleTimeSlotIndex != 0) || 
					(bottomHitRect.Contains(MouseLoc) && this.LastVisibleTimeSlotIndex != this.TotalTimeSlots - 1))
				{
					nTimerInterval = 10;// speed...
					return true;
				}
			}

			return false;
		}

		bool ISelectionManager.DoesDragNeedScrollHorizontal(System.Drawing.Point MouseLoc, ref int nTimerInterval)
		{
			return false;
		}

		void ISelectionManager.OnMouseUp(ref Infragistics.Win.MouseMessageInfo msginfo)
		{
			//after a drag, don't want to keep a reference to old slots
			this.lastTimeSlotSelectedViaDrag = null;
			
			// Mouse-up ends any time slot selection or resize gesture, so later drag scrolls no
			// longer extend a range.
			this.selectingTimeSlots = false;
			this.AppointmentResizeData.EndResize();

			// In-place editing can begin only for a single click that selected an appointment,
			// with no drag in between and exactly one appointment selected.
			if (this.selectAppointmentReceived)
			{
				if (!this.doubleClickReceived)
				{
					// this is a single click. let's see if we want to start in-place editing mode.
					if (!this.appointmentsWereDragged && this.CalendarInfo.SelectedAppointments.Count == 1)
					{
						Point point = new Point(msginfo.X, msginfo.Y);
						DayUIElement day = this.DayNearestPoint(point);

						if (day != null)
						{
							// The pivot is preferred, with the first selected appointment as
							// fallback. It is scrolled into view before the hit test, so the hit
							// test sees the layout after scrolling.
							Appointment appointment = this.appointmentPivot ?? this.CalendarInfo.SelectedAppointments[0];
							bool scrolled = this.ScrollAppointmentIntoView(appointment, day.Date);
							UIElement hitUIElement = GetAppointmentUIElementFromPoint(point);
                            
							if (hitUIElement != null)
							{
								// An all-day element always starts editing with true, as does a
								// body hit just after a scroll; only a body hit without scrolling
								// passes false. A hit outside a timed appointment's body area
								// starts no edit.
								if (hitUIElement.GetType() == typeof(AllDayEventUIElement))
								{
									appointment = this.appointmentPivot ?? this.CalendarInfo.SelectedAppointments[0];
									this.InPlaceApptEditManager.StartEdit( appointment, day.Date, true );											
								}
								else
								{
									AppointmentUIElement apptUIElement = (AppointmentUIElement)hitUIElement;
								
									if (apptUIElement.PointInBodyArea(point))
									{
										// If we just scrolled, then we need to prevent the 
										// trailing MouseUp from constituting an edit click,
										// which would start a nasty "dance" as the edit control
										// would be offset by whatever scroll adjustment was done.
										//
										if (scrolled)
										{
											appointment = this.appointmentPivot ?? this.CalendarInfo.SelectedAppointments[0];
											this.InPlaceApptEditManager.StartEdit(appointment, day.Date, true);											
										}
										else
										{
											appointment = this.appointmentPivot ?? this.CalendarInfo.SelectedAppointments[0];
                                            
											this.InPlaceApptEditManager.StartEdit(appointment, day.Date, false);
										}
									}
								}
							}
						}
					}
				}

				// Cleared only when it was set, while the double-click and dragged flags below are
				// reset on every mouse-up.
				this.selectAppointmentReceived = false;
			}

			this.doubleClickReceived = false;
			this.appointmentsWereDragged = false;
		}
		
		Control ISelectionManager.GetControl()
		{
			return this;
		}

		ISelectableItem ISelectionManager.GetPivotItem(ISelectableItem item)
		{
			// Only the item's kind matters; it selects which pivot field is returned, and anything
			// else yields null.
			if (item is SelectableTimeSlot)
				return this.timeSlotPivot;
			else if (item is VisibleDay)
				return (ISelectableItem)this.visibleDayPivot;
			else if (item is Appointment)
				return this.appointmentPivot;
			else if (item is Holiday)
				return this.holidayPivot;
			
			return null;
		}

		ISelectionStrategy ISelectionManager.GetSelectionStrategy(Infragistics.Shared.ISelectableItem item)
		{
			// Returning null in design mode leaves selection unhandled in the designer.
			if (this.DesignMode)
				return null;

			// find the correct type of selection strategy and return it

			if (item.GetType() == typeof(SelectableTimeSlot))
			{
				SelectableTimeSlot SelectedTimeSlot = item as SelectableTimeSlot;

				if (SelectedTimeSlot.Type == SelectableTimeSlotType.TimeSlotSelection)
				{
					this.selectingTimeSlots = true;
					return new SelectionStrategyContiguous(this);
				}
				else if (SelectedTimeSlot.Type == SelectableTimeSlotType.AppointmentResizing)
				{
					return new SelectionStrategyContiguous(this);
				}
			}
			else if (item.GetType() == typeof(VisibleDay))
			{
				return new SelectionStrategyContiguous(this);
			}

			else if (item is Appointment || item is Holiday)
			{
				// Appointments and holidays follow CalendarInfo.SelectTypeActivity; a value not
				// listed falls through to null.
				switch (this.CalendarInfo.SelectTypeActivity)
				{
					case SelectType.Extended:
						return new SelectionStrategyExtended(this);
					case SelectType.ExtendedAutoDrag:
						return new SelectionStrategyExtendedAutoDrag(this);
					case SelectType.None:
						return new SelectionStrategyNone(this);
					case SelectType.Single:
						return new SelectionStrategySingle(this);
					case SelectType.SingleAutoDrag:
						return new SelectionStrategySingleAutoDrag(this);
				}
			}

			return null;
		}
		
		bool ISelectionManager.IsItemSelectableWithCurrentSelection(ISelectableItem item)
		{
			// all other objects
			if (item is SelectableTimeSlot)
				return true;
			else if (item is VisibleDay)
				return true;
			else if (item is Appointment)
				return true;
			else if (item is Holiday)
				return true;
			return false;
		}

		bool ISelectionManager.IsMaxSelectedItemsExceeded(Infragistics.Shared.ISelectableItem item)
		{
			return false;
		}
		
		ISelectableItem ISelectionManager.ItemNearestPoint(Point point, ISelectableItem lastItem)
		{
			// For time slots, when no slot lies near the point, the last slot reached during this
			// drag is returned, or else the pivot, so the range does not collapse. A found slot
			// inherits lastItem's Type so the gesture keeps its kind, and it is recorded for the
			// next call.
			if (lastItem == null)
				return null;

			if (lastItem.GetType() == typeof(SelectableTimeSlot))
			{
				SelectableTimeSlot lastItemST = lastItem as SelectableTimeSlot;

				if (lastItemST == null)
					return null;

				TimeSlotUIElement timeSlotUI = this.TimeSlotNearestPoint(point, true);

				if (timeSlotUI == null)
				{
					if (this.lastTimeSlotSelectedViaDrag != null)
						return this.lastTimeSlotSelectedViaDrag;

					return this.timeSlotPivot;
				}

				SelectableTimeSlot SelectableTimeSlot = (SelectableTimeSlot)timeSlotUI.SelectableItem;

				SelectableTimeSlot.Type = lastItemST.Type;

				this.lastTimeSlotSelectedViaDrag = SelectableTimeSlot;

				return SelectableTimeSlot;
			}
			else if (lastItem.GetType() == typeof(VisibleDay))
			{
				VisibleDay lastItemDay = lastItem as VisibleDay;

				if (lastItemDay == null)
					return null;

				DayAreaUIElement dayAreaUI = this.UIElement.GetDescendant(typeof(DayAreaUIElement)) as DayAreaUIElement;

				// Points left or right of the day area clamp to the first or last visible day.
				// Inside it, child i of the day area maps to VisibleDays[i], so the two must be in
				// the same order; for example, a point over the third DayUIElement gives
				// VisibleDays[2]. The pivot is the fallback, and any other kind returns null.
				if (point.X < dayAreaUI.Rect.Left)
					return this.VisibleDays.FirstVisibleDay;
				else if (point.X > dayAreaUI.Rect.Right)
					return this.VisibleDays.LastVisibleDay;

				for (int i = 0; i < dayAreaUI.ChildElements.Count; ++i)
				{
					DayUIElement dayUI = dayAreaUI.ChildElements[i] as DayUIElement;

					if (dayUI != null && dayUI.IsXCoordinateInElement(point.X))
						return this.VisibleDays[i];
				}
                
				return this.visibleDayPivot;
			}

			return null;
		}

		bool ISelectionManager.OnDragStart(Infragistics.Shared.ISelectableItem item, System.Drawing.Point mousePosition)
		{
			// A drag starts only for an appointment, and only if at least one selected appointment
			// is unlocked; with none selected, or all locked, it returns false.
			if ( item is Appointment)
			{
				bool containsLegitAppointments = false;
				foreach (Appointment appointment in this.CalendarInfo.SelectedAppointments)
				{
					if (false == appointment.Locked)
					{
						containsLegitAppointments = true;
						break;
					}
				}
				if ( containsLegitAppointments == false)
					return false;

				this.appointmentDragData = new AppointmentDragData( this, item as Appointment);

				// Control held when the drag begins switches to the copy variant through
				// ProcessAppointmentDragControlKey and shows the plus cursor.
				if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
				{
					this.ProcessAppointmentDragControlKey(true);
				
					Cursor.Current = this.DragPlusCursor;
				}
				else
					Cursor.Current = this.DragCursor;

				// The slot under the mouse at the start is recorded as the drag's reference point
				// for later DragAppointments calls.
				this.appointmentDragData.LastTimeSlot = this.TimeSlotNearestPoint(mousePosition, false);
				return true;
			}
			else
				return false;
		}

		void ISelectionManager.OnDragMove(ref Infragistics.Win.MouseMessageInfo msginfo)
		{
			if (this.appointmentDragData != null)
			{
				this.DragAppointments(msginfo);
				// Marks the gesture as a drag so OnMouseUp does not treat it as an edit click.
				this.appointmentsWereDragged = true;
			}
		}
		
		void ISelectionManager.OnDragEnd(bool cancelled)
		{
			if (this.appointmentDragData != null)
			{
				// A cancelled drag puts appointments back where they were before the drag; in both
				// cases the drag data is dropped and the cursor reset.
				if (cancelled)
					this.RestoreAppointmentsToPreDragPositions();

                this.appointmentDragData = null;
				Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}
			
		bool ISelectionManager.SelectItem(ISelectableItem item, bool clearExistingSelection)
		{
			if (item is SelectableTimeSlot)
			{
				// need to clear the holidays and appointments and days
				this.ClearSelections(true, false, true, true, true);
				
				// The selection becomes the clicked slot's own start and end. The comparison uses
				// the SelectedTimeSlotRange property, and the events fire only when the range
				// changes; for example, clicking 9:00–9:30 while 9:00–9:30 is selected fires
				// nothing. If Before is cancelled, the range stays as it was.
				SelectableTimeSlot SelectableTimeSlot = item as SelectableTimeSlot;

				if (SelectableTimeSlot.Type == SelectableTimeSlotType.TimeSlotSelection)
				{
					this.selectingTimeSlots = true;

					SelectedTimeSlotRange selectedTimeSlotRange = new SelectedTimeSlotRange(this, SelectableTimeSlot.StartDateTime, SelectableTimeSlot.EndDateTime);

					if (selectedTimeSlotRange.StartDateTime != this.SelectedTimeSlotRange.StartDateTime || 
						selectedTimeSlotRange.EndDateTime != this.SelectedTimeSlotRange.EndDateTime)
					{
						BeforeTimeSlotSelectionChangedEventArgs args = new BeforeTimeSlotSelectionChangedEventArgs(this.selectedTimeSlotRange, selectedTimeSlotRange);

						this.FireEvent(DayViewEventIds.BeforeTimeSlotSelectionChanged, args);

						if (!args.Cancel)
						{
							this.selectedTimeSlotRange = selectedTimeSlotRange;
							this.UIElement.GetDescendant(typeof(DayAreaUIElement)).Invalidate(true);
							this.FireEvent(DayViewEventIds.AfterTimeSlotSelectionChanged, new System.EventArgs());
						}
					}
				}
				else if (SelectableTimeSlot.Type == SelectableTimeSlotType.AppointmentResizing)
				{
					// A slot of resize type changes the appointment being resized rather than the
					// selection.
					this.ResizeAppointment(SelectableTimeSlot);
				}

				return false;
			}
			else if (item is VisibleDay)
			{
				// The selection is replaced by just this day, which also becomes both the first
				// and last selected day.
				VisibleDaysCollection NewSelection = new VisibleDaysCollection(this);

				BeforeAllDayAreaSelectionChangedEventArgs args = new BeforeAllDayAreaSelectionChangedEventArgs(this.SelectedVisibleDays, NewSelection);
				
				// need to clear the holidays and appointments and timeslots
				this.ClearSelections(true, true, false, true, true);

				VisibleDay visibleDay = item as VisibleDay;

				if (visibleDay != null)
				{
					this.FireEvent(DayViewEventIds.BeforeAllDayAreaSelectionChanged, args);

					this.SelectedVisibleDays.Clear();
					this.SelectedVisibleDays.Add(visibleDay);
					
					this.UIElement.GetDescendant(typeof(AllDayEventAreaUIElement)).Invalidate(true);
					this.firstVisibleDaySelected = visibleDay;
					this.lastVisibleDaySelected = visibleDay;

					this.FireEvent(DayViewEventIds.AfterAllDayAreaSelectionChanged, new System.EventArgs());
				}

				return false;
			}
			else if (item is Appointment)
			{
				// Clicking the pivot again while it is selected returns early, so the other
				// selected appointments are not cleared.
				if (item == this.appointmentPivot && item.IsSelected)
					return false;

				// need to clear the holidays and time slots
				this.ClearSelections(false, true, true, clearExistingSelection, true);

				Appointment appt = item as Appointment;

				if (appt != null)
				{
					// The appointment is added only if absent. selectAppointmentReceived is set
					// even when it was already selected, so OnMouseUp can still check for an edit
					// click.
					if (!this.CalendarInfo.SelectedAppointments.Exists(appt))
					{
						this.CalendarInfo.SelectedAppointments.Add(appt);
						this.UIElement.GetDescendant(typeof(DayAreaUIElement)).Invalidate(true);
					}

					this.selectAppointmentReceived = true;
				}

				return false;
			}
			else if (item is Holiday)
			{
				// Same early return for re-clicking the pivot holiday; the holiday is added only
				// if not already selected.
				if (item == this.holidayPivot && item.IsSelected)
					return false;

				// need to clear the holidays, time slots, and days
				this.ClearSelections(false, true, true, true, clearExistingSelection);

				Holiday holiday = item as Holiday;

				if (holiday != null)
				{
					if (!this.CalendarInfo.SelectedHolidays.Exists(holiday))
					{
						this.CalendarInfo.SelectedHolidays.Add(holiday);
						this.UIElement.GetDescendant(typeof(DayAreaUIElement)).Invalidate(true);
					}
				}

				return false;
			}

			return true;
		}
		
		bool ISelectionManager.UnselectItem(ISelectableItem item, bool clearExistingSelection)
		{
			if (item is SelectableTimeSlot)
			{
				// Unselecting any slot clears the whole range to null; the Before event carries
				// null as the new range and can cancel the change.
				this.selectingTimeSlots = true;
				
				BeforeTimeSlotSelectionChangedEventArgs args = new BeforeTimeSlotSelectionChangedEventArgs(this.selectedTimeSlotRange, null);

				this.FireEvent(DayViewEventIds.BeforeTimeSlotSelectionChanged, args);

				if (!args.Cancel)
				{
					this.selectedTimeSlotRange = null;
					this.UIElement.GetDescendant(typeof(DayAreaUIElement)).Invalidate(true);
					this.FireEvent(DayViewEventIds.AfterTimeSlotSelectionChanged, new System.EventArgs());
				}
				return false;
			}
			else if (item is VisibleDay)
			{
				// Removes every selected day, whichever day was passed, and repaints the all-day
				// area.
				BeforeAllDayAreaSelectionChangedEventArgs args = new BeforeAllDayAreaSelectionChangedEventArgs(this.SelectedVisibleDays, null);
				this.FireEvent(DayViewEventIds.BeforeAllDayAreaSelectionChanged, args);

				this.SelectedVisibleDays.Clear();
				this.FireEvent(DayViewEventIds.AfterAllDayAreaSelectionChanged, new System.EventArgs());

				this.UIElement.GetDescendant(typeof(AllDayEventAreaUIElement)).Invalidate(true);
				return false;
			}
			else if (item is Appointment)
			{
				// need to clear the holidays and time slots location
				this.ClearSelections(true, true, true, clearExistingSelection, true);
				Appointment appointment = item as Appointment;

				if (appointment != null)
				{
					// Removes the item only if it is present, and repaints only then; the same
					// pattern applies to holidays.
					if (this.CalendarInfo.SelectedAppointments.Exists(appointment))
					{
						this.CalendarInfo.SelectedAppointments.Remove(appointment);
						this.UIElement.GetDescendant(typeof(DayAreaUIElement)).Invalidate(true);
					}
				}

				return false;
			}
			else if (item is Holiday)
			{
				// need to clear the holidays and time slots location
				this.ClearSelections(true, true, true, true, clearExistingSelection);
				Holiday holiday = item as Holiday;

				if (holiday != null)
				{
					if (this.CalendarInfo.SelectedHolidays.Exists(holiday))
					{
						this.CalendarInfo.SelectedHolidays.Remove(holiday);
						this.UIElement.GetDescendant(typeof(DayAreaUIElement)).Invalidate(true);
					}
				}
				return false;
			}
			return true;
		}
		
		void ISelectionManager.SetPivotItem(ISelectableItem item, bool IsRangeSelect)
		{
			if (item is SelectableTimeSlot)
			{
				SelectableTimeSlot SelectableTimeSlot = item as SelectableTimeSlot;

				if (SelectableTimeSlot.Type == SelectableTimeSlotType.TimeSlotSelection)
					this.selectingTimeSlots = true;
			
				// During a range select an existing pivot is kept, so extending a selection stays
				// anchored at its start; otherwise the item becomes the new pivot of its kind.
				// Each kind keeps its own pivot.
				if (IsRangeSelect && this.timeSlotPivot != null) return;
				else this.timeSlotPivot = SelectableTimeSlot;
			}
			else if (item is VisibleDay)
			{
				if (IsRangeSelect && this.visibleDayPivot != null) return;
				else this.visibleDayPivot = item as VisibleDay;
			}
			else if (item is Appointment)
			{
				if (IsRangeSelect && this.appointmentPivot != null) return;
				else this.appointmentPivot = item as Appointment;
			}		
			else if (item is Holiday)
			{
				if (IsRangeSelect && this.holidayPivot != null) return;
				else this.holidayPivot = item as Holiday;
			}		
		}

		void ISelectionManager.SetInitialSelection(ISelectableItem item)
		{
		}
		
		void ISelectionManager.TranslateItem(ref ISelectableItem item)
		{
		}
		
		bool ISelectionManager.SelectRange(ISelectableItem item, bool clearExistingSelection)
		{
			if (item is SelectableTimeSlot)
			{
				SelectableTimeSlot SelectableTimeSlot = item as SelectableTimeSlot;

				if (SelectableTimeSlot.Type == SelectableTimeSlotType.TimeSlotSelection)
				{
					this.selectingTimeSlots = true;
				
					SelectedTimeSlotRange selectedTimeSlotRange = null;
				
					// The range runs from the pivot's start. When the pivot lies after the item,
					// the item's start is passed as the second time; otherwise the item's end is.
					// Example: pivot 9:00 and item 11:00–11:30 give 9:00 to 11:30. Other
					// selections are cleared only after the Before event is not cancelled.
					if (this.timeSlotPivot.StartDateTime > SelectableTimeSlot.EndDateTime)
						selectedTimeSlotRange = new SelectedTimeSlotRange(this, this.timeSlotPivot.StartDateTime, SelectableTimeSlot.StartDateTime);
					else
						selectedTimeSlotRange = new SelectedTimeSlotRange(this, this.timeSlotPivot.StartDateTime, SelectableTimeSlot.EndDateTime);
					
					if (selectedTimeSlotRange.StartDateTime != this.SelectedTimeSlotRange.StartDateTime || 
						selectedTimeSlotRange.EndDateTime != this.SelectedTimeSlotRange.EndDateTime)
					{
						BeforeTimeSlotSelectionChangedEventArgs args = new BeforeTimeSlotSelectionChangedEventArgs(this.selectedTimeSlotRange, selectedTimeSlotRange);

						this.FireEvent(DayViewEventIds.BeforeTimeSlotSelectionChanged, args);

						if (!args.Cancel)
						{
							this.ClearSelections(true, false, true, true, true);
							this.selectedTimeSlotRange = selectedTimeSlotRange;

							this.FireEvent(DayViewEventIds.AfterTimeSlotSelectionChanged, new System.EventArgs());
							this.UIElement.GetDescendant(typeof(DayAreaUIElement)).Invalidate(true);
						}
					}
				}
				else if (SelectableTimeSlot.Type == SelectableTimeSlotType.AppointmentResizing)
				{
					this.ResizeAppointment(SelectableTimeSlot);
				}

				return false;
			}
			else if (item is VisibleDay)
			{
				VisibleDaysCollection NewSelection = new VisibleDaysCollection(this);

				BeforeAllDayAreaSelectionChangedEventArgs args = new BeforeAllDayAreaSelectionChangedEventArgs(this.SelectedVisibleDays, NewSelection);

				this.FireEvent(DayViewEventIds.BeforeAllDayAreaSelectionChanged, args);

				this.ClearSelections(true, true, clearExistingSelection, true, true);

				VisibleDay visibleDay = item as VisibleDay;

				if (visibleDay != null)
				{
					// Adds every visible day between the pivot's index and the item's index,
					// inclusive, in either order. Example: pivot index 4 and item index 1 add days
					// 1 to 4. The first selected day is always the pivot, even when the item comes
					// earlier.
					int pivotDayIndex = this.VisibleDays.GetIndexOf(this.visibleDayPivot),
						dayIndex = this.VisibleDays.GetIndexOf(visibleDay),
						start, end;

					if (pivotDayIndex <= dayIndex)
					{
						start = pivotDayIndex;
						end = dayIndex;
					}
					else
					{
						start = dayIndex;
						end = pivotDayIndex;
					}

					this.firstVisibleDaySelected = this.visibleDayPivot;
					this.lastVisibleDaySelected = visibleDay;

					for (int i = start; i <= end; ++i)
						this.SelectedVisibleDays.Add(this.VisibleDays[i]);

					this.FireEvent(DayViewEventIds.AfterAllDayAreaSelectionChanged, new System.EventArgs());
					this.UIElement.GetDescendant(typeof(AllDayEventAreaUIElement)).Invalidate(true);
				}
			
				return false;
			}
			else if (item is Appointment)
			{
				// need to clear the holidays and time slots
				this.ClearSelections(true, true, true, false, true);
				// Any running in-place edit is ended before the selection changes. Range-selecting
				// an appointment or holiday toggles it: it is added if absent and removed if
				// present.
				this.InPlaceApptEditManager.EndCurrentEdit(true);

				Appointment appointment = item as Appointment;

				if (appointment != null)
				{
					if (!this.CalendarInfo.SelectedAppointments.Exists(appointment))
						this.CalendarInfo.SelectedAppointments.Add(appointment);
					else
						this.CalendarInfo.SelectedAppointments.Remove(appointment);
				
					this.UIElement.GetDescendant(typeof(DayAreaUIElement)).Invalidate(true);
				}
				return false;
			}
			else if (item is Holiday)
			{
				// need to clear the holidays and time slots
				this.ClearSelections(true, true, true, true, false);
				Holiday holiday = item as Holiday;

				if (holiday != null)
				{
					if (!this.CalendarInfo.SelectedHolidays.Exists(holiday))
						this.CalendarInfo.SelectedHolidays.Add(holiday);
					else
						this.CalendarInfo.SelectedHolidays.Remove(holiday);

					this.UIElement.GetDescendant(typeof(DayAreaUIElement)).Invalidate(true);
				}

				return false;
			}

			return true;
		}
		
		bool ISelectionManager.UnselectRange(ISelectableItem item, bool clearExistingSelection)
		{
			if (item is SelectableTimeSlot)
			{
				SelectableTimeSlot SelectableTimeSlot = item as SelectableTimeSlot;

				// Only selection-type slots are handled, by delegating to UnselectItem; visible
				// days have no branch here and return true.
				if (SelectableTimeSlot.Type == SelectableTimeSlotType.TimeSlotSelection)
				{
					this.selectingTimeSlots = true;
					(this as ISelectionManager).UnselectItem(item, clearExistingSelection);
				}
				return false;
			}
			else if (item is Appointment)
			{
				// need to clear the holidays and time slots
				this.ClearSelections(true, true, true, false, true);
				Appointment appointment = item as Appointment;

				if (appointment != null)
				{
					if (this.CalendarInfo.SelectedAppointments.Exists(appointment))
					{
						this.CalendarInfo.SelectedAppointments.Remove(appointment);
						this.UIElement.GetDescendant(typeof(DayAreaUIElement)).Invalidate(true);
					}
				}
				return false;
			}
			else if (item is Holiday)
			{
				// need to clear the holidays and time slots
				this.ClearSelections(true, true, true, true, false);
				Holiday holiday = item as Holiday;

				if (holiday != null)
				{
					if (this.CalendarInfo.SelectedHolidays.Exists(holiday))
					{
						this.CalendarInfo.SelectedHolidays.Remove(holiday);
						this.UIElement.GetDescendant(typeof(DayAreaUIElement)).Invalidate(true);
					}
				}

				return false;
			}

			return true;
		}
		
		#endregion //ISelectionManager Interface

        #region ISupportInitialize Members

        void ISupportInitialize.BeginInit()
		{
			// Marks the component as initializing before OnBeginInit, so code that checks the flag
			// can tell it is being set up.
			this.isInitializingComponent = true;
			this.OnBeginInit();
		}

		void ISupportInitialize.EndInit()
		{
			this.initializing = true;

			// verify that the rect is the right size
			if (this.UIElement.Rect.Size != this.ClientSize)
			{
				UIElement.Rect = this.ClientRectangle;
				this.UIElement.DirtyChildElements();
			}

			if (!this.DesignMode)
			{
				DayOfWeek day = CalendarInfo.DaysOfWeek[CalendarInfo.ActiveDay.Date.DayOfWeek];
                
				this.EnsureTimeSlotVisible(day.WorkDayStartTime.Hour, day.WorkDayStartTime.Minute, true);
			}

			this.initializing = false;
            // Both flags are cleared before OnEndInit, so handlers of that call see initialization
            // as finished.
            this.isInitializingComponent = false;
			this.OnEndInit();
		}

 		#endregion

		#region IInPlaceTextBoxOwner Members

		bool IInPlaceTextBoxOwner.OnGotFocus()
		{
			return false;
		}

		bool IInPlaceTextBoxOwner.OnLostFocus()
		{
			// Losing focus ends any in-place edit with true; both focus callbacks return false.
			this.InPlaceApptEditManager.EndCurrentEdit( true );
			return false;
		}

		#endregion

		#region ISilentTextBoxOwner Members

		/// <summary>
		/// KeyDown and KeyUp call the base handlers directly, so any OnKeyDown or OnKeyUp override
		/// in this class is bypassed, while KeyPress goes through the virtual OnKeyPress.
		/// </summary>
		void ISilentTextBoxOwner.OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
		}

		void ISilentTextBoxOwner.OnKeyPress(KeyPressEventArgs e)
		{
			this.OnKeyPress(e);
		}

		void ISilentTextBoxOwner.OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
		}

		bool ISilentTextBoxOwner.ShouldProcessDialogKey(Keys keyData)
		{
			// Dialog-key processing is requested only for keys the base class does not count as
			// input keys.
			return !base.IsInputKey(keyData);
		}

		#endregion
	}
}
