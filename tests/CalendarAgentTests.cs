/*
 * Drives the calendar agent's windows and controls the way a user would, each test on a calendar
 * database that Fresh empties and the engine then reloads. Engines and windows are shared
 * singletons (CalendarEngine.Instance, ContactEngine.Instance, ContactsApp.Instance), so each test
 * first resets the ones it uses. Reflection helpers (Raise, Field, Choose) reach protected or
 * private handlers and fields. Answer responds to modal dialogs from a timer while the code under
 * test waits, and WaitFor pumps messages until background work reports back. Tests then check both
 * the engine's models and what the views show, for example through Shown.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinToolbars;
using Renrero.Shared;
using Renrero.Shared.BaseLayer.Utilities;
using Renrero.Shared.CalendarAgent.CalendarBar;
using Renrero.Shared.CalendarAgent.Calendars;
using Renrero.Shared.CalendarAgent.Calendars.Wizards;
using Renrero.Shared.CalendarAgent.Contacts;
using Renrero.Shared.CalendarBeans.Contacts;
using GroupsBarGroup = Renrero.Shared.GroupsBar.GroupsBarGroup;
using GroupsBarDragObject = Renrero.Shared.GroupsBar.GroupsBarDragObject;
using Renrero.Shared.CalendarAgent.Filters;
using Renrero.Shared.CalendarAgent.Reminders;
using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Appointments;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.Groups;
using Renrero.Shared.CalendarBeans.Recurrence;
using Renrero.Shared.CalendarBeans.Reminders;
using Renrero.Shared.DAO;
using Renrero.Shared.Utilities;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Renrero.Shared.CalendarAgent (CalendarAgent) as the main window joins it: CalendarInfo on the engine (Renrero.Shared.CalendarBeans) bound to the views (Infragistics.Win.UltraWinSchedule),
    /// the calendar bar, the filters, publishing and subscribing against the stand-in server, reminders and the
    /// contacts window, driven as a user drives them.
    /// </summary>
    public class CalendarAgentTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so every test gets its own 900
        /// by 1200 form to host views and bars, and Dispose gets rid of it.
        /// </summary>
        Form form = new Form { ClientSize = new Size(900, 1200) };

        /// <summary>
        /// xUnit calls this after each test. The form is disposed first, and DoEvents then handles
        /// the messages that disposal queued, so they are not delivered during the next test.
        /// </summary>
        public void Dispose()
        {
            form.Dispose();
            Application.DoEvents();
        }

        /// <summary>A calendar info on an emptied calendar database, loaded as at the program's start.</summary>
        static CalendarInfo Fresh()
        {
            // Each call points the driver at a new uniquely named file under the temp folder, so
            // no data from an earlier test or run is reused; the tables are also cleared in case
            // the file already holds rows.
            DBDriver.Database = Path.Combine(Path.GetTempPath(), "agentTests" + Guid.NewGuid().ToString("N") + ".tdbd");
            foreach (string table in new[] { "Calendar", "Event", "EventException", "Attachment", "EventAttendee", "AlarmAttendee", "CalGroup" })
                DBDriver.Instance.ClearTable(table);
            // Dispose then Load makes the engine re-read from the database just set, so its Groups
            // reflect the emptied tables rather than the previous test's state.
            CalendarEngine.Instance.Dispose();
            CalendarEngine.Instance.Load();
            return new CalendarInfo(CalendarEngine.Instance.Groups);
        }

        /// <summary>
        /// Single throws when no calendar or more than one calendar has the name, so a missing or
        /// duplicated calendar fails the test at once.
        /// </summary>
        static ICCalendar Cal(string name)
        {
            return CalendarEngine.Instance.GetCalendars().Cast<ICCalendar>().Single(c => c.Name == name);
        }

        /// <summary>
        /// Keeps only visible appointments starting on the given date and sorts their subjects, so
        /// assertions compare fixed arrays whatever order the appointments were added in;
        /// appointments of an unticked calendar drop out through Visible.
        /// </summary>
        static string[] Shown(CalendarInfo info, DateTime day)
        {
            return info.Appointments.Cast<Appointment>().Where(a => a.Visible && a.StartDateTime.Date == day.Date)
                .Select(a => a.Subject).OrderBy(s => s).ToArray();
        }

        // Delivers a user's press, click or drop to a control's protected or private handler.
        static void Raise(object target, string handler, params object[] args)
        {
            // The method is matched on the runtime type of each argument, so no argument may be
            // null (a.GetType() would throw). With NonPublic and Instance, GetMethod finds
            // protected members inherited from base classes but not private methods declared on a
            // base class; for those see Choose(ContactGroupItem). If nothing matches, Invoke is
            // called on null and the test fails.
            target.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance, null, args.Select(a => a.GetType()).ToArray(), null)
                .Invoke(target, args);
        }

        static T Field<T>(object target, string name)
        {
            // The same reflection limits as Raise apply: a private field declared on a base class
            // of the runtime type is not found. A field of the wrong type fails the cast.
            return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        /// <summary>Answers the next dialog of type T as a user does, while the code waits for it.</summary>
        static Timer Answer<T>(Action<T> answer, string type = null) where T : Form
        {
            // A Windows Forms timer raises Tick on the UI thread, including while a modal dialog
            // runs its own message loop, which is how it reaches a dialog that the tested call is
            // blocked on. It checks every 100 ms.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // Takes the first visible open form of type T. With T as Form every open form
                // matches, including the test's own, so the runtime class name (such as
                // "MessageBoxForm") picks out the dialog.
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (type == null || f.GetType().Name == type));
                if (dialog == null)
                    return;
                // Stopping before answering makes the answer run only once, even though answering
                // may close the dialog and other ticks may be pending.
                timer.Stop();
                answer(dialog);
            };
            timer.Start();
            // Callers dispose the returned timer, most with using, so that a dialog which never
            // appeared is not answered by this timer later in the test.
            return timer;
        }

        static void WaitFor(Func<bool> done)
        {
            // Gives background work up to 20 seconds. Each pass pumps messages so timers and
            // UI-thread callbacks run, then sleeps 20 ms; the final Assert fails the test if the
            // condition never became true.
            DateTime deadline = DateTime.Now.AddSeconds(20);
            while (!done() && DateTime.Now < deadline)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Assert.True(done());
        }

        /// <summary>A day view whose mouse handlers a test can call, as the window messages do.</summary>
        class View : UltraDayView
        {
            /// <summary>
            /// OnMouseDown and OnMouseUp are protected, so only a subclass can call them. A down
            /// followed by an up at the same point with one click stands for a real left click.
            /// </summary>
            public void Click(Point p)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
            }
        }

        View DayView(CalendarInfo info, DateTime day)
        {
            // Thirty-minute slots and the agent's draw and creation filters are set before the
            // view is shown, so the first layout already uses them.
            View view = new View { Dock = DockStyle.Fill, CalendarInfo = info, TimeSlotInterval = TimeSlotInterval.ThirtyMinutes };
            view.DrawFilter = new Renrero.Shared.CalendarAgent.Filters.DayView();
            view.CreationFilter = new DayCreator();
            form.Controls.Add(view);
            // Replacing the selection with the single day makes the view show that day only.
            info.SelectedDateRanges.Clear();
            info.SelectedDateRanges.Add(day, day);
            // Showing the form and pumping messages creates the view's handle and lays out its UI
            // elements, which the tests later search for appointment elements.
            form.Show();
            Application.DoEvents();
            return view;
        }

        CalendarBar Bar(CalendarInfo info)
        {
            // The bar is docked left at 200 pixels and hooked up to the info only after it is on
            // the form.
            CalendarBar bar = new CalendarBar { Dock = DockStyle.Left, Width = 200 };
            form.Controls.Add(bar);
            bar.HookUp(info);
            form.Show();
            Application.DoEvents();
            return bar;
        }

        static CalendarItem Item(CalendarBar bar, string name)
        {
            // Reads the bar's private groups list and searches the items of every group, so a
            // calendar is found whichever group holds it; Single throws when the name appears in
            // none or several.
            return Field<ArrayList>(bar, "groups").Cast<CalendarGroup>().SelectMany(g => g.Items.Cast<CalendarItem>()).Single(i => i.Calendar.Name == name);
        }

        static CalendarGroup GroupOf(CalendarBar bar, ICGroup group)
        {
            // Returns what FindGroup gives for the group's ID; after RemoveGroup the tests expect
            // null.
            return bar.FindGroup(group.ID);
        }

        [Fact]
        public void CalendarInfoLoadsEveryGroupsCalendarsIntoTheViews()
        {
            // The appointment is created on the engine before the CalendarInfo is built, so the
            // info must load it from the groups rather than having it added through its own
            // methods.
            Fresh();
            ICAppointment dentist = CalendarEngine.Instance.NewAppointment(Cal("Work"), new DateTime(2026, 6, 15, 9, 0, 0), new DateTime(2026, 6, 15, 10, 0, 0), false);
            dentist.Subject = "Dentist";
            CalendarInfo info = new CalendarInfo(CalendarEngine.Instance.Groups);
            View view = DayView(info, new DateTime(2026, 6, 15));

            // Sums the appointment counts of every calendar in every group. Equal to the info's
            // count, this means the info keeps one Appointment for each model.
            int models = CalendarEngine.Instance.Groups.Cast<ICGroup>().SelectMany(g => g.Calendars.Cast<ICCalendar>()).Sum(c => c.Appointments.Count);
            Assert.Equal(models, info.Appointments.Count);
            Assert.Same(dentist, info.AppointmentForModel(dentist).Model);
            Assert.Contains("Dentist", Shown(info, new DateTime(2026, 6, 15)));
            // Finding an AppointmentUIElement for the appointment shows that the view has laid it
            // out on screen, and not only that it is held in the data.
            Assert.NotNull(view.UIElement.GetDescendant(typeof(Infragistics.Win.UltraWinSchedule.DayView.AppointmentUIElement), info.AppointmentForModel(dentist)));
        }

        [Fact]
        public void AppointmentsAddedEditedCopiedMovedAndDeletedThroughCalendarInfoChangeTheEngineAndTheView()
        {
            CalendarInfo info = Fresh();
            DateTime day = new DateTime(2026, 6, 16);
            ICCalendar home = Cal("Home"), work = Cal("Work");
            // Counts CalendarChanged events; add, subject change, copy, move and delete happen
            // below, and the test asserts at least five events, not an exact count.
            int changed = 0;
            info.CalendarChanged += delegate { changed++; };

            // The model is created in Home and shows in the view at once, with no reload of the
            // info.
            Appointment a = info.AddAppointment(home, day.AddHours(9), day.AddHours(10), false, "Dentist");
            Assert.Contains(a.Model, home.Appointments.Cast<ICAppointment>());
            Assert.Equal(new[] { "Dentist" }, Shown(info, day));

            // Setting the subject on the view's Appointment writes through to its model.
            a.Subject = "Dentist moved";
            Assert.Equal("Dentist moved", a.Model.Subject);

            // Copying leaves the original in Home and adds a model in Work with the same start and
            // subject, so two appointments now show that day.
            info.CopyAppointment(a, work);
            Assert.Equal("Dentist moved", work.Appointments.Cast<ICAppointment>().Single(m => m.StartDateTime == day.AddHours(9)).Subject);
            Assert.Equal(2, Shown(info, day).Length);

            // Moving keeps the same Appointment object but moves its model from Home to Work and
            // changes its Calendar.
            info.MoveAppointment(a, work);
            Assert.DoesNotContain(a.Model, home.Appointments.Cast<ICAppointment>());
            Assert.Contains(a.Model, work.Appointments.Cast<ICAppointment>());
            Assert.Same(work, a.Calendar);

            // Only the moved appointment is deleted; the copy made earlier remains, so one
            // appointment still shows.
            info.DeleteAppointment(a);
            Assert.DoesNotContain(a.Model, work.Appointments.Cast<ICAppointment>());
            Assert.Single(Shown(info, day));
            Assert.True(changed >= 5);

            // A daily series at 8:00 for half an hour, built directly and passed to the
            // AddAppointment overload that takes an Appointment.
            ICAppointment standup = new ICAppointment("Standup", day.AddHours(8), day.AddHours(8.5), false, home);
            standup.RecurrenceRule = new ICRecurrence(ICRecurrence.Freq.Daily, 1);
            info.AddAppointment(new Appointment(standup) { Calendar = home });
            // After UpdateRecurring for this day, the occurrence two days later is among the
            // info's appointments and shows.
            info.UpdateRecurring(day);
            Assert.Contains("Standup", Shown(info, day.AddDays(2)));
            Appointment occurrence = info.Appointments.Cast<Appointment>().Single(x => x.Subject == "Standup" && x.StartDateTime.Date == day.AddDays(2));
            // Deleting one occurrence adds one exemption to the series' rule instead of removing
            // the series, and hides that day's occurrence.
            info.DeleteRecurrence(occurrence);
            Assert.Equal(1, standup.RecurrenceRule.Exemptions.Count);
            Assert.DoesNotContain("Standup", Shown(info, day.AddDays(2)));
        }

        [Fact]
        public void CalendarsAndGroupsAreAddedAndDeletedThroughTheBar()
        {
            CalendarInfo info = Fresh();
            CalendarBar bar = Bar(info);
            // NewGroup adds the group to the engine and the bar adds a group control for it.
            ICGroup group = info.NewGroup();
            Assert.Contains(group, CalendarEngine.Instance.Groups.Cast<ICGroup>());
            Assert.NotNull(GroupOf(bar, group));

            ICCalendar trips = new ICCalendar("Trips");
            // A calendar added through the info appears both in the group's model and as an item
            // of the bar.
            info.AddCalendar(group, trips);
            Assert.Contains(trips, group.Calendars.Cast<ICCalendar>());
            Assert.Same(trips, Item(bar, "Trips").Calendar);
            info.AddAppointment(trips, new DateTime(2026, 6, 17, 9, 0, 0), new DateTime(2026, 6, 17, 10, 0, 0), false, "Flight");
            Assert.Contains("Flight", Shown(info, new DateTime(2026, 6, 17)));

            // Deleting the calendar takes it out of the engine and its appointments off the views.
            info.DeleteCalendar(trips);
            Assert.DoesNotContain(trips, CalendarEngine.Instance.GetCalendars().Cast<ICCalendar>());
            Assert.Empty(Shown(info, new DateTime(2026, 6, 17)));

            // A group with calendars asks first; the user says yes.
            info.AddCalendar(group, new ICCalendar("Trips 2"));
            // Setting DialogResult on a modal form closes it with that result, so the confirmation
            // box returns Yes and RemoveGroup goes on.
            using (Answer<Form>(box => box.DialogResult = DialogResult.Yes, "MessageBoxForm"))
                info.RemoveGroup(group);
            // The group leaves both the engine and the bar.
            Assert.DoesNotContain(group, CalendarEngine.Instance.Groups.Cast<ICGroup>());
            Assert.Null(GroupOf(bar, group));
        }

        [Fact]
        public void TheTickBoxHidesAndShowsACalendar()
        {
            CalendarInfo info = Fresh();
            DateTime day = new DateTime(2026, 6, 18);
            info.AddAppointment(Cal("Home"), day.AddHours(9), day.AddHours(10), false, "Dentist");
            CalendarBar bar = Bar(info);
            // The tick box is the item's private cb field.
            ColouredCheckBox box = Field<ColouredCheckBox>(Item(bar, "Home"), "cb");

            // The first click unticks Home, which clears the calendar's Checked flag and hides its
            // appointment.
            Raise(box, "OnClick", EventArgs.Empty);
            Assert.False(Cal("Home").Checked);
            Assert.Empty(Shown(info, day));

            // A second click ticks it again and the appointment shows once more.
            Raise(box, "OnClick", EventArgs.Empty);
            Assert.True(Cal("Home").Checked);
            Assert.Equal(new[] { "Dentist" }, Shown(info, day));
        }

        [Fact]
        public void SearchFillsTheResultListAndPagesThroughARecurrence()
        {
            CalendarInfo info = Fresh();
            DateTime day = new DateTime(2026, 6, 1, 8, 0, 0);
            // A daily standup from 1 June at 8:00, found by the search below.
            ICAppointment standup = CalendarEngine.Instance.NewAppointment(Cal("Home"), day, day.AddMinutes(30), false);
            standup.Subject = "Standup";
            standup.RecurrenceRule = new ICRecurrence(ICRecurrence.Freq.Daily, 1);
            TreeListView list = new TreeListView();
            form.Controls.Add(list);
            form.Show();
            // As the main window does: a row that expands shows its next dates.
            list.BeforeExpand += (s, e) => info.GetSearchResultItems((CalendarSearchResult)e.Item, 10);

            // The search puts a single top-level row, for the series as a whole, in the list.
            info.Search(new SearchCriteria("standup"), list);
            CalendarSearchResult hit = (CalendarSearchResult)list.Items.Cast<TreeListViewItem>().Single();
            Assert.Same(standup, hit.Appointment);

            hit.Selected = true;
            // Right on the selected row expands it, firing BeforeExpand. Ten occurrences plus a
            // MoreItemBottom make 11 children, and the list then shows 12 rows: the series row and
            // its children. With a daily rule, the tenth date is the first plus nine days.
            Raise(list, "OnKeyDown", new KeyEventArgs(Keys.Right));
            Assert.Equal(11, hit.Items.Count);
            DateTime first = ((CalendarSearchResult)hit.Items[0]).Appointment.StartDateTime;
            DateTime last = ((CalendarSearchResult)hit.Items[9]).Appointment.StartDateTime;
            Assert.Equal(first.AddDays(9), last);
            Assert.IsType<MoreItemBottom>(hit.Items[10]);
            Assert.Equal(12, ((ListView)list).Items.Count);

            // Loading from the bottom marker's Item gives the next page: a MoreItemTop comes
            // first, then occurrences that start no earlier than the last one of the first page.
            info.GetSearchResultItems(((MoreItemBottom)hit.Items[10]).Item, 10);
            Assert.IsType<MoreItemTop>(hit.Items[0]);
            Assert.True(((CalendarSearchResult)hit.Items[1]).Appointment.StartDateTime >= last);

            // Popping the top marker's Item twice and loading again brings back the page that
            // starts with the first occurrence.
            MoreItemTop top = (MoreItemTop)hit.Items[0];
            top.Item.Pop();
            top.Item.Pop();
            info.GetSearchResultItems(top.Item, 10);
            Assert.Equal(first, ((CalendarSearchResult)hit.Items[0]).Appointment.StartDateTime);

            // Left collapses the row, leaving only the series row.
            Raise(list, "OnKeyDown", new KeyEventArgs(Keys.Left));
            Assert.Single(((ListView)list).Items);
        }

        [Fact]
        public void ADueReminderAppearsInTheReminderViewAndChoosingItRaisesAlarmAppointmentSelected()
        {
            Fresh();
            // The start is two minutes and one second from now and the reminder fires two minutes
            // before it, so it is due about one second after creation, well inside WaitFor's 20
            // seconds.
            ICAppointment model = CalendarEngine.Instance.NewAppointment(Cal("Home"), DateTime.Now.AddMinutes(2).AddSeconds(1), DateTime.Now.AddMinutes(30), false);
            model.Subject = "Call Bob";
            model.Reminder.Enabled = true;
            model.Reminder.DisplayInterval = 2;
            model.Reminder.DisplayIntervalUnits = ICDisplayIntervalUnits.Minutes;
            // The info is built after the reminder is set, so it loads the appointment with its
            // reminder on.
            CalendarInfo info = new CalendarInfo(CalendarEngine.Instance.Groups);
            DayView(info, DateTime.Today);
            Appointment selected = null;
            info.AlarmAppointmentSelected += (s, e) => selected = e.Appointment;

            ReminderView balloon = null;
            // Waits until a ReminderView is shown; it is the balloon for the due reminder.
            WaitFor(() => (balloon = Application.OpenForms.OfType<ReminderView>().FirstOrDefault(f => f.Visible)) != null);
            ListView rows = balloon.Controls.OfType<ListView>().Single();
            Assert.Equal("Call Bob", rows.Items.Cast<ListViewItem>().Single().Text);

            rows.Items[0].Selected = true;
            // Double-clicking the selected row raises AlarmAppointmentSelected with the view's
            // Appointment and makes it the info's SelectedAppointment.
            Raise(rows, "OnDoubleClick", EventArgs.Empty);
            Assert.Same(info.AppointmentForModel(model), selected);
            Assert.Same(selected, info.SelectedAppointment);

            // Dismiss marks the appointment's reminder dismissed and hides the balloon.
            balloon.Controls.OfType<Button>().Single(b => b.Text == "Dismiss").PerformClick();
            Assert.True(info.AppointmentForModel(model).ReminderDismissed);
            Assert.False(balloon.Visible);
        }

        static bool Offered(CalendarBar bar, string key)
        {
            // A command counts as offered when its tool in the bar's private toolbar manager is
            // visible.
            return Field<UltraToolbarsManager>(bar, "toolbarManager").Tools[key].SharedProps.Visible;
        }

        static void Choose(CalendarBar bar, string key)
        {
            // Calls the bar's tool click handler with the bar as sender and the tool found by key,
            // as choosing it from the menu does.
            Raise(bar, "toolbarManager_ToolClick", bar, new ToolClickEventArgs(Field<UltraToolbarsManager>(bar, "toolbarManager").Tools[key]));
        }

        static void Press(CalendarItem item, int clicks)
        {
            // A left mouse down at (2,2) on the item's private name label; a click count of 2
            // stands for the second press of a double click.
            Raise(Field<SelectableLabel>(item, "lblName"), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, clicks, 2, 2, 0));
        }

        [Fact]
        public void TheCalendarBarSelectsOffersCommandsPerKindReordersMovesAndAsksForProperties()
        {
            CalendarInfo info = Fresh();
            CalendarBar bar = Bar(info);
            ICCalendar palm = new ICCalendar("Palm");
            // A calendar of the Palm type, which the bar offers Synchronize for, unlike Home.
            palm.Type = ICCalendar.Types.Palm;
            info.AddCalendar(CalendarEngine.Instance.DefaultGroup, palm);
            ICCalendar selected = null;
            object properties = null;
            bar.CalendarSelected += (s, e) => selected = e.Calendar;
            bar.ShowProperties += (s, e) => properties = e.Object;

            // One press selects the item, raises CalendarSelected and sets SelectedCalendar; a
            // Home calendar offers Publish and Delete but not Synchronize.
            Press(Item(bar, "Home"), 1);
            Assert.Same(Cal("Home"), selected);
            Assert.Same(Item(bar, "Home"), bar.SelectedCalendar);
            Assert.True(Offered(bar, "CalendarPublish"));
            Assert.True(Offered(bar, "CalendarDelete"));
            Assert.False(Offered(bar, "CalendarSynchronize"));
            // With the bar not editable, pressing the item again offers neither Add nor Delete.
            bar.Editable = false;
            Press(Item(bar, "Home"), 1);
            Assert.False(Offered(bar, "CalendarAdd") || Offered(bar, "CalendarDelete"));
            bar.Editable = true;

            // The eventSherpa calendar, already in the fresh database, offers an update of its
            // subscription.
            Press(Item(bar, "eventSherpa"), 1);
            Assert.True(Offered(bar, "CalendarUpdateSubscribed"));
            // ticked off while its update runs, the update still ends (here with no feed to read) and frees the lock
            using (Answer<Form>(box => box.DialogResult = DialogResult.OK, "MessageBoxForm"))
            {
                // The update is started and the calendar unticked while it runs; WaitFor checks
                // that SaveLock is released, and the OK answer closes the message box the failed
                // update shows.
                Choose(bar, "CalendarUpdateSubscribed");
                Raise(Field<ColouredCheckBox>(Item(bar, "eventSherpa"), "cb"), "OnClick", EventArgs.Empty);
                WaitFor(() => !CalendarBar.SaveLock);
            }
            // Delete and Publish stay hidden while eventSherpa is selected.
            Assert.False(Offered(bar, "CalendarDelete"));
            Assert.False(Offered(bar, "CalendarPublish"));
            Press(Item(bar, "Palm"), 1);
            Assert.True(Offered(bar, "CalendarSynchronize"));
            Assert.True(Offered(bar, "CalendarPublish"));
            bool synced = false;
            bar.SyncWithPalm += delegate { synced = true; };
            // Choosing Synchronize for the Palm calendar raises SyncWithPalm.
            Choose(bar, "CalendarSynchronize");
            Assert.True(synced);

            // A press with a click count of 2 raises ShowProperties with the Work calendar.
            Press(Item(bar, "Work"), 2);
            Assert.Same(Cal("Work"), properties);
            // the label's double click that follows the second press asks for nothing more
            properties = null;
            Raise(Field<SelectableLabel>(Item(bar, "Work"), "lblName"), "OnDoubleClick", EventArgs.Empty);
            Assert.Null(properties);

            // Dragging Work onto Home puts it right after (under) Home, the group's name above them; dragging it
            // onto another group moves it there.
            CalendarItem work = Item(bar, "Work"), home = Item(bar, "Home");
            CalendarGroup from = work.Group;
            // A drop of Work onto the Home item within the same group, as a drag would make.
            Raise(home, "OnDragDrop", new DragEventArgs(new DataObject(new CalendarDragObject(from, work)), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move));
            Assert.Equal(from.Controls.IndexOf(Item(bar, "Home")) + 1, from.Controls.IndexOf(Item(bar, "Work")));
            // Top at least 20 leaves room for the group's name above the items.
            Assert.True(Item(bar, "Work").Top > Item(bar, "Home").Top && Item(bar, "Home").Top >= 20);
            Assert.Contains(Cal("Work"), from.Group.Calendars.Cast<ICCalendar>());

            ICGroup other = info.NewGroup();
            CalendarGroup target = GroupOf(bar, other);
            work = Item(bar, "Work");
            // Dropped onto another group's control, Work moves to that group both in the bar and
            // in the models.
            Raise(target, "OnDragDrop", new DragEventArgs(new DataObject(new CalendarDragObject(work.Group, work)), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move));
            Assert.Same(target, Item(bar, "Work").Group);
            Assert.Contains(Cal("Work"), other.Calendars.Cast<ICCalendar>());
            Assert.DoesNotContain(Cal("Work"), from.Group.Calendars.Cast<ICCalendar>());
        }

        [Fact]
        public void TheFiltersDrawOnTheViewsAndTheAppointmentToolbarButtonsRaiseAppointmentToolbarAction()
        {
            CalendarInfo info = Fresh();
            DateTime day = new DateTime(2026, 6, 15);
            Appointment a = info.AddAppointment(Cal("Home"), day.AddHours(9), day.AddHours(11), false, "Dentist");
            View view = DayView(info, day);
            AppointmentToolbarEventArgs action = null;
            ((DayCreator)view.CreationFilter).AppointmentToolbarAction += (s, e) => action = e;
            // Drawing into a bitmap runs the draw filter over every element of the view.
            using (Bitmap picture = new Bitmap(view.Width, view.Height))
                view.DrawToBitmap(picture, new Rectangle(Point.Empty, picture.Size));

            // The menu button is one of the buttons that DayCreator adds as children of the
            // appointment's element.
            UIElement element = view.UIElement.GetDescendant(typeof(Infragistics.Win.UltraWinSchedule.DayView.AppointmentUIElement), a);
            AppointmentToolButton menu = element.ChildElements.OfType<AppointmentToolButton>().First(b => b.Style == AppointmentToolButton.Styles.Menu);
            // Clicking the button's centre raises AppointmentToolbarAction with the appointment
            // and AppointmentMenu true.
            view.Click(new Point(menu.Rect.X + menu.Rect.Width / 2, menu.Rect.Y + menu.Rect.Height / 2));
            Assert.NotNull(action);
            Assert.Same(a, action.Appointment);
            Assert.True(action.AppointmentMenu);

            // The month, week and year views with their filters, as the main window sets them: each draws.
            Control[] views =
            {
                new UltraMonthViewSingle { CalendarInfo = info, DrawFilter = new SingleMonthView(), CreationFilter = new SingleMonthCreator() },
                new UltraWeekView { CalendarInfo = info, DrawFilter = new Renrero.Shared.CalendarAgent.Filters.WeekView(), CreationFilter = new WeekCreator() },
                new UltraMonthViewMulti { CalendarInfo = info, DrawFilter = new MultiMonthView() },
            };
            // Each view fills the form alone; Controls.Clear takes the previous one off without
            // disposing it, and DoEvents lays the new one out before it is drawn.
            foreach (Control other in views)
            {
                form.Controls.Clear();
                other.Dock = DockStyle.Fill;
                form.Controls.Add(other);
                Application.DoEvents();
                using (Bitmap picture = new Bitmap(other.Width, other.Height))
                    other.DrawToBitmap(picture, new Rectangle(Point.Empty, picture.Size));
            }
        }

        [Fact]
        public void PubSubUtilityPublishesUnpublishesSubscribesUpdatesImportsAndSendsTheListAgainstTheServer()
        {
            CalendarInfo info = Fresh();
            // Logs in as WebServicesTests does, before anything is published to the server.
            WebServicesTests.LogIn();
            CalendarBar bar = Bar(info);
            ICCalendar home = Cal("Home");
            info.AddAppointment(home, new DateTime(2026, 6, 15, 9, 0, 0), new DateTime(2026, 6, 15, 10, 0, 0), false, "Budget");
            // An eight-character random name keeps runs from colliding on the server; url is the
            // page the calendar is published at.
            string name = "Agent" + Guid.NewGuid().ToString("N").Substring(0, 8), url = Constants.CalendarPage(name);
            Press(Item(bar, "Home"), 1);
            FinishedPublishingEventArgs published = null;
            bar.FinishedPublishing += (s, e) => published = e;
            bar.FinishedUnPublishing += (s, e) => published = e;
            // Fetches the published page without credentials: OK on success, the response's status
            // for a web error with a response, 0 when there is none.
            Func<HttpStatusCode> fetch = () =>
            {
                try { new WebClient().DownloadString(url); return HttpStatusCode.OK; }
                catch (WebException e) { return e.Response == null ? 0 : ((HttpWebResponse)e.Response).StatusCode; }
            };

            // Publish with a password, asking the name to publish under; then re-publish with the password.
            using (Answer<PublishedName>(d => { d.Controls.OfType<System.Windows.Forms.TextBox>().Single().Text = name; ((Button)d.AcceptButton).PerformClick(); }))
                Choose(bar, "CalendarPublishSecure");
            WaitFor(() => published != null);
            // Published with a password: an anonymous fetch gets 401.
            Assert.True(home.Published && home.Secure);
            Assert.Equal(HttpStatusCode.Unauthorized, fetch());
            published = null;
            // Republishing raises FinishedPublishing again, which is why published was reset
            // first.
            Choose(bar, "CalendarRepublishSecure");
            WaitFor(() => published != null);
            Assert.True(home.Secure);
            Assert.Equal(HttpStatusCode.Unauthorized, fetch());

            // Subscribing to it asks for the user name and password (401), then subscribes.
            FinishedSubscribingEventArgs subscribed = null;
            PubSubUtility.FinishedSubscribingDelegate done = (s, e) => subscribed = e;
            // The user name and password dialog is answered through its controls found by name.
            using (Answer<WebAuthentication>(d => { d.Controls.Find("user", true)[0].Text = "tester"; d.Controls.Find("pass", true)[0].Text = "secret"; ((Button)d.Controls.Find("ok", true)[0]).PerformClick(); }))
            {
                PubSubUtility.Instance.Subscribe(url, CalendarEngine.Instance.DefaultGroup, true, true, done, form);
                WaitFor(() => subscribed != null);
            }
            // The subscription is a new calendar holding the published appointments.
            ICCalendar copy = subscribed.Calendar;
            Assert.True(subscribed.Succeeded && copy.Subscribed);
            Assert.Contains("Budget", copy.Appointments.Cast<ICAppointment>().Select(a => a.Subject));
            int before = copy.Appointments.Count;

            // The published calendar changes; updating the subscription brings the change.
            info.AddAppointment(home, new DateTime(2026, 6, 16, 9, 0, 0), new DateTime(2026, 6, 16, 10, 0, 0), false, "Review");
            published = null;
            Choose(bar, "CalendarRepublishSecure");
            WaitFor(() => published != null);
            subscribed = null;
            PubSubUtility.Instance.UpdateSubscribed(copy, done, form);
            WaitFor(() => subscribed != null);
            Assert.True(subscribed.Succeeded);
            Assert.Equal(before + 1, copy.Appointments.Count);

            FinishedSendingSubscribedListEventArgs sent = null;
            // Sending the subscription list shows it on the server's homepage, checked by the
            // subscribed calendar's name.
            PubSubUtility.Instance.SendSubscriptionList((s, e) => sent = e, form);
            WaitFor(() => sent != null);
            Assert.Contains("subscribed: " + copy.Name, new WebClient().DownloadString(Constants.Homepage));

            published = null;
            // Unpublishing raises FinishedUnPublishing, handled by the same variable; afterwards
            // the page gives 404.
            Choose(bar, "CalendarUnpublish");
            WaitFor(() => published != null);
            Assert.False(home.Published);
            Assert.Equal(HttpStatusCode.NotFound, fetch());

            // Import of a calendar file into a group.
            subscribed = null;
            // A calendar file with a single event, Picnic; the import reports through the same
            // done delegate as subscribing does.
            string file = ICalTests.TempFile("agent.ics", "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nX-WR-CALNAME:Holidays\r\nBEGIN:VEVENT\r\nUID:h1\r\nDTSTART:20260704T100000\r\nDTEND:20260704T110000\r\nSUMMARY:Picnic\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n");
            PubSubUtility.Instance.Import(file, CalendarEngine.Instance.DefaultGroup, done, form);
            WaitFor(() => subscribed != null);
            Assert.Equal(new[] { "Picnic" }, subscribed.Calendar.Appointments.Cast<ICAppointment>().Select(a => a.Subject));
        }

        [Fact]
        public void TheContactsWindowAddsEditsAndDeletesContactsAndGroupsAndDragsContactsBetweenGroups()
        {
            Fresh();
            // The contact engine is a singleton, so it is reset before the window is used.
            ContactEngine.Instance.Reset();
            ContactsApp app = ContactsApp.Instance;
            try
            {
                app.ShowContactsApp();
                Application.DoEvents();
                // The groups bar and the All Contacts group are private fields of the window.
                Renrero.Shared.GroupsBar.GroupsBar bar = Field<Renrero.Shared.GroupsBar.GroupsBar>(app, "groupsBar1");
                PermGroup all = Field<PermGroup>(app, "allContacts");

                // A new contact in All Contacts, typed into the editor and saved when the editor is left.
                all.Select();
                // Adding a contact opens an empty editor; leaving the editor saves what was typed,
                // and the contact is then found by its e-mail.
                Raise(app, "bmbAddContact_Click", app, EventArgs.Empty);
                ContactEditor editor = Field<ContactEditor>(app, "contactEditor");
                Field<System.Windows.Forms.TextBox>(editor, "tbFName").Text = "Ann";
                Field<System.Windows.Forms.TextBox>(editor, "tbLName").Text = "Lee";
                Field<System.Windows.Forms.TextBox>(editor, "tbEmailAddress").Text = "ann@mail.example";
                Raise(app, "contactEditor_Leave", editor, EventArgs.Empty);
                Contact ann = ContactEngine.Instance.LookupContact("ann@mail.example");
                Assert.Equal("Ann", ann.FirstName);
                // The selected item's label starts with the first and last name.
                Assert.StartsWith("Ann Lee", bar.SelectedGroupItem.LabelName);

                // A new group, renamed in its editor.
                Raise(app, "bmbAddGroup_Click", app, EventArgs.Empty);
                // The new group is selected, and its editor is the private groupEditor.
                GroupsBarGroup friends = bar.SelectedGroup;
                GroupEditor groupEditor = Field<GroupEditor>(app, "groupEditor");
                groupEditor.Controls.OfType<System.Windows.Forms.TextBox>().Single().Text = "Friends";
                // Leaving the group editor renames the group's model.
                Raise(app, "groupEditor_Leave", groupEditor, EventArgs.Empty);
                Assert.Equal("Friends", ((Group)friends.Group).Name);
                Assert.Contains((Group)friends.Group, ContactEngine.Instance.AllGroups.Cast<Group>());

                // Ann dragged from All Contacts onto Friends.
                ContactGroupItem annItem = all.Items.Cast<ContactGroupItem>().Single(c => c.Contact == ann);
                // A drag from All Contacts with Friends as its target group, dropped through the
                // window's handler.
                GroupsBarDragObject drag = new GroupsBarDragObject(all, annItem) { NewGroup = friends };
                Raise(app, "group_GroupsBarItemDragDrop", friends, new DragEventArgs(new DataObject(drag), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move));
                Assert.True(((Group)friends.Group).Contains(ann));
                ContactGroupItem inFriends = friends.Items.Cast<ContactGroupItem>().Single();
                Assert.Same(ann, inFriends.Contact);

                // Removed from Friends (still a contact), then the group deleted, then the contact deleted.
                app.DeleteGroupItem(friends, inFriends, false);
                // Removing Ann from Friends takes her out of the group only; the contact stays.
                Assert.False(((Group)friends.Group).Contains(ann));
                Assert.NotNull(ContactEngine.Instance.LookupContact("ann@mail.example"));
                // With no item selected, Delete acts on the selected group.
                bar.SelectedGroupItem = null;
                bar.SelectedGroup = friends;
                Raise(app, "bmbDelete_Click", app, EventArgs.Empty);
                Assert.DoesNotContain((Group)friends.Group, ContactEngine.Instance.AllGroups.Cast<Group>());

                all.Select();
                bar.SelectedGroupItem = all.Items.Cast<ContactGroupItem>().Single(c => c.Contact == ann);
                // Deleting from All Contacts deletes the contact; either the lookup finds nothing
                // or it finds the contact marked Deleted.
                app.DeleteGroupItem(all, (ContactGroupItem)bar.SelectedGroupItem, false);
                Assert.True(ContactEngine.Instance.LookupContact("ann@mail.example") == null || ContactEngine.Instance.LookupContact("ann@mail.example").Deleted);
            }
            finally
            {
                // The user's close only hides the window, so it can be shown again.
                app.Close();
                // After Close the window is neither visible nor disposed.
                Assert.False(app.Visible || app.IsDisposed);
            }
        }

        [Fact]
        public void TheRemindersWindowShowsWholeInTheWorkingAreaWithItsWholeTime()
        {
            Fresh();
            // A half-hour appointment at 18:30 whose time goes in the balloon's second column.
            ICAppointment model = CalendarEngine.Instance.NewAppointment(Cal("Home"), new DateTime(2026, 12, 13, 18, 30, 0), new DateTime(2026, 12, 13, 19, 0, 0), false);
            using (ReminderView balloon = new ReminderView())
            {
                balloon.Show(new Appointment(model));
                // a window manager's frame pushes the window placed in the corner right and down
                balloon.Location = new Point(balloon.Left + 2, balloon.Top + 29);
                // Even after being pushed 2 pixels right and 29 down, the balloon stays wholly
                // inside the screen's working area.
                Assert.True(Screen.GetWorkingArea(balloon).Contains(balloon.Bounds));
                ListView rows = balloon.Controls.OfType<ListView>().Single();
                string time = rows.Items[0].SubItems[1].Text;
                // The time column is at least as wide as its measured text, so the whole time
                // shows, and no wider than what the first column leaves of the list's client
                // width.
                Assert.InRange(rows.Columns[1].Width, TextRenderer.MeasureText(time, rows.Font, Size.Empty, TextFormatFlags.NoPadding).Width, rows.ClientSize.Width - rows.Columns[0].Width);
            }
        }

        /// <summary>A new contacts window (the one kept hidden by an earlier test goes), shown as Contacts... shows it.</summary>
        static ContactsApp NewContactsWindow()
        {
            // When a window already exists, it is disposed so that Instance gives a fresh one.
            if (ContactsApp.Alive)
                ContactsApp.Instance.Dispose();
            ContactsApp app = ContactsApp.Instance;
            app.ShowContactsApp();
            Application.DoEvents();
            return app;
        }

        /// <summary>Whether the control shows whole: inside each of its parents' client area, up to its window.</summary>
        static bool Shown(Control control)
        {
            // The control's client area in screen coordinates must lie inside the client area of
            // each parent, up to the top window.
            Rectangle rect = control.RectangleToScreen(control.ClientRectangle);
            for (Control parent = control.Parent; parent != null; parent = parent.Parent)
                if (!parent.RectangleToScreen(parent.ClientRectangle).Contains(rect))
                    return false;
            // Visible is false when the control or any parent is hidden, so a hidden control does
            // not count as shown.
            return control.Visible;
        }

        [Fact]
        public void TheContactsWindowShowsEveryMenuAndItsEditorAtTheSizeItOpensWith()
        {
            ContactsApp app = NewContactsWindow();
            try
            {
                // Exactly four top-level menus, in order, each visible and inside its parent's
                // client area.
                ToolStripItem[] menus = app.MainMenuStrip.Items.Cast<ToolStripItem>().ToArray();
                Assert.Equal(new[] { "File", "Contacts", "Groups", "Import" }, menus.Select(m => m.Text));
                foreach (ToolStripItem menu in menus)
                    Assert.True(menu.Visible && app.MainMenuStrip.Parent.ClientRectangle.Contains(menu.Bounds), menu.Text);

                Raise(app, "bmbAddContact_Click", app, EventArgs.Empty);
                ContactEditor editor = Field<ContactEditor>(app, "contactEditor");
                Assert.True(Shown(Field<System.Windows.Forms.TextBox>(editor, "tbLName")));
                // The editor's area in screen coordinates must not overlap the splitter beside it.
                Assert.False(editor.RectangleToScreen(editor.ClientRectangle).IntersectsWith(Field<Control>(app, "contactSplitter").RectangleToScreen(new Rectangle(Point.Empty, Field<Control>(app, "contactSplitter").Size))));
            }
            finally
            {
                app.Dispose();
            }
        }

        /// <summary>A contact typed into a new entry of All Contacts, kept when the editor is left.</summary>
        static ContactGroupItem NewContact(ContactsApp app, string first, string email)
        {
            // Selecting All Contacts first makes the add go into that group; the e-mail is set
            // before the first name.
            Field<PermGroup>(app, "allContacts").Select();
            Raise(app, "bmbAddContact_Click", app, EventArgs.Empty);
            ContactEditor editor = Field<ContactEditor>(app, "contactEditor");
            Field<System.Windows.Forms.TextBox>(editor, "tbEmailAddress").Text = email;
            Field<System.Windows.Forms.TextBox>(editor, "tbFName").Text = first;
            Raise(app, "contactEditor_Leave", editor, EventArgs.Empty);
            // The new entry is the group item selected after leaving the editor.
            return (ContactGroupItem)Field<Renrero.Shared.GroupsBar.GroupsBar>(app, "groupsBar1").SelectedGroupItem;
        }

        // Presses the mouse on a contact's name, as a user chooses it.
        static void Choose(ContactGroupItem item, int clicks = 1)
        {
            // lblName_MouseDown is private on GroupsBarGroupItem, so it is looked up on that type:
            // reflection on the derived item's own type does not find a base class's private
            // method.
            typeof(Renrero.Shared.GroupsBar.GroupsBarGroupItem).GetMethod("lblName_MouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(item, new object[] { item, new MouseEventArgs(MouseButtons.Left, clicks, 2, 2, 0) });
        }

        [Fact]
        public void AnEditIsKeptWhenAnotherContactIsChosen()
        {
            // Reset before and after, so contacts from other tests do not take part.
            ContactEngine.Instance.Reset();
            ContactsApp app = NewContactsWindow();
            try
            {
                // Unique addresses make each lookup by e-mail find just this test's contact.
                string bob = "bob" + Guid.NewGuid().ToString("N") + "@mail.example";
                ContactGroupItem bobItem = NewContact(app, "Bob", bob);
                ContactGroupItem anna = NewContact(app, "Anna", "anna" + Guid.NewGuid().ToString("N") + "@mail.example");

                Choose(bobItem);
                System.Windows.Forms.TextBox first = Field<System.Windows.Forms.TextBox>(Field<ContactEditor>(app, "contactEditor"), "tbFName");
                // The first name is edited in the focused box; choosing Anna must save Robert to
                // Bob before the editor loads Anna.
                first.Focus();
                first.Text = "Robert";
                Choose(anna);
                Assert.Equal("Robert", ContactEngine.Instance.LookupContact(bob).FirstName);
                Assert.Equal("Anna", first.Text);
                // a double click on a name asks for its properties once
                int shown = 0;
                anna.ShowProperties += delegate { shown++; };
                // A double press followed by the label's own double click event asks for
                // properties exactly once.
                Choose(anna, 2);
                Raise(anna.Controls.OfType<Renrero.Shared.GroupsBar.SelectableLabel>().Single(), "OnDoubleClick", EventArgs.Empty);
                Assert.Equal(1, shown);
            }
            finally
            {
                app.Dispose();
                ContactEngine.Instance.Reset();
            }
        }

        [Fact]
        public void AKeyPressedInAMessageBoxOfTheContactsWindowIsHarmless()
        {
            ContactsApp app = NewContactsWindow();
            try
            {
                Field<PermGroup>(app, "allContacts").Select();
                Raise(app, "bmbAddContact_Click", app, EventArgs.Empty);
                ContactGroupItem item = (ContactGroupItem)Field<Renrero.Shared.GroupsBar.GroupsBar>(app, "groupsBar1").SelectedGroupItem;
                // I (the shortcut of a third button, Ignore, that this box lacks), then Enter for its OK, as a user types
                // them; the box is shown when the empty address is left
                Timer press = Answer<Form>(box => System.Diagnostics.Process.Start("xdotool", "windowfocus --sync " + box.Handle + " key i Return"), "MessageBoxForm");
                // Leaving the empty address shows the box; afterwards the empty entry is no longer
                // in All Contacts.
                Raise(Field<ContactEditor>(app, "contactEditor"), "tbEmailAddress_Leave", app, EventArgs.Empty);
                // Disposing the timer stops it if the box never appeared.
                press.Dispose();
                Assert.DoesNotContain(item, Field<PermGroup>(app, "allContacts").Items.Cast<object>());
            }
            finally
            {
                app.Dispose();
            }
        }
    }
}
