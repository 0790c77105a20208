using System;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>The states of the month view its key action mappings test.</summary>
	[Flags]
	public enum UltraMonthViewSingleState
	{
		None = 0,
		Day = 1,
		DayFirstInWeek = 2,
		ActivityInEditMode = 4,
		ActivityIsLocked = 8,
		AutoAppointmentDialogEnabled = 0x10,
		NoSelectedActivities = 0x20,
		PivotItemIsActivity = 0x40,
		PivotItemIsDay = 0x80,
		SelectedAppointments = 0x100
	}

	/// <summary>The actions of the month (and week) view's keys.</summary>
	public enum UltraMonthViewSingleAction
	{
		NextDay, PreviousDay, SameDayOfWeekInNextWeek, SameDayOfWeekInPreviousWeek, FirstDayInWeek, LastDayInWeek,
		ScrollUpByLargeChange, ScrollDownByLargeChange, NextActivityByTab, PreviousActivityByTab, ToggleDaySelection,
		EnterEditMode, ExitEditModeAndCancelChanges, ExitEditModeAndSaveChanges, DisplayAppointmentDialog,
		AddNewAppointment, RemoveSelectedActivities
	}

	public enum UltraMonthViewSingleEventIds
	{
		BeforeAppointmentEdit, AfterAppointmentEdit, BeforeScroll, AfterScroll, MoreActivityIndicatorClicked, DayOfWeekHeaderClicked
	}

	public enum UltraMonthViewSingleEventGroups { AllEvents, BeforeEvents, AfterEvents }

	/// <summary>The states of the week view its key action mappings test.</summary>
	[Flags]
	public enum UltraWeekViewState { None = 0, Day = 1, ActivityInEditMode = 4 }

	/// <summary>The actions of the week view's keys.</summary>
	public enum UltraWeekViewAction { NextDay, PreviousDay, NextWeek, PreviousWeek }

	/// <summary>The states of the year (multi-month) view its key action mappings test.</summary>
	[Flags]
	public enum MonthViewMultiState { None = 0, ActiveDay = 1 }

	/// <summary>The actions of the year (multi-month) view's keys.</summary>
	public enum MonthViewMultiAction { NextDay, PreviousDay, NextWeek, PreviousWeek }

	public enum DayDisplayStyleEnum { Default, Automatic, Full, Medium, Short, ShowDayOfWeek }
	public enum WeekendDisplayStyleEnum { Full, Compressed }
	[Flags]
	public enum ActivityDisplayStyleEnum { None = 0, Appointments = 1 }
	public enum YearDisplayStyleEnum { FirstDayOfYear, FirstDayOfMonth }
	public enum TimeDisplayStyleEnum { None, Time, Time12Hour, Time24Hour, Clock, UseSystemSetting }
	public enum DayDisplayStyle { Text, Image }
	public enum ResizeMode { Default, Year }

	public delegate void BeforeAppointmentEditEventHandler(object sender, BeforeAppointmentEditEventArgs e);
	public delegate void AfterAppointmentEditEventHandler(object sender, AfterAppointmentEditEventArgs e);
	public delegate void BeforeScrollEventHandler(object sender, BeforeScrollEventArgs e);
	public delegate void MoreActivityIndicatorClickedEventHandler(object sender, MoreActivityIndicatorClickedEventArgs e);
}
