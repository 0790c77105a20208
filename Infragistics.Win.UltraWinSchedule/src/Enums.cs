/*
 * Holds the schedule's enumerations: slot lengths, selection modes, the day view's state flags and
 * key actions, and the ids of events and properties. Several values are used as numbers rather
 * than names. TimeSlotInterval is cast to get minutes, UltraDayViewState members are combined as
 * bit flags, and DayViewEventIds are cast to int to index the event manager. For those three
 * enums, reordering or renumbering members changes behavior.
 */
using System;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>The length of the day view's time slots.</summary>
	public enum TimeSlotInterval
	{
		/// <summary>
		/// The values are minutes and are read with an (int) cast. Each one divides 1440 evenly, so
		/// the last slot ends exactly at midnight: 5 gives 288 slots, 6 gives 240, and 60 gives 24.
		/// </summary>
		FiveMinutes = 5,
		SixMinutes = 6,
		TenMinutes = 10,
		FifteenMinutes = 15,
		ThirtyMinutes = 30,
		SixtyMinutes = 60
	}

	/// <summary>How activities (appointments, holidays) and days are selected.</summary>
	public enum SelectType { None, Single, SingleAutoDrag, Extended, ExtendedAutoDrag }

	/// <summary>What selecting a time slot does: select slots, or resize the appointment being resized.</summary>
	public enum SelectableTimeSlotType { TimeSlotSelection, AppointmentResizing }

	public enum AppointmentActionType { None, ExecuteProgram }

	public enum DisplayIntervalUnits { Minutes, Hours, Days, Months }

	public enum SnoozeIntervalUnits { Minutes, Hours, Days, Months, MinutesBefore, HoursBefore, DaysBefore, MonthsBefore }

	/// <summary>The states of the day view the key action mappings test.</summary>
	[Flags]
	public enum UltraDayViewState
	{
		TimeSlotSelected = 1,
		VisibleDaySelected = 2,
		AppointmentsSelected = 4,
		AppointmentInEdit = 8,
		/// <summary>
		/// The hex members continue the powers of two after 8, as 16, 32 and 64.
		/// </summary>
		SelectingTimeSlots = 0x10,
		DraggingAppointments = 0x20,
		ResizingAppointment = 0x40
	}

	/// <summary>The actions of the day view's keys.</summary>
	public enum UltraDayViewAction
	{
		/// <summary>
		/// These actions are the targets of the key and action-state mappings in
		/// UltraDayViewKeyActionMappings.
		/// </summary>
		NextTimeSlot,
		PreviousTimeSlot,
		SameTimeSlotNextDay,
		SameTimeSlotPreviousDay,
		FirstWorkingHourTimeSlot,
		LastWorkingHourTimeSlot,
		PageUp,
		PageDown,
		NextVisibleDay,
		PreviousVisibleDay,
		DeleteSelectedAppointments,
		EndCurrentEditSaveChanges,
		EndCurrentEditDiscardChanges,
		EnterEditMode
	}

	/// <summary>
	/// The members take the default values 0 to 14. DayViewEventManager sizes its table from their
	/// count and indexes it with int casts, so the values must stay consecutive from zero.
	/// </summary>
	public enum DayViewEventIds
	{
		BeforeAppointmentEdited,
		AfterAppointmentEdited,
		BeforeAppointmentsMoved,
		AfterAppointmentsMoved,
		BeforeAppointmentResized,
		AfterAppointmentResized,
		BeforeTimeSlotSelectionChanged,
		AfterTimeSlotSelectionChanged,
		BeforeAllDayAreaSelectionChanged,
		AfterAllDayAreaSelectionChanged,
		BeforeAppointmentToolTipDisplayed,
		BeforeAppointmentsDeleted,
		AfterAppointmentsDeleted,
		BeforeScroll,
		AfterScroll
	}

	public enum CalendarInfoEventIds
	{
		BeforeAppointmentActivated, AfterAppointmentActivated,
		BeforeAppointmentDeactivated, AfterAppointmentDeactivated,
		BeforeAppointmentDataChanged, AfterAppointmentDataChanged,
		BeforeAppointmentSelected, AfterAppointmentSelected,
		BeforeAppointmentUnselected, AfterAppointmentUnselected,
		BeforeAppointmentSelectionChanged, AfterAppointmentSelectionChanged,
		AfterAppointmentsChanged,
		BeforeHolidayActivated, AfterHolidayActivated,
		BeforeHolidayDeactivated, AfterHolidayDeactivated,
		BeforeHolidayDataChanged, AfterHolidayDataChanged,
		BeforeHolidaySelectionChanged, AfterHolidaySelectionChanged,
		BeforeNoteActivated, AfterNoteActivated,
		BeforeNoteDeactivated, AfterNoteDeactivated,
		BeforeNoteDataChanged, AfterNoteDataChanged,
		BeforeDisplayAppointmentDialog,
		BeforeValidateAppointment,
		CalendarInfoChanged,
		/// <summary>
		/// Because values start at zero, this last member's value equals the number of ids listed
		/// before it.
		/// </summary>
		NumberOfEvents
	}

	public enum CalendarInfoEventGroups { AllEvents, BeforeEvents, AfterEvents }
	public enum CalendarLookEventIds { ResolveAppearance }
	public enum CalendarLookEventGroups { AllEvents, BeforeEvents, AfterEvents }

	/// <summary>The properties whose changes the schedule's objects tell of.</summary>
	public enum PropertyIds
	{
		/// <summary>
		/// These ids name the changed property in notifications, as VisibleDaysCollection does with
		/// VisibleDays.
		/// </summary>
		Action, ActiveDay, AllDayEvent, AllDayEventAppearance, AllDayEventAreaAppearance, Appearance, Appointment,
		AppointmentAppearance, Appointments, AutoAppointmentDialog, BarColor, BorderStyle, CalendarInfo,
		CalendarInfoStreamer, CalendarLook, Command, Date, Day, DayHeaderAppearance, Description, DialogText,
		DisplayInterval, DisplayIntervalUnits, EditAppearance, Enabled, EndDateTime, FirstVisibleTimeSlot,
		HeaderAppearance, HideTimeSlotDescriptorArea, HolidayAppearance, Holidays, IdleTimeBarColor, IsWorkDay,
		Location, Locked, LongDescription, MinimumVisibleTimeSlots, NonWorkingHourTimeSlotAppearance, Note, Notes,
		Parameters, Reminder, ScrollBarLook, ScrollbarVisible, SelectedAppointmentAppearance, SelectedDays,
		SelectedHolidayAppearance, SelectedTimeSlotAppearance, SelectedVisibleDayAppearance, ShortDescription,
		SnoozeInterval, SnoozeIntervalUnits, SnoozeTime, Snoozed, StartDate, StartDateTime, Subject,
		TimeSlotDescriptorAppearance, TimeSlotInterval, TimeSlots, Type, Visible, VisibleDays, WorkDayEndTime,
		WorkDayStartTime, WorkingHourTimeSlotAppearance, DaysOfWeek, SelectedAppointments, SelectedDateRanges
	}
}
