/*
 * Holds the data the schedule views share and turns changes to it into events. Collections are
 * made on first access. Appointments, Notes and each DayOfWeek are hooked to one shared handler,
 * which re-raises their changes as CalendarInfoChanged under a calendar-level property id. Day
 * objects are cached one per date, and the active day is one of them, created for today if none is
 * set. MinDate, MaxDate and the enabled days of the week decide which dates can be selected and
 * navigated to. The internal Fire methods let the collections raise the calendar's own events.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule
{
	public delegate void BeforeActiveDayChangedEventHandler(object sender, BeforeActiveDayChangedEventArgs e);
	public delegate void AfterActiveDayChangedEventHandler(object sender, AfterActiveDayChangedEventArgs e);
	public delegate void BeforeSelectedDateRangeChangeEventHandler(object sender, BeforeSelectedDateRangeChangeEventArgs e);
	public delegate void BeforeSelectedAppointmentsEventHandler(object sender, BeforeSelectedAppointmentsEventArgs e);
	public delegate void CancelableAppointmentEventHandler(object sender, CancelableAppointmentEventArgs e);
	public delegate void AppointmentEventHandler(object sender, AppointmentEventArgs e);
	public delegate void CalendarInfoChangedEventHandler(object sender, CalendarInfoChangedEventArgs e);
	public delegate void DisplayAppointmentDialogEventHandler(object sender, DisplayAppointmentDialogEventArgs e);

	/// <summary>
	/// The schedule's data shared by its views: the days and the active day, the appointments (the engine's, through
	/// AppointmentsCollection), notes and holidays, what is selected, the days of the week, and the reminders. It
	/// raises the Before (cancelable) and After events of every change of selection and active day.
	/// </summary>
	[ToolboxItem(true)]
	public class UltraCalendarInfo : Component
	{
		/// <summary>
		/// Default work-day start and end, 8:00 and 17:00, stored as times on 1/1/0001 like the
		/// values RemoveDate makes.
		/// </summary>
		internal static readonly DateTime workDayStartTimeDefault = new DateTime(1, 1, 1, 8, 0, 0);
		internal static readonly DateTime workDayEndTimeDefault = new DateTime(1, 1, 1, 17, 0, 0);

		/// <summary>The appointments; a derived calendar may put its own collection here before they are first used.</summary>
		protected AppointmentsCollection appointments;
		NotesCollection notes;
		HolidaysCollection holidays;
		SelectedAppointmentsCollection selectedAppointments;
		SelectedNotesCollection selectedNotes;
		SelectedHolidaysCollection selectedHolidays;
		SelectedDateRanges selectedDateRanges;
		DaysOfWeekCollection daysOfWeek;
		AppearancesCollection appearances;
		/// <summary>
		/// Keyed by the date with its time removed; it holds one Day per date ever requested with
		/// create set.
		/// </summary>
		readonly Hashtable days = new Hashtable();
		readonly Hashtable activeReminders = new Hashtable();
		Day activeDay;
		CalendarInfoEventManager eventManager;
		PropChangeEventHandler subObjectPropChangeHandler;
		/// <summary>
		/// Defaults for the selectable range; the setters below strip any time from new values.
		/// </summary>
		DateTime minDate = new DateTime(1753, 1, 1), maxDate = new DateTime(9998, 12, 31);

		public UltraCalendarInfo() { }

		/// <summary>
		/// Adding to the container lets a designer-managed container dispose the component.
		/// </summary>
		public UltraCalendarInfo(IContainer container) : this() { container.Add(this); }

		#region Events

		public event BeforeActiveDayChangedEventHandler BeforeActiveDayChanged;
		public event AfterActiveDayChangedEventHandler AfterActiveDayChanged;
		public event BeforeSelectedDateRangeChangeEventHandler BeforeSelectedDateRangeChange;
		public event EventHandler AfterSelectedDateRangeChange;
		public event BeforeSelectedAppointmentsEventHandler BeforeSelectedAppointmentsChange;
		public event EventHandler AfterSelectedAppointmentsChange;
		public event CancelableAppointmentEventHandler BeforeDisplayReminderDialog;
		public event DisplayAppointmentDialogEventHandler BeforeDisplayAppointmentDialog;
		public event CancelableAppointmentEventHandler BeforeAppointmentAdded;
		public event AppointmentEventHandler AfterAppointmentAdded;
		public event CancelableAppointmentEventHandler BeforeAppointmentRemoved;
		public event EventHandler AfterAppointmentRemoved;
		public event CancelableAppointmentEventHandler BeforeInvokeAppointmentAction;
		public event AppointmentEventHandler AfterInvokeAppointmentAction;
		public event CalendarInfoChangedEventHandler CalendarInfoChanged;

		/// <summary>
		/// Each On method raises its event only when handlers are attached; derived calendars can
		/// override them to act first or to suppress the event.
		/// </summary>
		protected virtual void OnBeforeActiveDayChanged(BeforeActiveDayChangedEventArgs e) { if (BeforeActiveDayChanged != null) BeforeActiveDayChanged(this, e); }
		protected virtual void OnAfterActiveDayChanged(AfterActiveDayChangedEventArgs e) { if (AfterActiveDayChanged != null) AfterActiveDayChanged(this, e); }
		protected virtual void OnBeforeSelectedDateRangeChange(BeforeSelectedDateRangeChangeEventArgs e) { if (BeforeSelectedDateRangeChange != null) BeforeSelectedDateRangeChange(this, e); }
		protected virtual void OnAfterSelectedDateRangeChange(EventArgs e) { if (AfterSelectedDateRangeChange != null) AfterSelectedDateRangeChange(this, e); }
		protected virtual void OnBeforeSelectedAppointmentsChange(BeforeSelectedAppointmentsEventArgs e) { if (BeforeSelectedAppointmentsChange != null) BeforeSelectedAppointmentsChange(this, e); }
		protected virtual void OnAfterSelectedAppointmentsChange(EventArgs e) { if (AfterSelectedAppointmentsChange != null) AfterSelectedAppointmentsChange(this, e); }
		protected virtual void OnBeforeDisplayReminderDialog(CancelableAppointmentEventArgs e) { if (BeforeDisplayReminderDialog != null) BeforeDisplayReminderDialog(this, e); }
		protected virtual void OnBeforeDisplayAppointmentDialog(DisplayAppointmentDialogEventArgs e) { if (BeforeDisplayAppointmentDialog != null) BeforeDisplayAppointmentDialog(this, e); }
		protected virtual void OnBeforeAppointmentAdded(CancelableAppointmentEventArgs e) { if (BeforeAppointmentAdded != null) BeforeAppointmentAdded(this, e); }
		protected virtual void OnAfterAppointmentAdded(AppointmentEventArgs e) { if (AfterAppointmentAdded != null) AfterAppointmentAdded(this, e); }
		protected virtual void OnBeforeAppointmentRemoved(CancelableAppointmentEventArgs e) { if (BeforeAppointmentRemoved != null) BeforeAppointmentRemoved(this, e); }
		protected virtual void OnAfterAppointmentRemoved(EventArgs e) { if (AfterAppointmentRemoved != null) AfterAppointmentRemoved(this, e); }
		protected virtual void OnBeforeInvokeAppointmentAction(CancelableAppointmentEventArgs e) { if (BeforeInvokeAppointmentAction != null) BeforeInvokeAppointmentAction(this, e); }
		protected virtual void OnAfterInvokeAppointmentAction(AppointmentEventArgs e) { if (AfterInvokeAppointmentAction != null) AfterInvokeAppointmentAction(this, e); }
		protected virtual void OnCalendarInfoChanged(CalendarInfoChangedEventArgs e) { if (CalendarInfoChanged != null) CalendarInfoChanged(this, e); }

		internal void FireBeforeAppointmentAdded(CancelableAppointmentEventArgs e) { OnBeforeAppointmentAdded(e); }
		internal void FireAfterAppointmentAdded(AppointmentEventArgs e) { OnAfterAppointmentAdded(e); }
		internal void FireBeforeAppointmentRemoved(CancelableAppointmentEventArgs e) { OnBeforeAppointmentRemoved(e); }
		internal void FireAfterAppointmentRemoved(EventArgs e) { OnAfterAppointmentRemoved(e); }
		internal void FireBeforeInvokeAppointmentAction(CancelableAppointmentEventArgs e) { OnBeforeInvokeAppointmentAction(e); }
		internal void FireAfterInvokeAppointmentAction(AppointmentEventArgs e) { OnAfterInvokeAppointmentAction(e); }
		internal void FireBeforeNoteAdded(CancelableNoteEventArgs e) { }
		internal void FireAfterNoteAdded(NoteEventArgs e) { }
		internal void FireBeforeNoteRemoved(CancelableNoteEventArgs e) { }
		internal void FireAfterNoteRemoved(EventArgs e) { }

		internal void FireBeforeSelectedDateRangeChange(BeforeSelectedDateRangeChangeEventArgs e) { OnBeforeSelectedDateRangeChange(e); }
		/// <summary>
		/// CalendarInfoChanged with SelectedDays is raised before the After event, so the views
		/// update before After handlers run.
		/// </summary>
		internal void FireAfterSelectedDateRangeChange()
		{
			NotifyPropChange(PropertyIds.SelectedDays, null);
			OnAfterSelectedDateRangeChange(EventArgs.Empty);
		}
		internal void FireBeforeSelectedAppointmentsChange(BeforeSelectedAppointmentsEventArgs e) { OnBeforeSelectedAppointmentsChange(e); }
		/// <summary>
		/// Same order as for date ranges: CalendarInfoChanged first, then
		/// AfterSelectedAppointmentsChange.
		/// </summary>
		internal void FireAfterSelectedAppointmentsChange()
		{
			NotifyPropChange(PropertyIds.SelectedAppointments, null);
			OnAfterSelectedAppointmentsChange(EventArgs.Empty);
		}

		/// <summary>
		/// One event manager per calendar, made on first access.
		/// </summary>
		public CalendarInfoEventManager EventManager { get { return eventManager ?? (eventManager = new CalendarInfoEventManager(this)); } }

		#endregion

		#region Change notification

		/// <summary>The handler hooked on sub-objects: their changes come to OnSubObjectPropChanged.</summary>
		protected PropChangeEventHandler SubObjectPropChangeHandler
		{
			// Cached, so the same delegate instance is hooked on every sub-object.
			get { return subObjectPropChangeHandler ?? (subObjectPropChangeHandler = new PropChangeEventHandler(OnSubObjectPropChanged)); }
		}

		/// <summary>A change of one of the calendar's collections or objects is told to the views as a change of
		/// the calendar (Appointments, Notes, ...) in CalendarInfoChanged.</summary>
		protected virtual void OnSubObjectPropChanged(PropChangeInfo propChangeInfo)
		{
			// A change whose source is the calendar itself is passed on without wrapping.
			if (propChangeInfo.Source == this) { OnCalendarInfoChanged(new CalendarInfoChangedEventArgs(propChangeInfo)); return; }
			// The source decides the id: the appointments collection maps to Appointments, notes
			// to Notes and any DayOfWeek to DaysOfWeek. Otherwise the change's own id is used if
			// it is a PropertyIds, else CalendarInfo. The original change is kept as the trigger
			// of the new one.
			PropertyIds id = propChangeInfo.Source == appointments ? PropertyIds.Appointments
				: propChangeInfo.Source == notes ? PropertyIds.Notes
				: propChangeInfo.Source is DayOfWeek ? PropertyIds.DaysOfWeek
				: propChangeInfo.PropId is PropertyIds ? (PropertyIds)propChangeInfo.PropId : PropertyIds.CalendarInfo;
			OnCalendarInfoChanged(new CalendarInfoChangedEventArgs(new PropChangeInfo(this, id, propChangeInfo)));
		}

		/// <summary>
		/// trigger may be null, as it is for active day and selection changes.
		/// </summary>
		internal void NotifyPropChange(PropertyIds propId, PropChangeInfo trigger)
		{
			OnCalendarInfoChanged(new CalendarInfoChangedEventArgs(new PropChangeInfo(this, propId, trigger)));
		}

		#endregion

		#region Collections

		/// <summary>
		/// If a derived calendar set the protected field before the first read, this getter does
		/// not hook it to the change handler.
		/// </summary>
		public virtual AppointmentsCollection Appointments
		{
			get
			{
				if (appointments == null)
				{
					appointments = new AppointmentsCollection(this);
					appointments.SubObjectPropChanged += SubObjectPropChangeHandler;
				}
				return appointments;
			}
		}

		public NotesCollection Notes
		{
			get
			{
				if (notes == null)
				{
					notes = new NotesCollection(this);
					notes.SubObjectPropChanged += SubObjectPropChangeHandler;
				}
				return notes;
			}
		}

		/// <summary>
		/// These collections are not hooked to the change handler, so their changes do not reach
		/// CalendarInfoChanged this way.
		/// </summary>
		public HolidaysCollection Holidays { get { return holidays ?? (holidays = new HolidaysCollection()); } }
		public SelectedAppointmentsCollection SelectedAppointments { get { return selectedAppointments ?? (selectedAppointments = new SelectedAppointmentsCollection(this)); } }
		public SelectedNotesCollection SelectedNotes { get { return selectedNotes ?? (selectedNotes = new SelectedNotesCollection()); } }
		public SelectedHolidaysCollection SelectedHolidays { get { return selectedHolidays ?? (selectedHolidays = new SelectedHolidaysCollection()); } }
		public SelectedDateRanges SelectedDateRanges { get { return selectedDateRanges ?? (selectedDateRanges = new SelectedDateRanges(this)); } }

		public DaysOfWeekCollection DaysOfWeek
		{
			get
			{
				if (daysOfWeek == null)
				{
					daysOfWeek = new DaysOfWeekCollection(this);
					// Each day of the week is hooked once, when the collection is first made.
					foreach (DayOfWeek d in daysOfWeek) d.SubObjectPropChanged += SubObjectPropChangeHandler;
				}
				return daysOfWeek;
			}
		}

		public AppearancesCollection Appearances { get { return appearances ?? (appearances = new AppearancesCollection()); } }

		/// <summary>The reminders whose timers run.</summary>
		internal Hashtable ActiveReminders { get { return activeReminders; } }

		/// <summary>How appointments and holidays are selected.</summary>
		public SelectType SelectTypeActivity { get; set; } = SelectType.Extended;
		/// <summary>How days are selected.</summary>
		public SelectType SelectTypeDay { get; set; } = SelectType.Extended;

		#endregion

		#region Days

		/// <summary>
		/// The time is dropped from both bounds; the setters do not check them against each other.
		/// </summary>
		public DateTime MinDate { get { return minDate; } set { minDate = RemoveTime(value); } }
		public DateTime MaxDate { get { return maxDate; } set { maxDate = RemoveTime(value); } }

		/// <summary>The Day object of the date (one per date), made when create is true and it does not exist yet.</summary>
		public Day GetDay(DateTime date, bool create)
		{
			// Removing the time makes 9:00 and 17:00 of one date share a single Day.
			date = RemoveTime(date);
			Day d = (Day)days[date];
			// With create false, a date never requested gives null.
			if (d == null && create) days[date] = d = new Day(this, date);
			return d;
		}

		/// <summary>
		/// A new Week is made on every call; weeks are not cached.
		/// </summary>
		public Week GetWeek(DateTime date) { return new Week(this, date); }

		/// <summary>The week of the number in the year.</summary>
		public Week GetWeek(int weekNumber, int year)
		{
			// Starts 7 × (weekNumber - 1) days after January 1 (week 3 starts at January 15) and
			// steps forward a day at a time until Week.NumberOf reaches the number or the year
			// ends. A start already in the next year skips the loop.
			DateTime date = new DateTime(year, 1, 1).AddDays(7 * (weekNumber - 1));
			while (Week.NumberOf(date) < weekNumber && date.Year == year) date = date.AddDays(1);
			return new Week(this, date);
		}

		public Day ActiveDay
		{
			// The first read without an active day creates and keeps today's Day.
			get { return activeDay ?? (activeDay = GetDay(DateTime.Today, true)); }
			set
			{
				// Null or the same object is ignored and raises no events.
				if (value == null || value == activeDay) return;
				BeforeActiveDayChangedEventArgs before = new BeforeActiveDayChangedEventArgs(value);
				OnBeforeActiveDayChanged(before);
				// Cancelling leaves the active day as it was and raises neither the change notice
				// nor the After event.
				if (before.Cancel) return;
				activeDay = value;
				NotifyPropChange(PropertyIds.ActiveDay, null);
				OnAfterActiveDayChanged(new AfterActiveDayChangedEventArgs(value));
			}
		}

		/// <summary>Sets the active day without raising the active day events.</summary>
		public Day ActiveDayNoNotify { set { if (value != null) activeDay = value; } }

		public bool IsDateEnabled(DateTime date)
		{
			date = RemoveTime(date);
			// Both bounds are inclusive, and the day of the week must be enabled. For example, a
			// Sunday is not enabled while DaysOfWeek[Sunday].Enabled is false.
			return date >= minDate && date <= maxDate && DaysOfWeek[date.DayOfWeek].Enabled;
		}

		public bool IsDateSelectable(DateTime date) { return IsDateEnabled(date); }

		/// <summary>Finds the nearest selectable date from the date (itself included), looking forward or backward;
		/// false when there is none within a week.</summary>
		public bool GetClosestSelectableDate(DateTime date, ClosestDayToReturn direction, ref DateTime closestDate)
		{
			date = RemoveTime(date);
			// Checks at most seven dates and stops on leaving MinDate to MaxDate. For example,
			// going forward from a Saturday with the weekend disabled finds Monday at i = 2. On
			// false, closestDate keeps its old value.
			for (int i = 0; i < 7 && date >= minDate && date <= maxDate; i++, date = date.AddDays(direction == ClosestDayToReturn.Forward ? 1 : -1))
				if (IsDateSelectable(date)) { closestDate = date; return true; }
			return false;
		}

		/// <summary>The appointments that take place in the range of dates (whole days).</summary>
		public AppointmentsSubsetCollection GetAppointmentsInRange(DateTime startDate, DateTime endDate)
		{
			return new AppointmentsSubsetCollection(this, startDate, endDate, true);
		}

		public virtual bool DoesDateRangeHaveActivity(DateTime startDateTime, DateTime endDateTime, bool useTime)
		{
			// The public check uses the visible-appointment test; derived calendars can override
			// either one.
			return DoesDateRangeHaveVisibleActivity(startDateTime, endDateTime, useTime);
		}

		internal bool DoesDateRangeHaveVisibleActivity(DateTime date) { return DoesDateRangeHaveVisibleActivity(date, date, false); }
		internal bool DoesDateRangeHaveVisibleActivity(DateTime startDate, DateTime endDate) { return DoesDateRangeHaveVisibleActivity(startDate, endDate, false); }

		/// <summary>Whether a visible appointment takes place in the range (whole days unless useTime).</summary>
		protected virtual bool DoesDateRangeHaveVisibleActivity(DateTime startDateTime, DateTime endDateTime, bool useTime)
		{
			if (!useTime)
			{
				// Without useTime the range is widened to whole days. For example, 10:00 to 10:00
				// on one day becomes 00:00 to the last tick before midnight.
				startDateTime = ForceEarliestTimeOfDay(startDateTime);
				endDateTime = ForceLatestTimeOfDay(endDateTime);
			}
			foreach (Appointment a in Appointments)
				if (a.Visible && a.StartDateTime <= endDateTime && a.EndDateTime >= startDateTime) return true;
			return false;
		}

		public virtual bool DoesDateHaveMultiDayActivity(DateTime date)
		{
			DateTime start = ForceEarliestTimeOfDay(date), end = ForceLatestTimeOfDay(date);
			foreach (Appointment a in Appointments)
				if (a.Visible && a.StartDateTime <= end && a.EndDateTime >= start && (a.AllDayEvent || a.StartDateTime.Date != a.EndDateTime.Date)) return true;
			return false;
		}

		#endregion

		#region Dialogs

		/// <summary>Tells that a reminder's time has come: OnBeforeDisplayReminderDialog is raised, and unless it is
		/// cancelled the reminder is shown in a message box.</summary>
		public void DisplayReminderDialog(Appointment appointment)
		{
			CancelableAppointmentEventArgs e = new CancelableAppointmentEventArgs(appointment);
			OnBeforeDisplayReminderDialog(e);
			if (e.Cancel) return;
			// The message box shows the start in the general short format above the subject, with
			// the subject as its caption.
			MessageBox.Show(appointment.StartDateTime.ToString("g") + "\n" + appointment.Subject, appointment.Subject, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>Asks to show the dialog of an appointment; the schedule has no dialog of its own, so the request
		/// goes to BeforeDisplayAppointmentDialog only.</summary>
		public bool DisplayAppointmentDialog(Appointment appointment)
		{
			// The second argument tells handlers whether the appointment is already in the
			// collection.
			DisplayAppointmentDialogEventArgs e = new DisplayAppointmentDialogEventArgs(appointment, Appointments.Contains(appointment));
			OnBeforeDisplayAppointmentDialog(e);
			// Returns true unless a handler cancels.
			return !e.Cancel;
		}

		public bool DisplayAppointmentDialog(DateTime startDateTime, DateTime endDateTime, bool allDayEvent)
		{
			return false;
		}

		#endregion

		/// <summary>Moves an appointment into this calendar's collection from the calendar it had.</summary>
		internal bool ReparentAppointment(Appointment appointment, UltraCalendarInfo newOwner)
		{
			// The appointment is removed from the calendar it had, if that calendar still holds
			// it, and added to newOwner unless already there. With a null newOwner only the
			// removal happens.
			if (appointment.CalendarInfo != null && appointment.CalendarInfo.Appointments.Contains(appointment))
				appointment.CalendarInfo.Appointments.Remove(appointment);
			if (newOwner != null && !newOwner.Appointments.Contains(appointment))
				newOwner.Appointments.Add(appointment);
			return true;
		}

		#region Dates

		public static DateTime RemoveTime(DateTime date) { return date.Date; }
		/// <summary>
		/// Keeps hours, minutes and seconds on 1/1/0001 and drops milliseconds.
		/// </summary>
		public static DateTime RemoveDate(DateTime date) { return new DateTime(1, 1, 1, date.Hour, date.Minute, date.Second); }
		/// <summary>
		/// Building a new DateTime drops the milliseconds too and leaves the Kind Unspecified.
		/// </summary>
		public static DateTime RemoveSeconds(DateTime date) { return new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, 0); }
		public static DateTime ForceEarliestTimeOfDay(DateTime date) { return date.Date; }
		/// <summary>
		/// The last tick of the day, so inclusive comparisons take in the whole day.
		/// </summary>
		public static DateTime ForceLatestTimeOfDay(DateTime date) { return date.Date.AddDays(1).AddTicks(-1); }

		#endregion
	}
}
