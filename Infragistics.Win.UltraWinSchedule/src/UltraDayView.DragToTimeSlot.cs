using System;
using System.Drawing;
using Infragistics.Win.UltraWinSchedule.DayView;

namespace Infragistics.Win.UltraWinSchedule
{
	public partial class UltraDayView
	{
		/// <summary>The control style the constructor sets under this name (StandardClick).</summary>
		private const int WM_KEYDOWN = 0x100;

		/// <summary>
		/// Moves the dragged appointments to the time slot under the mouse: each keeps its place relative to the
		/// appointment the drag began on (whole days when that one is shown in the all-day area), and one dragged
		/// through the all-day area gets its own all-day setting back. BeforeAppointmentsMoved may cancel the move.
		/// </summary>
		private void DragAppointmentsToTimeSlot(MouseMessageInfo msginfo)
		{
			TimeSlotUIElement slot = this.TimeSlotNearestPoint(new Point(msginfo.X, msginfo.Y), false);
			if (slot == null)
				return;

			AppointmentDragData drag = this.appointmentDragData;
			if (drag.LastTimeSlot != null && drag.ReceivedInitialTimeSlotDrag && drag.LastTimeSlot.StartDateTime == slot.StartDateTime)
				return;

			CancelableAppointmentsEventArgs before = new CancelableAppointmentsEventArgs(this.CalendarInfo.SelectedAppointments.SelectedAppointmentsArray);
			this.FireEvent(DayViewEventIds.BeforeAppointmentsMoved, before);
			if (before.Cancel || !this.IsStateActive(UltraDayViewState.DraggingAppointments))
				return;

			AppointmentInfo primary = drag.GetAppointmentInfo(drag.PrimaryAppointment);
			bool primaryAllDay = primary.OriginalAllDayEvent || (primary.OriginalEndDateTime - primary.OriginalStartDateTime).TotalDays > 1;
			TimeSpan delta = primaryAllDay
				? slot.StartDateTime.Date - primary.OriginalStartDateTime.Date
				: slot.StartDateTime - primary.OriginalStartDateTime;

			foreach (Appointment appt in this.CalendarInfo.SelectedAppointments.All)
			{
				if (appt.Locked)
					continue;
				AppointmentInfo info = drag.GetAppointmentInfo(appt);
				if (appt.AllDayEvent != info.OriginalAllDayEvent)
					appt.AllDayEvent = info.OriginalAllDayEvent;
				DateTime start = info.OriginalStartDateTime + delta;
				if (appt.StartDateTime != start || appt.EndDateTime != info.OriginalEndDateTime + delta)
				{
					appt.OffsetStartTime(start - appt.StartDateTime);
					appt.EndDateTime = info.OriginalEndDateTime + delta;
				}
				info.LastExplicitDate = start.Date;
			}

			drag.LastTimeSlot = slot;
			drag.ReceivedInitialTimeSlotDrag = true;
			drag.LastAllDayEventAreaDragDate = DateTime.MinValue;
			this.AllDayEventManager.Dirty = true;
			this.UIElement.DirtyChildElements(false);
			this.UIElement.Invalidate(true);

			this.FireEvent(DayViewEventIds.AfterAppointmentsMoved, new AfterAppointmentsMovedEventArgs(this.CalendarInfo.SelectedAppointments.SelectedAppointmentsArray));
		}
	}
}
