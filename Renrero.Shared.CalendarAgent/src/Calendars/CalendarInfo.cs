/*
 * Keeps the schedule's appointments in sync with the calendar store in CalendarEngine.Instance,
 * and raises events so views can follow each change. Each add, delete, copy or move goes to the
 * engine first, then to the local AppointmentsCollection, then out as an event. Reminders skip the
 * built-in dialog and go to a ReminderView balloon; choosing an entry there selects the
 * appointment. Search fills a TreeListView, and recurring results are paged into child rows.
 * Work-week mode reshapes day selections, and currentMonth records the month of the prior
 * selection so callers can tell when the selection is stale.
 */
using System;
using System.Collections;
using System.ComponentModel;

using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using Microsoft.Win32;

using System.Windows.Forms;

using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Groups;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.Appointments;
using Renrero.Shared.CalendarBeans.Recurrence;

using Renrero.Shared.CalendarAgent.Reminders;

namespace Renrero.Shared.CalendarAgent.Calendars
{
    public class CalendarInfo : Infragistics.Win.UltraWinSchedule.UltraCalendarInfo
    {
        /// <summary>
        /// Starts at ActiveDay's date in the constructor. After that it holds the start of the
        /// selection that was current just before each user range change. IsSelectedRangeStale
        /// compares against it.
        /// </summary>
        private DateTime currentMonth = DateTime.MinValue;
        /// <summary>
        /// Read only in OnBeforeSelectedDateRangeChange, where it switches on the work-week
        /// reshaping of new selections.
        /// </summary>
        private bool workWeekSelectionMode = false;

        /// <summary>
        /// Created hidden in the constructor and shown on demand. Its entries are removed on
        /// delete, reload and resubscribe, and refreshed when a reminder-enabled appointment
        /// changes.
        /// </summary>
        ReminderView balloon;
        public delegate void OnAppointmentChanged(object sender, AppointmentChangedEventArgs e);
        public delegate void OnCalendarAdded(object sender, CalendarEventArgs e);
        public delegate void OnCalendarChanged(object sender, CalendarEventArgs e);
        public delegate void OnCalendarRemoved(object sender, CalendarEventArgs e);
        public delegate void OnGroupAdded(object sender, GroupEventArgs e);
        public delegate void OnGroupRemoved(object sender, GroupEventArgs e);
        public delegate void OnReloaded(object sender, EventArgs e);
        public delegate void OnSyncWithPalm(object sender, EventArgs e);
        /// <summary>
        /// Raised after a balloon pick has been mapped to its root appointment and made the
        /// selection. The same event args are passed on.
        /// </summary>
        public event ReminderView.OnAppointmentSelected AlarmAppointmentSelected;
        public event OnGroupAdded GroupAdded;
        public event OnGroupRemoved GroupRemoved;
        public event OnCalendarAdded CalendarAdded;
        public event OnCalendarRemoved CalendarRemoved;
        public event OnReloaded Reloaded;
        public event OnCalendarChanged CalendarChanged;
        public event OnAppointmentChanged AppointmentChanged;
        /// <summary>
        /// Read from the engine singleton on every access, so it reflects the groups after a
        /// ReloadAll.
        /// </summary>
        public ICGroups Groups
        {
            get
            {
                return CalendarEngine.Instance.Groups;
            }
        }
        /// <summary>
        /// Getting returns the first selected appointment, or null when none is selected. Setting
        /// replaces the whole selection with that one appointment; setting null only clears the
        /// selection.
        /// </summary>
        public Appointment SelectedAppointment
        {
            get
            {
                if (this.SelectedAppointments != null && this.SelectedAppointments.Count > 0)
                    return this.SelectedAppointments[0];
                else
                    return null;
            }
            set
            {
                this.SelectedAppointments.Clear();

                if (value != null)
                    this.SelectedAppointments.Add(value);
            }
        }

        /// <summary>
        /// Set while OnBeforeSelectedDateRangeChange rewrites SelectedDateRanges itself. The nested
        /// change notification then passes straight through instead of running the work-week logic
        /// again.
        /// </summary>
        bool moddingDateRange = false;

        /// <summary>
        /// The balloon and its handler come first so reminders raised during loading have somewhere
        /// to go. The collection is filled from the groups argument, not from the engine.
        /// currentMonth is read only after InitializeComponent has run.
        /// </summary>
        public CalendarInfo(ICGroups groups)
        {
            balloon = new ReminderView();
            balloon.AppointmentSelected += new ReminderView.OnAppointmentSelected(OnAlarmAppointmentSelected);
            balloon.Visible = false;

            // The collection is owned by this object, and the Appointments override returns this
            // same instance to the base class.
            this.appointments = new Infragistics.Win.UltraWinSchedule.AppointmentsCollection(this);
            this.appointments.LoadGroups(groups);

            // Handle the SubObjectPropChanged event to detect changes
            // made to the appointments in the collection of Appointment objects.
            appointments.SubObjectPropChanged +=
                new Infragistics.Shared.PropChangeEventHandler(this.SubObjectPropChangeHandler);


            InitializeComponent();

            currentMonth = ActiveDay.Date;
        }

        /// <summary>
        /// Cancel is set before the base call so the built-in reminder dialog is suppressed.
        /// Reminders already dismissed are dropped; the rest go to the balloon.
        /// </summary>
        protected override void OnBeforeDisplayReminderDialog(CancelableAppointmentEventArgs e)
        {
            e.Cancel = true;

            base.OnBeforeDisplayReminderDialog(e);


            // if reminder already dismissed, then ignore
            if (e.Appointment.ReminderDismissed) return;

            this.balloon.Show(e.Appointment);
        }

        /// <summary>
        /// A recurring appointment whose model is not the reminder's owner is swapped for the
        /// collection appointment whose model is that owner. AppointmentForModel returns null when
        /// none matches, and the swap still goes ahead.
        /// </summary>
        private void OnAlarmAppointmentSelected(object sender, AppointmentSelectedEventArgs e)
        {
            if (e.Appointment.Recurs && e.Appointment.Model != e.Appointment.Reminder.Owner)
            {
                e.Appointment = AppointmentForModel((ICAppointment)e.Appointment.Reminder.Owner);
            }

            SelectedAppointment = e.Appointment;

            if (AlarmAppointmentSelected != null)
                AlarmAppointmentSelected(this, e);
        }
        /// <summary>
        /// Fills one page of child rows for a recurring search result; non-recurring results are
        /// left untouched. Each page starts from LastDateShown when set, or from the appointment's
        /// start otherwise, and shows up to n occurrences.
        /// </summary>
        public void GetSearchResultItems(CalendarSearchResult item, int n)
        {
            ICAppointment model = item.Appointment;
            if (model.Recurs)
            {
                item.Items.Clear();

                ICRecurrence recRule = model.RecurrenceRule;
                DateTime start;
                if (item.HasShownDate)
                    start = item.LastDateShown;
                else
                    start = model.StartDate;

                // Extra dates are requested so skipped exemptions still leave n rows. For example,
                // n = 5 with 2 exemptions asks for 7 dates; if 2 of those are exempt, 5 rows are
                // added.
                DateSet dates = recRule.GetDates(start, n + model.RecurrenceRule.Exemptions.Count);
                // An upward "more" row goes first only on a later page, when both the last shown
                // date and start lie after the appointment's start.
                if (item.HasShownDate && item.LastDateShown > item.Appointment.StartDate && start > model.StartDate)
                {
                    MoreItemTop top = new MoreItemTop(item);
                    item.Items.AddFirst(top);
                }

                int added = 0;

                // num is n, or fewer when the rule yields fewer dates. With 3 dates and n = 5,
                // only 3 rows are added and the third counts as last.
                int num = dates.Count > n ? n : dates.Count;

                // True whenever the appointment starts on or before the rule's EndingOn, false
                // otherwise.
                bool forever = model.StartDate <= recRule.EndingOn ? true : false;

                foreach (DateTime dt in dates)
                {
                    if (!model.RecurrenceRule.IsInExemptionList(dt))
                    {
                        if (added >= num)
                            break;
                        ICAppointment m = model.CreateRecurrenceCopy(dt);
                        m.Description = model.Description;
                        CalendarSearchResult x = new CalendarSearchResult(m);
                        item.Items.AddLast(x);

                        // The last row's start becomes LastDateShown, where the next call to this
                        // method begins.
                        if (added == (num - 1)) //last item
                        {
                            // The date is always stored when forever is false or a page was
                            // already shown. On a first page with forever true, it is stored only
                            // when the occurrence starts before EndingOn.
                            if (!forever || (forever && item.HasShownDate) || (!item.HasShownDate && m.StartDate < recRule.EndingOn))
                                item.LastDateShown = m.StartDate;
                        }
                        added++;
                    }
                }

                {
                    // Looks only at the last child that is a result row. When no occurrence was
                    // added, the last child may be the top "more" row, and n2 then stays null.
                    CalendarSearchResult n2 = null;
                    if (item.Items.Count > 0 && item.Items[item.Items.Count - 1] is CalendarSearchResult)
                        n2 = (CalendarSearchResult)item.Items[item.Items.Count - 1];

                    // A downward "more" row is appended when forever is false, or when the last
                    // occurrence shown still starts before EndingOn.
                    if (!forever || (n2 != null && n2.Appointment.StartDate < recRule.EndingOn))
                    {
                        MoreItemBottom mn = new MoreItemBottom(item);
                        item.Items.AddLast(mn);
                    }
                }
            }
        }

        public Infragistics.Win.UltraWinSchedule.Appointment GetNextRecurrence(Infragistics.Win.UltraWinSchedule.Appointment rootRecurrence, DateTime after)
        {
            return this.Appointments.GetNextRecurrence(rootRecurrence, after);
        }

        /// <summary>
        /// The view is cleared and refilled between BeginUpdate and EndUpdate. Each ICAppointment
        /// found becomes one top-level row; other object types are skipped, and a null or empty
        /// result leaves the view empty.
        /// </summary>
        public void Search(SearchCriteria search, TreeListView tlView)
        {
            tlView.BeginUpdate();
            tlView.Items.Clear();
            ArrayList appList = CalendarEngine.Instance.Search(search);
            if (appList != null && appList.Count > 0)
            {
                foreach (object o in appList)
                {
                    if (o is ICAppointment)
                    {
                        ICAppointment m = (ICAppointment)o;
                        tlView.Items.Add(new CalendarSearchResult(m));
                    }
                }
            }
            tlView.EndUpdate();
        }

        /// <summary>
        /// Hands base-class code the collection built in the constructor, so all lookups go through
        /// the group-loaded appointments.
        /// </summary>
        public override Infragistics.Win.UltraWinSchedule.AppointmentsCollection Appointments
        {
            get
            {
                return appointments;
            }
        }
        /// <summary>
        /// Date-only ranges inside one calendar month go to the collection's own check; ranges with
        /// time, or spanning months, go to the base. For example, the 3rd to the 9th of one month
        /// uses the collection, and the 30th to the 2nd of the next uses the base.
        /// </summary>
        protected override bool DoesDateRangeHaveVisibleActivity(DateTime startDateTime, DateTime endDateTime, bool useTime)
        {
            if (useTime || (startDateTime.Year != endDateTime.Year || startDateTime.Month != endDateTime.Month))
                return base.DoesDateRangeHaveVisibleActivity(startDateTime, endDateTime, useTime);

            return appointments.DoesDateRangeHaveVisibleActivity(startDateTime, endDateTime);
        }
        /// <summary>
        /// Routes calls with the same month rule as DoesDateRangeHaveVisibleActivity above.
        /// </summary>
        public override bool DoesDateRangeHaveActivity(DateTime startDateTime, DateTime endDateTime, bool useTime)
        {
            if (useTime || (startDateTime.Year != endDateTime.Year || startDateTime.Month != endDateTime.Month))
                return base.DoesDateRangeHaveActivity(startDateTime, endDateTime, useTime);

            return appointments.DoesDateRangeHaveActivity(startDateTime, endDateTime);
        }
        public override bool DoesDateHaveMultiDayActivity(DateTime date)
        {
            return appointments.DoesDateHaveMultiDayActivity(date);
        }

        /// <summary>
        /// Linear scan comparing models by reference, so it returns the first match or null.
        /// </summary>
        public Appointment AppointmentForModel(ICAppointment app)
        {
            foreach (Appointment appoint in this.Appointments)
            {
                if (appoint.Model == app)
                    return appoint;
            }
            return null;
        }

        public void RefreshCalendar(ICCalendar calendar)
        {
            this.Appointments.RefreshCalendar(calendar);
        }
        /// <summary>
        /// The engine reloads first, optionally saving beforehand. Only then are balloon entries
        /// dropped and the collection refilled from the engine's new groups, followed by Reloaded.
        /// </summary>
        public void ReloadAll(bool saveFirst)
        {

            CalendarEngine.Instance.ReloadAll(saveFirst);

            LetGoOfReminders(null);
            this.Appointments.LoadGroups(CalendarEngine.Instance.Groups);
            FireReloaded();
        }
        /// <summary>
        /// Extended selection lets several days be selected at once. The BeforeActiveDayChanged
        /// handler wired here is empty.
        /// </summary>
        private void InitializeComponent()
        {
            this.SelectTypeDay = Infragistics.Win.UltraWinSchedule.SelectType.Extended;

            this.BeforeActiveDayChanged += new Infragistics.Win.UltraWinSchedule.BeforeActiveDayChangedEventHandler(this.CalendarInfo_BeforeActiveDayChanged);
        }

        /// <summary>
        /// True when ActiveDay lies in another month, or in the same month of another year, than
        /// currentMonth.
        /// </summary>
        public bool IsSelectedRangeStale
        {
            get
            {
                if (this.ActiveDay.Date.Month != currentMonth.Month)
                    return true;
                
                return (this.ActiveDay.Date.Year != currentMonth.Year);
            }
        }

        public bool WorkWeekSelectionMode
        {
            get { return workWeekSelectionMode; }
            set { workWeekSelectionMode = value; }
        }

        /// <summary>
        /// These three methods pass recurrence upkeep straight to the collection.
        /// </summary>
        public void UpdateRecurring()
        {
            this.Appointments.UpdateRecurring();
        }

        public void UpdateRecurring(DateTime period)
        {
            this.Appointments.UpdateRecurring(period);
        }

        public void ResetRecurring(Appointment rootRecurrence)
        {
            this.Appointments.ResetRecurring(rootRecurrence);
        }

        /// <summary>
        /// The model is registered with the engine before the wrapper joins the collection, then
        /// CalendarChanged is raised for the calendar.
        /// </summary>
        public Appointment AddAppointment(ICCalendar calendar, DateTime start, DateTime end, bool allDay, string text)
        {
            ICAppointment model = new ICAppointment(text, start, end, allDay, calendar);
            Appointment appoint = new Appointment(model);

            CalendarEngine.Instance.AddAppointment(calendar, model);

            this.Appointments.Add(appoint);
            FireCalendarChanged(calendar);
            return appoint;
        }

        /// <summary>
        /// Uses the appointment's own Calendar and Model, so both must be set before the call.
        /// </summary>
        public Appointment AddAppointment(Appointment appointment)
        {
            CalendarEngine.Instance.AddAppointment(appointment.Calendar, appointment.Model);

            this.Appointments.Add(appointment);
            FireCalendarChanged(appointment.Calendar);
            return appointment;
        }

        /// <summary>
        /// Creates the event with the title "New Event".
        /// </summary>
        public Appointment AddAppointment(ICCalendar calendar, DateTime start, DateTime end, bool allDay)
        {
            return AddAppointment(calendar, start, end, allDay, "New Event");

        }

        /// <summary>
        /// For an occurrence with a reminder, the reminder's owner becomes the series' root model
        /// before deletion. The balloon entry is removed, then the engine deletes the model and the
        /// collection drops the wrapper.
        /// </summary>
        public void DeleteAppointment(Appointment appointment)
        {
            if (appointment.IsRecurrence && appointment.HasReminder)
                appointment.Reminder.Owner = (ICAppointmentBean)appointment.Recurrence.Model;

            balloon.RemoveAppointment(appointment);
            CalendarEngine.Instance.DeleteAppointment(appointment.Model);

            this.Appointments.Remove(appointment);
            FireCalendarChanged(appointment.Calendar);
        }

        /// <summary>
        /// The original stays in place. The engine makes the new model, a wrapper is added under
        /// the target calendar, and both calendars raise CalendarChanged.
        /// </summary>
        public void CopyAppointment(Appointment appointment, ICCalendar calendar)
        {
            ICCalendar oldcal = appointment.Calendar;

            ICAppointment newapp = CalendarEngine.Instance.CopyAppointment(appointment.Model, calendar);
            Appointment appoint = new Appointment(newapp);
            appoint.Calendar = calendar;
            this.Appointments.Add(appoint);
            FireCalendarChanged(oldcal);
            FireCalendarChanged(calendar);
        }

        /// <summary>
        /// The old calendar is captured first, because appointment.Calendar changes below. The same
        /// wrapper leaves the collection, takes the new calendar and is added back, after the
        /// engine has moved its model.
        /// </summary>
        public void MoveAppointment(Appointment appointment, ICCalendar calendar)
        {
            ICCalendar lastCal = appointment.Calendar;
            CalendarEngine.Instance.MoveAppointment(appointment.Model, calendar);
            this.Appointments.Remove(appointment);
            appointment.Calendar = calendar;
            this.Appointments.Add(appointment);

            FireCalendarChanged(lastCal);
            FireCalendarChanged(calendar);
        }

        /// <summary>
        /// Does nothing unless the appointment is an occurrence. The balloon drops the series' root
        /// only when the reminder is enabled; then the engine deletes the occurrence's model.
        /// </summary>
        public void DeleteRecurrence(Appointment appointment)
        {
            if (appointment.IsRecurrence)
            {
                if (appointment.HasReminder)
                {
                    if (appointment.Reminder.Enabled)
                        balloon.RemoveAppointment(appointment.Recurrence);
                }

                CalendarEngine.Instance.DeleteRecurrence(appointment.Model);

                this.Appointments.Remove(appointment);
                FireCalendarChanged(appointment.Calendar);
            }
        }

        /// <summary>
        /// With a calendar, that calendar is removed and re-added so its appointments are rebuilt.
        /// With null, every calendar is reloaded from Groups. In both cases the matching balloon
        /// entries are released first.
        /// </summary>
        public void FinishedSubscribing(ICCalendar calendar)
        {
            LetGoOfReminders(calendar);
            if (calendar != null)
            {
                this.Appointments.RemoveCalendar(calendar);
                this.Appointments.AddCalendar(calendar);
            }
            else
                this.Appointments.LoadGroups(Groups);
        }

        /// <summary>
        /// The balloon lets go of the appointments of the calendar (of every calendar for null) before they
        /// are made anew: a reminder still due comes again at once with the new appointment, so that an
        /// event keeps one row.
        /// </summary>
        private void LetGoOfReminders(ICCalendar calendar)
        {
            foreach (Appointment appointment in this.Appointments)
                if (calendar == null || appointment.Calendar == calendar)
                    balloon.RemoveAppointment(appointment);
        }

        /// <summary>
        /// A null calendar is ignored. CalendarAdded carries only the calendar, not the group.
        /// </summary>
        public void AfterImport(ICCalendar newCal, ICGroup group)
        {
            if (newCal != null)
            {
                this.Appointments.AddCalendar(newCal);
                FireCalendarAdded(newCal, group);
            }
        }

        /// <summary>
        /// Returns whatever the engine's export reports; ExportCalendarAsICS below works the same
        /// way.
        /// </summary>
        public bool ExportCalendarAsRDF(ICCalendar cal, string filename)
        {
            return CalendarEngine.Instance.ExportCalendarAsRDF(cal, filename);
        }

        public bool ExportCalendarAsICS(ICCalendar cal, string filename)
        {
            return CalendarEngine.Instance.ExportCalendarAsICS(cal, filename);
        }

        /// <summary>
        /// The calendar goes into the engine's group first, then its appointments into the
        /// collection, then CalendarAdded.
        /// </summary>
        public void AddCalendar(ICGroup group, ICCalendar calendar)
        {
            CalendarEngine.Instance.AddCalendar(group, calendar);
            this.Appointments.AddCalendar(calendar);
            FireCalendarAdded(calendar, group);
        }

        /// <summary>
        /// The engine returns the group that held the calendar, which is passed to
        /// FireCalendarRemoved.
        /// </summary>
        public void DeleteCalendar(ICCalendar calendar)
        {

            ICGroup group = CalendarEngine.Instance.DeleteCalendar(calendar);
            this.Appointments.RemoveCalendar(calendar);
            FireCalendarRemoved(calendar, group);
        }

        /// <summary>
        /// Tells the collection that the calendar's check mark changed.
        /// </summary>
        public void ShowCalendar(ICCalendar calendar)
        {
            this.Appointments.CalendarCheckMarkChanged(calendar);
        }

        public ICollection Calendars
        {
            get
            {
                return this.Appointments.Calendars;

            }
        }

        public ICGroup NewGroup()
        {
            ICGroup group = CalendarEngine.Instance.NewGroup();
            FireGroupAdded(group);
            return group;
        }

        /// <summary>
        /// The delete is refused when only one group remains, or when the group holds any
        /// System-type or published calendar. A non-empty group needs a Yes to the prompt; an empty
        /// one is removed without asking.
        /// </summary>
        public void RemoveGroup(ICGroup group)
        {
            if (CalendarEngine.Instance.Groups.Count < 2)
            {
                MessageBox.Show("The group you have selected cannot be deleted. You must have at least one group to store calendars.", "Delete Group", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (group.Calendars.Count > 0)
            {
                bool found = false;

                foreach (ICCalendar cal in group.Calendars)
                {
                    if (cal.Type == ICCalendar.Types.System || cal.Published)
                    {
                        found = true;
                        break;
                    }
                }
                if (found)
                {
                    SMessageBox.Show("You cannot delete a group that contains system or published calendars. If you wish to delete this group, please move all system or published calendars to another group and try again.", "Delete Group", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                else if (SMessageBox.Show("All calendars in this group will be deleted. Are you sure you want to delete this group and all of the calendars it contains?", "Deleting Group", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;
            }

            // Calendars leave the collection before the engine removes the group, and GroupRemoved
            // comes last.
            foreach (ICCalendar cal in group.Calendars)
            {
                this.Appointments.RemoveCalendar(cal);
            }

            CalendarEngine.Instance.RemoveGroup(group);
            FireGroupRemoved(group);
        }

        #region Infragistics functions
        private void CalendarInfo_BeforeActiveDayChanged(object sender, Infragistics.Win.UltraWinSchedule.BeforeActiveDayChangedEventArgs e)
        {
        }

        /// <summary>
        /// The Fire helpers raise their event only when there are subscribers. Reloaded passes null
        /// as its EventArgs.
        /// </summary>
        private void FireCalendarAdded(ICCalendar cal, ICGroup group)
        {
            if (CalendarAdded != null)
                CalendarAdded(this, new CalendarEventArgs(cal));
        }
        private void FireAppointmentChanged(Appointment appointment, Infragistics.Shared.PropChangeInfo propChangeInfo)
        {
            if (AppointmentChanged != null)
                AppointmentChanged(this, new AppointmentChangedEventArgs(appointment, propChangeInfo));
        }

        private void FireCalendarChanged(ICCalendar cal)
        {
            if (CalendarChanged != null)
                CalendarChanged(this, new CalendarEventArgs(cal));
        }

        private void FireCalendarRemoved(ICCalendar cal, ICGroup group)
        {
            if (CalendarRemoved != null)
                CalendarRemoved(this, new CalendarEventArgs(cal));
        }

        private void FireGroupAdded(ICGroup group)
        {
            if (GroupAdded != null)
                GroupAdded(this, new GroupEventArgs(group));
        }

        private void FireGroupRemoved(ICGroup group)
        {
            if (GroupRemoved != null)
                GroupRemoved(this, new GroupEventArgs(group));
        }

        private void FireReloaded()
        {
            if (Reloaded != null)
                Reloaded(this, null);
        }

        /// <summary>
        /// The active day moves to the selected appointment's day before the base raises its
        /// notification.
        /// </summary>
        protected override void OnAfterSelectedAppointmentsChange(EventArgs e)
        {
            if (SelectedAppointment != null)
                ActiveDayNoNotify = SelectedAppointment.Day;
            base.OnAfterSelectedAppointmentsChange(e);
        }

        protected override void OnAfterActiveDayChanged(Infragistics.Win.UltraWinSchedule.AfterActiveDayChangedEventArgs e)
        {
            base.OnAfterActiveDayChanged(e);
        }

        protected override void OnBeforeActiveDayChanged(Infragistics.Win.UltraWinSchedule.BeforeActiveDayChangedEventArgs e)
        {
            base.OnBeforeActiveDayChanged(e);
        }

        protected override void OnAfterSelectedDateRangeChange(EventArgs e)
        {
            base.OnAfterSelectedDateRangeChange(e);
        }

        protected override void OnAfterAppointmentAdded(AppointmentEventArgs e)
        {
            base.OnAfterAppointmentAdded(e);
        }

        protected override void OnAfterAppointmentRemoved(EventArgs e)
        {
            base.OnAfterAppointmentRemoved(e);
        }

        /// <summary>
        /// The base handler runs first. Outside a rewrite, currentMonth records the start of the
        /// selection being replaced.
        /// </summary>
        protected override void OnBeforeSelectedDateRangeChange(Infragistics.Win.UltraWinSchedule.BeforeSelectedDateRangeChangeEventArgs e)
        {
            base.OnBeforeSelectedDateRangeChange(e);

            if (!moddingDateRange)
            {
                if (SelectedDateRanges.Count > 0)
                    currentMonth = SelectedDateRanges[0].StartDate;

                // The start is shifted by (1 - DayOfWeek) days, with Sunday as 0. Wednesday (3)
                // moves back 2 days to Monday, and Sunday (0) moves forward 1 day to the next
                // Monday. The selection is then replaced with Add(newStart, 4).
                if (workWeekSelectionMode && e.NewSelectedDateRanges.Count > 0)
                {
                    int dayOfWeek = (int)e.NewSelectedDateRanges[0].StartDate.DayOfWeek;
                    DateTime newStart = e.NewSelectedDateRanges[0].StartDate.AddDays((dayOfWeek - 1) * -1);

                    moddingDateRange = true;
                    SelectedDateRanges.Clear();
                    SelectedDateRanges.Add(newStart, 4);
                    moddingDateRange = false;
                }
            }
        }
        /// <summary>
        /// FindTrigger(null) walks back to the change that started the chain. When it came from an
        /// Appointment, the balloon refreshes that appointment if its reminder is enabled, and
        /// AppointmentChanged carries that root change.
        /// </summary>
        protected override void OnSubObjectPropChanged(Infragistics.Shared.PropChangeInfo propChangeInfo)
        {
            base.OnSubObjectPropChanged(propChangeInfo);

            Infragistics.Shared.PropChangeInfo root = propChangeInfo.FindTrigger(null);
            if (root.Source is Appointment)
            {
                Appointment appointment = root.Source as Appointment;
                if (appointment.HasReminder && appointment.Reminder.Enabled)
                {
                    balloon.UpdateAppointment(appointment);
                }

                FireAppointmentChanged(appointment, root);
            }
        }

        protected override void OnBeforeInvokeAppointmentAction(Infragistics.Win.UltraWinSchedule.CancelableAppointmentEventArgs e)
        {
            base.OnBeforeInvokeAppointmentAction(e);
        }

        protected override void OnCalendarInfoChanged(Infragistics.Win.UltraWinSchedule.CalendarInfoChangedEventArgs e)
        {
            base.OnCalendarInfoChanged(e);
        }

        /// <summary>
        /// This is a hack to reset the dayview interval. OnCalendarInfoChanged should probably handle this,
        /// but it doesn't so we'll be doing it from here.
        /// </summary>
        public void ResetPaneDayInterval(UltraDayView paneDay)
        {
            // Switches to a different interval and back to the current one, so the view applies it
            // anew. Fifteen minutes is the interim when the current value is ten; otherwise ten is
            // used, so the interim always differs.
            TimeSlotInterval curInterval = paneDay.TimeSlotInterval;
            if (curInterval == TimeSlotInterval.TenMinutes)
                paneDay.TimeSlotInterval = TimeSlotInterval.FifteenMinutes;
            else
                paneDay.TimeSlotInterval = TimeSlotInterval.TenMinutes;

            paneDay.TimeSlotInterval = curInterval;
        }
    }
    #endregion
}
