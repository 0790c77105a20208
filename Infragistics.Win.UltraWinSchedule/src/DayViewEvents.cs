/*
 * Declares the handler delegates and argument classes for the day view's events. The "Before"
 * arguments carry a Cancel flag, either from CancelEventArgs or from
 * CancelableAppointmentEventArgs, so a handler can veto the step. The "After" arguments only
 * report what happened. Almost every property is fixed by its constructor. ToolTipText,
 * DisplayPromptMsg and NextNotification stay writable so a handler can pass a value back to the
 * code that raised the event.
 */
using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// The in-place subject editor raises this before it builds its text box. If a handler sets
	/// Cancel, no editor is shown and the subject stays as it is.
	/// </summary>
	public delegate void BeforeAppointmentEditedEventHandler(object sender, CancelableAppointmentEventArgs e);
	public delegate void AfterAppointmentEditedEventHandler(object sender, AppointmentEventArgs e);
	/// <summary>
	/// The moved pair both carry the array of appointments involved, but only the Before side can
	/// be cancelled.
	/// </summary>
	public delegate void BeforeAppointmentsMovedEventHandler(object sender, CancelableAppointmentsEventArgs e);
	public delegate void AfterAppointmentsMovedEventHandler(object sender, AfterAppointmentsMovedEventArgs e);
	/// <summary>
	/// The argument holds the new start and end next to the appointment, so a handler can judge the
	/// resize before deciding to cancel it.
	/// </summary>
	public delegate void BeforeAppointmentResizedEventHandler(object sender, BeforeAppointmentResizedEventArgs e);
	public delegate void AfterAppointmentResizedEventHandler(object sender, AppointmentEventArgs e);
	/// <summary>
	/// The handler gets both the old and the new range, so it can compare them before allowing the
	/// change.
	/// </summary>
	public delegate void BeforeTimeSlotSelectionChangedEventHandler(object sender, BeforeTimeSlotSelectionChangedEventArgs e);
	public delegate void AfterTimeSlotSelectionChangedEventHandler(object sender, EventArgs e);
	public delegate void BeforeAllDayAreaSelectionChangedEventHandler(object sender, BeforeAllDayAreaSelectionChangedEventArgs e);
	public delegate void AfterAllDayAreaSelectionChangedEventHandler(object sender, EventArgs e);
	public delegate void BeforeAppointmentToolTipDisplayedEventHandler(object sender, BeforeAppointmentToolTipDisplayedEventArgs e);
	/// <summary>
	/// Unlike the other Before arguments, this one also lets the handler choose whether a prompt
	/// message is shown.
	/// </summary>
	public delegate void BeforeAppointmentsDeletedEventHandler(object sender, BeforeAppointmentsDeletedEventArgs e);
	public delegate void AfterAppointmentsDeletedEventHandler(object sender, EventArgs e);
	public delegate void BeforeDayViewScrollEventHandler(object sender, BeforeDayViewScrollEventArgs e);
	public delegate void AfterDayViewScrollEventHandler(object sender, AfterDayViewScrollEventArgs e);
	/// <summary>
	/// The handler can answer through the argument by setting NextNotification.
	/// </summary>
	public delegate void TimeElapsedEventHandler(object sender, TimeElapsedEventArgs e);

	public class CancelableAppointmentsEventArgs : CancelEventArgs
	{
		/// <summary>
		/// The array reference is stored as given and is not copied. Code holding the same array
		/// sees the same elements as the handler.
		/// </summary>
		public CancelableAppointmentsEventArgs(Appointment[] appointments) { Appointments = appointments; }
		public Appointment[] Appointments { get; private set; }
	}

	public class AfterAppointmentsMovedEventArgs : EventArgs
	{
		public AfterAppointmentsMovedEventArgs(Appointment[] appointments) { Appointments = appointments; }
		public Appointment[] Appointments { get; private set; }
	}

	/// <summary>
	/// The appointment comes from the base class, which also supplies the Cancel flag; only the new
	/// times are added here.
	/// </summary>
	public class BeforeAppointmentResizedEventArgs : CancelableAppointmentEventArgs
	{
		public BeforeAppointmentResizedEventArgs(Appointment appointment, DateTime newStartDateTime, DateTime newEndDateTime) : base(appointment)
		{
			NewStartDateTime = newStartDateTime;
			NewEndDateTime = newEndDateTime;
		}
		public DateTime NewStartDateTime { get; private set; }
		public DateTime NewEndDateTime { get; private set; }
	}

	public class BeforeTimeSlotSelectionChangedEventArgs : CancelEventArgs
	{
		public BeforeTimeSlotSelectionChangedEventArgs(SelectedTimeSlotRange oldRange, SelectedTimeSlotRange newRange)
		{
			OldSelectedTimeSlotRange = oldRange;
			NewSelectedTimeSlotRange = newRange;
		}
		public SelectedTimeSlotRange OldSelectedTimeSlotRange { get; private set; }
		public SelectedTimeSlotRange NewSelectedTimeSlotRange { get; private set; }
	}

	public class BeforeAllDayAreaSelectionChangedEventArgs : CancelEventArgs
	{
		public BeforeAllDayAreaSelectionChangedEventArgs(VisibleDaysCollection oldSelection, VisibleDaysCollection newSelection)
		{
			OldSelectedVisibleDays = oldSelection;
			NewSelectedVisibleDays = newSelection;
		}
		public VisibleDaysCollection OldSelectedVisibleDays { get; private set; }
		public VisibleDaysCollection NewSelectedVisibleDays { get; private set; }
	}

	public class BeforeAppointmentToolTipDisplayedEventArgs : CancelableAppointmentEventArgs
	{
		/// <summary>
		/// The setter is public so a handler can replace the text before the tooltip is displayed.
		/// </summary>
		public BeforeAppointmentToolTipDisplayedEventArgs(Appointment appointment, string toolTipText) : base(appointment) { ToolTipText = toolTipText; }
		public string ToolTipText { get; set; }
	}

	public class BeforeAppointmentsDeletedEventArgs : CancelableAppointmentsEventArgs
	{
		/// <summary>
		/// DisplayPromptMsg starts at the caller's value, and a handler may change it before the
		/// deletion goes ahead.
		/// </summary>
		public BeforeAppointmentsDeletedEventArgs(Appointment[] appointments, bool displayPromptMsg) : base(appointments) { DisplayPromptMsg = displayPromptMsg; }
		public bool DisplayPromptMsg { get; set; }
	}

	public class BeforeDayViewScrollEventArgs : CancelEventArgs
	{
		public BeforeDayViewScrollEventArgs(TimeSlot newFirstVisibleTimeSlot) { NewFirstVisibleTimeSlot = newFirstVisibleTimeSlot; }
		public TimeSlot NewFirstVisibleTimeSlot { get; private set; }
	}

	public class AfterDayViewScrollEventArgs : EventArgs
	{
		public AfterDayViewScrollEventArgs(TimeSlot firstVisibleTimeSlot) { FirstVisibleTimeSlot = firstVisibleTimeSlot; }
		public TimeSlot FirstVisibleTimeSlot { get; private set; }
	}

	/// <summary>A timer notification: when it fired, and (set by the handler) when it is next wanted.</summary>
	public class TimeElapsedEventArgs : EventArgs
	{
		/// <summary>
		/// NextNotification starts at DateTime.MaxValue. It keeps that value unless a handler asks
		/// for an earlier time.
		/// </summary>
		public TimeElapsedEventArgs(DateTime signalTime) { SignalTime = signalTime; NextNotification = DateTime.MaxValue; }
		public DateTime SignalTime { get; private set; }
		public DateTime NextNotification { get; set; }
	}
}
