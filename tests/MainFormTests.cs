/*
 * Drives the main window as a user would and checks its effects on the calendar engine and the
 * database. For each test the constructor points DBDriver at a fresh file, empties the calendar
 * tables, reloads the CalendarEngine singleton and shows a new MainForm; Dispose closes it.
 * Private fields and handlers are reached by reflection (Get, Call, Panel, Edited, Mouse), and
 * menu tools are clicked through the menu strip found by tool key. Modal dialogs are answered by
 * WhenShown's polling timer, which must be set up before the click that opens them. RunUntil pumps
 * messages for work that finishes on background jobs, and KeptAcrossARestart saves, restarts the
 * window and rereads to check persistence.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinToolbars;
using Renrero.Shared.CalendarAgent.CalendarBar;
using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Appointments;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.Contacts;
using Renrero.Shared.DAO;
using SynoNor;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The main window (SynoNor) as the program starts it (the engine loaded, then MainForm), used through its
    /// menus, panes and properties pane, on a calendar database of its own.
    /// </summary>
    public class MainFormTests : IDisposable
    {
        /// <summary>
        /// This window is made in the constructor and closed in Dispose. Tests that restart make a
        /// second MainForm and close that one themselves.
        /// </summary>
        readonly MainForm form;

        public MainFormTests()
        {
            // xUnit makes a new instance of this class for every test, so every test gets its own
            // file. The path is static, so it is set before anything here uses DBDriver.Instance.
            DBDriver.Database = Path.Combine(Path.GetTempPath(), "mainForm" + Guid.NewGuid().ToString("N") + ".tdbd");
            // Only these calendar tables are emptied; others, such as Contact, keep their rows.
            foreach (string table in new[] { "Calendar", "Event", "EventException", "Attachment", "EventAttendee", "AlarmAttendee", "CalGroup" })
                DBDriver.Instance.ClearTable(table);
            form = Start();
        }

        static MainForm Start()
        {
            CalendarEngine.Instance.Dispose();
            CalendarEngine.Instance.Load();
            MainForm started = new MainForm();
            // Show rather than ShowDialog keeps control on the test thread, and the window gets
            // the handle that Send and Message.Create use.
            started.Show();
            return started;
        }

        public void Dispose()
        {
            form.Close();
            form.Dispose();
        }

        T Get<T>(string field)
        {
            // This reads a private instance field by name. A wrong name makes GetField return null
            // and throws NullReferenceException; a wrong T throws InvalidCastException.
            return (T)typeof(MainForm).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        object Call(string method, params object[] args)
        {
            // This takes the first method with that name and that number of arguments, public or
            // not, so overloads with the same count are not told apart. Exceptions from the method
            // arrive wrapped in TargetInvocationException.
            return typeof(MainForm).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(form, args);
        }

        /// <summary>Clicks the menu item of a tool, as the user does.</summary>
        void Menu(string key)
        {
            // Items walks the whole menu tree, drop-downs included. The item whose Tag is the
            // toolbar tool with this key is clicked, and First throws if no item carries it.
            ToolStripMenuItem item = Items(form.MainMenuStrip.Items).First(i => i.Tag is ToolBase && ((ToolBase)i.Tag).Key == key);
            item.PerformClick();
        }

        /// <summary>Clicks a tool of a popup menu (the panes' context menus), as the user does.</summary>
        void Popup(string popup, string key, Control owner = null)
        {
            // With no owner the window's own toolbar manager is used. For controls such as the
            // calendar bar, the owner's private toolbarManager field holds the popup.
            UltraToolbarsManager manager = owner == null ? Get<UltraToolbarsManager>("toolbarManager")
                : (UltraToolbarsManager)owner.GetType().GetField("toolbarManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
            manager.ShowPopup(popup);
            // ShowPopup keeps the ContextMenuStrip it shows in the manager's private menus list,
            // and the last one in that list is taken as the menu just opened.
            ContextMenuStrip menu = ((System.Collections.Generic.List<ToolStrip>)typeof(UltraToolbarsManager).GetField("menus", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager)).OfType<ContextMenuStrip>().Last();
            ToolStripMenuItem item = Items(menu.Items).First(i => ((ToolBase)i.Tag).Key == key);
            // The menu is closed before the click, so no popup is still open when the item's
            // action runs.
            menu.Close();
            item.PerformClick();
        }

        static System.Collections.Generic.IEnumerable<ToolStripMenuItem> Items(ToolStripItemCollection items)
        {
            // Depth-first: each menu item is yielded before the items of its drop-down. Separators
            // and other non-menu items are skipped.
            foreach (ToolStripItem item in items)
            {
                ToolStripMenuItem menu = item as ToolStripMenuItem;
                if (menu == null)
                    continue;
                yield return menu;
                foreach (ToolStripMenuItem inner in Items(menu.DropDownItems))
                    yield return inner;
            }
        }

        /// <summary>Acts on the next dialog of type T as soon as it shows (a modal dialog would wait for the user).</summary>
        internal static void WhenShown<T>(Action<T> act) where T : Form
        {
            // A Windows Forms timer ticks on the UI thread, so it still fires inside a modal
            // dialog's own message loop. That is why this must be set up before the action that
            // opens the dialog, which blocks until the dialog closes.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                // MainForm is excluded because T may be plain Form, which would otherwise match
                // the main window at once. Only visible forms count, so a dialog that is made but
                // not yet shown is waited for.
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && !(f is MainForm));
                if (dialog == null)
                    return;
                // The timer is stopped and disposed before act runs, so the action runs once even
                // when act pumps messages or opens further dialogs.
                timer.Stop();
                timer.Dispose();
                act(dialog);
            };
            timer.Start();
        }

        /// <summary>Runs the message loop (the background jobs answer through it) until the condition holds,
        /// for 20 seconds at the most.</summary>
        internal static void RunUntil(Func<bool> done)
        {
            // With no main form, the ApplicationContext lets Application.Run pump messages until
            // ExitThread is called from the timer.
            ApplicationContext context = new ApplicationContext();
            DateTime end = DateTime.Now.AddSeconds(20);
            Timer timer = new Timer();
            timer.Interval = 100;
            string shown = null;
            timer.Tick += delegate
            {
                // a message box the job shows (its failure) closes, and the test fails with it
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    shown = box.Controls.Cast<Control>().Aggregate(box.Text, (text, c) => text + " " + c.Text);
                    box.Close();
                }
                if (done() || shown != null || DateTime.Now > end)
                    context.ExitThread();
            };
            timer.Start();
            Application.Run(context);
            timer.Dispose();
            Assert.Null(shown);
            Assert.True(done());
        }

        static ICCalendar Calendar(string name)
        {
            // Single requires exactly one calendar of that name that is not subscribed, so a
            // subscribed copy of Home is not picked.
            return CalendarEngine.Instance.GetCalendars().Cast<ICCalendar>().Single(c => c.Name == name && !c.Subscribed);
        }

        static T Child<T>(Control parent, string name) where T : Control
        {
            // Controls.Find with true searches all descendants by Name, and First throws when
            // nothing matches.
            return (T)parent.Controls.Find(name, true).First();
        }

        SynoNor.Properties.Properties Pane
        {
            get { return Get<SynoNor.Properties.Properties>("properties"); }
        }

        T Panel<T>(string field)
        {
            // The properties pane keeps its tabs and panels in private fields, read here by name.
            return (T)typeof(SynoNor.Properties.Properties).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Pane);
        }

        static void Edited(Control panel)
        {
            // The tests change a panel's fields and then call its private OnEdited handler, as a
            // change in an editor would, before reading the event back.
            panel.GetType().GetMethod("OnEdited", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(panel, new object[] { panel, EventArgs.Empty });
        }

        /// <summary>Makes an event on the Home calendar through the properties pane's new-event tab, as after
        /// selecting a range in a view.</summary>
        Appointment NewEvent(string subject, DateTime start, DateTime end, bool allDay)
        {
            // Home is selected first because the new event goes on the selected calendar.
            Get<CalendarTool>("calendarTool").SelectCalendar(Calendar("Home"));
            // This puts the date-range tab in the pane, as selecting a range in a view does.
            Pane.SetDateRangeInfoPane(new SynoNor.Properties.ICDateRange(start, end), allDay, true);
            SynoNor.Properties.DateRangeInfo range = Panel<SynoNor.Properties.DateRangeInfo>("dateRangeInfo");
            Child<TextBox>(range, "subject").Text = subject;
            Child<Button>(range, "create").PerformClick();
            // Single needs the subject to be unique among the loaded appointments, so each test
            // uses subjects not already present.
            return form.CalInfo.Appointments.Cast<Appointment>().Single(a => a.Subject == subject);
        }

        [Fact]
        public void StartsOnTheMonthWithTodayInThePropertiesPane()
        {
            Assert.Equal(Views.Month, Get<Views>("view"));
            Assert.True(Get<UltraMonthViewSingle>("paneMonth").Visible);
            // On the 17th, AddDays(1 - 17) is AddDays(-16), which gives the 1st. The month view
            // may begin on that day or up to six days before it, hence the 0 to 6 day range.
            DateTime first = DateTime.Today.AddDays(1 - DateTime.Today.Day);
            Assert.InRange(first - Get<UltraMonthViewSingle>("paneMonth").FirstVisibleDay.Date, TimeSpan.Zero, TimeSpan.FromDays(6));
            Assert.Equal(DateTime.Today, ((SynoNor.Properties.ICDateRange)Pane.View).StartDate.Date);
            // The welcome event is expected on a database whose calendar tables were emptied.
            Assert.Contains(form.CalInfo.Appointments.Cast<Appointment>(), a => a.Subject == "Welcome to eventSherpa");
            // the first new event (Ctrl+E) goes on today
            Menu("EventAdd");
            Assert.Contains(form.CalInfo.Appointments.Cast<Appointment>(), a => a.Subject == "New Event" && a.StartDateTime.Date == DateTime.Today);
        }

        [Fact]
        public void ViewsTodayAndPreviousNext()
        {
            Menu("ViewDay");
            Assert.Equal(Views.Day, Get<Views>("view"));
            Assert.True(Get<UltraDayView>("paneDay").Visible);
            Menu("ViewWeek");
            Assert.True(Get<UltraWeekView>("paneWeek").Visible);
            // The week pane is expected to fill the panel's client area exactly.
            Assert.Equal(Get<Panel>("calViewPanel").ClientSize, Get<UltraWeekView>("paneWeek").Size);
            Menu("ViewWorkweek");
            Assert.Equal(Views.WorkWeek, Get<Views>("view"));
            Assert.True(Get<UltraDayView>("paneDay").Visible);
            Menu("ViewMonth");
            Assert.True(Get<UltraMonthViewSingle>("paneMonth").Visible);

            // the work week made its Monday the active day
            DateTime active = form.CalInfo.ActiveDay.Date;
            CalendarTitle title = Get<CalendarTitle>("calendarTitle1");
            Child<Button>(title, "btnNext").PerformClick();
            // In the month view, next moves the active day by one month.
            Assert.Equal(active.AddMonths(1), form.CalInfo.ActiveDay.Date);
            Menu("ViewDay");
            Child<Button>(title, "btnPrev").PerformClick();
            // Prev in the day view moves by one day, so after the month step the active day is one
            // month on, less one day.
            Assert.Equal(active.AddMonths(1).AddDays(-1), form.CalInfo.ActiveDay.Date);
            Menu("ViewToday");
            Assert.Equal(DateTime.Today, form.CalInfo.ActiveDay.Date);
        }

        [Fact]
        public void AnEventClickedInTheMonthShowsInThePropertiesPane()
        {
            // NewEvent leaves the event in the pane. The two calls below clear the selection and
            // select today, so only the mouse click can bring the event back.
            Appointment app = NewEvent("Dentist", DateTime.Today.AddHours(9), DateTime.Today.AddHours(10), false);
            Call("SelectAppointment", (Appointment)null);
            Call("SelectDate", DateTime.Today);
            Assert.IsType<SynoNor.Properties.ICDateRange>(Pane.View);
            UltraMonthViewSingle month = Get<UltraMonthViewSingle>("paneMonth");
            // Refresh draws at once, so the UI element for the event exists before GetDescendant
            // looks for it.
            month.Refresh();
            Infragistics.Win.UIElement shown = month.UIElement.GetDescendant(typeof(Infragistics.Win.UltraWinSchedule.MonthViewSingle.SingleDayAppointmentUIElement), app);
            // This is the centre of the event's element, in the month control's client
            // coordinates, which OnMouseDown expects.
            System.Drawing.Point at = new System.Drawing.Point(shown.Rect.X + shown.Rect.Width / 2, shown.Rect.Y + shown.Rect.Height / 2);
            // Only a mouse down is sent. The test expects that alone to show the event in the
            // pane.
            Mouse(month, "OnMouseDown", at);
            Assert.Same(app, Pane.View);
        }

        [Fact]
        public void MonthPaneHasARowForEveryWeekOfTheMonthFromMonday()
        {
            Menu("ViewMonth");
            UltraMonthViewSingle month = Get<UltraMonthViewSingle>("paneMonth");
            // The selected day is a Tuesday in a month whose 1st falls on a Sunday. The view
            // therefore starts on the Monday six days before the 1st.
            Call("SelectDate", new DateTime(2026, 3, 10));
            Assert.Equal(new DateTime(2026, 2, 23), month.FirstVisibleDay.Date);
            // The Monday-first weeks from that Monday through the week holding the 31st make six
            // rows.
            Assert.Equal(6, month.VisibleWeeks);
        }

        [Fact]
        public void NewEventIsEditedInThePropertiesPaneAndKeptAcrossARestart()
        {
            DateTime start = DateTime.Today.AddDays(1).AddHours(9);
            Appointment app = NewEvent("Dentist", start, start.AddHours(1), false);
            Assert.Same(app, Pane.View);

            SynoNor.Properties.AppointmentInfo info = Panel<SynoNor.Properties.AppointmentInfo>("appointmentInfo");
            Child<TextBox>(info, "subject").Text = "Dentist (moved)";
            // Both ends move two hours later, from 10:00 to 11:00 onwards, so the length stays one
            // hour.
            Child<DateTimePicker>(info, "startTime").Value = start.AddHours(2);
            Child<DateTimePicker>(info, "endTime").Value = start.AddHours(3);
            // Typing alone does not change the event; the fields are written to it when the
            // panel's OnEdited runs.
            Edited(info);
            Assert.Equal("Dentist (moved)", app.Subject);
            Assert.Equal(start.AddHours(2), app.StartDateTime);
            // all day: the whole day, its end the next midnight, as the month view places it
            Child<CheckBox>(info, "allDay").Checked = true;
            Assert.True(app.AllDayEvent);
            Assert.Equal(start.Date, app.StartDateTime);
            Assert.Equal(start.Date.AddDays(1), app.EndDateTime);
            // a new event over selected days of the day view is made all day the same way (MainForm.Commands NewAppointment)
            Appointment fromDays = form.CalInfo.AddAppointment(Calendar("Home"), start.Date.AddDays(2), start.Date.AddDays(2), false, "Trip");
            fromDays.AllDayEvent = true;
            Assert.Equal(start.Date.AddDays(3), fromDays.EndDateTime);

            KeptAcrossARestart("Dentist (moved)", kept =>
            {
                Assert.True(kept.AllDayEvent);
                Assert.Equal(start.Date, kept.StartDateTime);
                // The stored end is the next midnight, yet ApparentEndDate reads back as the
                // event's own day.
                Assert.Equal(start.Date, kept.ApparentEndDate);
            });
        }

        /// <summary>Saves as the save timer does, starts the program again and checks the event of that subject on
        /// the Home calendar as it was kept.</summary>
        void KeptAcrossARestart(string subject, Action<ICAppointment> check)
        {
            // The save timer is turned off so it does not fire during the restart, and OnTimerSave
            // is called to save once, now.
            Get<Timer>("timerSave").Enabled = false;
            Call("OnTimerSave", this, EventArgs.Empty);
            form.Close();
            // Start disposes and reloads the engine, so the check sees only what was saved.
            MainForm again = Start();
            try
            {
                check(Calendar("Home").Appointments.Cast<ICAppointment>().Single(a => a.Subject == subject));
            }
            finally
            {
                // The restarted window is closed in finally, so it goes even when the check fails.
                again.Close();
            }
        }

        [Fact]
        public void DeleteFromTheMenuAndARepeatingEventWithItsDialog()
        {
            Appointment single = NewEvent("Lunch", DateTime.Today.AddHours(12), DateTime.Today.AddHours(13), false);
            // The delete tool acts on the selected appointment, so the event is selected first.
            form.CalInfo.SelectedAppointment = single;
            Popup("AppointmentMenu", "AppointmentDelete");
            Assert.DoesNotContain(Calendar("Home").Appointments.Cast<ICAppointment>(), a => a.Subject == "Lunch");

            Appointment series = NewEvent("Standup", DateTime.Today.AddHours(9), DateTime.Today.AddHours(10), false);
            SynoNor.Properties.AppointmentRecurrance recurrence = Panel<SynoNor.Properties.AppointmentRecurrance>("appointmentRecurrance");
            // Choosing the second entry of the repeat list is expected to make the event repeat,
            // so an occurrence exists tomorrow.
            Child<Infragistics.Win.UltraWinEditors.UltraComboEditor>(recurrence, "lstRecurType").SelectedIndex = 1;
            Assert.True(series.Recurs);
            Appointment tomorrow = form.CalInfo.Appointments.Cast<Appointment>().Single(a => a.Subject == "Standup" && a.StartDateTime.Date == DateTime.Today.AddDays(1));
            // Tomorrow's entry is a generated occurrence, not the series itself, which is why
            // deleting it brings up the dialog.
            Assert.True(tomorrow.IsRecurrence);

            form.CalInfo.SelectedAppointment = tomorrow;
            // The dialog asks what to delete. Choosing all removes the whole series, so no Standup
            // remains on Home.
            WhenShown<SynoNor.Dialogs.ModRecurrenceDialog>(d => { Child<RadioButton>(d, "rbAll").Checked = true; d.DialogResult = DialogResult.OK; });
            Popup("AppointmentMenu", "AppointmentDelete");
            Assert.DoesNotContain(Calendar("Home").Appointments.Cast<ICAppointment>(), a => a.Subject == "Standup");

            // an event from the handheld that does not repeat has no rule
            Appointment walk = NewEvent("Walk", DateTime.Today.AddHours(18), DateTime.Today.AddHours(19), false);
            // Clearing the rule gives the event no rule at all. The pane is shown it again, and
            // choosing a repeat type must still make it repeat.
            walk.Model.RecurrenceRule = null;
            Pane.View = walk;
            Child<Infragistics.Win.UltraWinEditors.UltraComboEditor>(recurrence, "lstRecurType").SelectedIndex = 1;
            Assert.True(walk.Recurs);
        }

        /// <summary>A new event "Call" half an hour ahead whose alarm, set in its pane to half an hour before it, is due.</summary>
        Appointment NewEventWithItsAlarmDue()
        {
            // The start is 30 minutes and 2 seconds ahead, and the alarm fires 30 minutes before
            // it, so the alarm is due about 2 seconds after the call.
            DateTime start = DateTime.Now.AddMinutes(30).AddSeconds(2);
            Appointment app = NewEvent("Call", start, start.AddHours(1), false);
            SynoNor.Properties.AppointmentAlarms alarms = Panel<SynoNor.Properties.AppointmentAlarms>("appointmentAlarms");
            Child<CheckBox>(alarms, "chkAlarmEnabled").Checked = true;
            Child<NumericUpDown>(alarms, "lstAlarmTime").Value = 30;
            // The alarm settings are kept when the panel is left. Its OnLeave is called directly,
            // as focus moving away would.
            typeof(Control).GetMethod("OnLeave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(alarms, new object[] { EventArgs.Empty });
            return app;
        }

        [Fact]
        public void AlarmIsSetInItsPaneAndItsBalloonLeadsToTheEvent()
        {
            Appointment app = NewEventWithItsAlarmDue();
            DateTime start = app.StartDateTime;
            Assert.True(app.Reminder.Enabled);
            Assert.Equal(30, app.Reminder.DisplayInterval);

            // the balloon shows when the alarm is due; choosing the event there selects it on its day
            Menu("ViewMonth");
            // Moving the view 40 days back puts the event's day out of sight, so the balloon must
            // bring the view back to it.
            Call("SelectDate", start.Date.AddDays(-40));
            Renrero.Shared.CalendarAgent.Reminders.ReminderView balloon = null;
            // The assignment inside the condition keeps the balloon that was found, for use after
            // the loop.
            RunUntil(() => (balloon = Application.OpenForms.OfType<Renrero.Shared.CalendarAgent.Reminders.ReminderView>().FirstOrDefault(f => f.Visible)) != null);
            ListView rows = balloon.Controls.OfType<ListView>().Single();
            rows.Items.Cast<ListViewItem>().Single(r => r.Text == "Call").Selected = true;
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(rows, new object[] { EventArgs.Empty });
            // A double-click on the selected row is expected to select the event and make its day
            // the active day.
            Assert.Same(app, form.CalInfo.SelectedAppointment);
            Assert.Equal(start.Date, form.CalInfo.ActiveDay.Date);
            // Dismissing the due alarm clears it from the balloon before the test ends.
            balloon.Controls.OfType<Button>().Single(b => b.Text == "Dismiss").PerformClick();
        }

        [Fact]
        public void GroupAndCalendarFromTheMenus()
        {
            // Groups are counted first, so the check needs no knowledge of how many groups the
            // engine starts with.
            int groups = CalendarEngine.Instance.Groups.Count;
            Menu("GroupAdd");
            Assert.Equal(groups + 1, CalendarEngine.Instance.Groups.Count);
            Get<CalendarTool>("calendarTool").SelectCalendar(Calendar("Home"));
            Menu("CalendarAdd");
            Assert.Contains(CalendarEngine.Instance.GetCalendars().Cast<ICCalendar>(), c => c.Name == "New Calendar");
        }

        [Fact]
        public void QuickAndAdvancedSearchFillTheResults()
        {
            NewEvent("Dentist", DateTime.Today.AddHours(9), DateTime.Today.AddHours(10), false);
            ListView results = Get<ListView>("tlvSearchResults");
            // Setting the text is expected to fill the results at once, since they are checked on
            // the next line without pumping messages.
            Get<TextBox>("searchTextBox").Text = "welcome";
            Assert.Contains(results.Items.Cast<ListViewItem>(), i => i.Text.Contains("Welcome to eventSherpa"));

            // typed as it opens, into the field that has the focus
            WhenShown<AdvancedSearch>(d => { d.ActiveControl.Text = "dentist"; d.DialogResult = DialogResult.OK; });
            // The handler writes into whichever control has focus when the dialog opens, which is
            // expected to be its search text.
            Menu("SearchAdvanced");
            Assert.Contains(results.Items.Cast<ListViewItem>(), i => i.Text.Contains("Dentist"));
            // The advanced search replaces the earlier results instead of adding to them.
            Assert.DoesNotContain(results.Items.Cast<ListViewItem>(), i => i.Text.Contains("Welcome"));
        }

        [Fact]
        public void PrintPreviewListsTheSelectedDaysEvents()
        {
            NewEvent("Dentist", DateTime.Today.AddHours(9), DateTime.Today.AddHours(10), false);
            int pages = 0;
            // EndPrint copies the window's private page counter when the document is finished, so
            // pages holds the number of pages made.
            Get<System.Drawing.Printing.PrintDocument>("printDocListView").EndPrint += (s, e) => pages = Get<int>("page");
            // the preview closes once it has made its pages (at the latest after 20 seconds)
            DateTime end = DateTime.Now.AddSeconds(20);
            // The preview is modal and blocks Menu until it closes. The timer inside closes it
            // once pages were made, or after 20 seconds, so the assertions below run in both
            // cases.
            WhenShown<PrintPreviewDialog>(d =>
            {
                Timer made = new Timer { Interval = 100 };
                made.Tick += delegate { if (pages > 0 || DateTime.Now > end) { made.Dispose(); d.Close(); } };
                made.Start();
            });
            Menu("PrintPreview");
            Assert.Equal(1, pages);
            // The list is of the selected day's events, and the selected day is today at start.
            Assert.Equal(DateTime.Today.ToLongDateString(), Get<string>("titleRight"));
            Assert.Contains(Get<ArrayList>("appList").Cast<Appointment>(), a => a.Subject == "Dentist");
        }

        [Fact]
        public void PrintSendsTheListToThePrinterChosenInThePrintDialog()
        {
            int pages = 0;
            Get<System.Drawing.Printing.PrintDocument>("printDocListView").EndPrint += (s, e) => pages = Get<int>("page");
            // Any visible form other than the main window is taken as the print dialog, and its
            // accept button sends the document to the printer.
            WhenShown<Form>(d => ((Button)d.AcceptButton).PerformClick());
            Menu("Print");
            Assert.Equal(1, pages);
        }

        [Fact]
        public void OptionsSetTheUpdateIntervalInMinutes()
        {
            // The interval is entered in minutes.
            WhenShown<Settings>(d => { Child<NumericUpDown>(d, "updateInterval").Value = 5; d.DialogResult = DialogResult.OK; });
            Menu("Preferences");
            Assert.Equal(5, Preferences.Instance.UpdateInterval);
            // The timer's interval is in milliseconds: 5 times 60000 gives 300000.
            Assert.Equal(5 * 60000, Get<Timer>("timerSubscribe").Interval);
        }

        [Fact]
        public void AnUpdateWhileOfflineFreesTheSaveLockAndTheUpdateTimerTriesAgain()
        {
            // While offline the update fails. The save lock must be released and the update timer
            // left running, so that it tries again.
            WebServicesTests.Offline(() => Call("OnTimerSubscribe", this, EventArgs.Empty));
            Assert.False(CalendarBar.SaveLock);
            Assert.True(Get<Timer>("timerSubscribe").Enabled);
        }

        [Fact]
        public void AboutShowsTheVersion()
        {
            string text = null;
            // The dialog's text is read and the dialog is closed in the handler, so Menu returns.
            WhenShown<SynoNor.Dialogs.AboutWindow>(d => { text = Child<Label>(d, "text").Text; d.Close(); });
            Menu("HelpAbout");
            Assert.Contains(Renrero.Shared.Utilities.Constants.Version, text);
        }

        /// <summary>Publishes the Home calendar from the Calendars menu as the test account, under its own name.</summary>
        void PublishHome(string key)
        {
            // The account is set before publishing because the publish runs as this user.
            Renrero.Shared.BaseLayer.Utilities.User.Instance.Username = "tester";
            Renrero.Shared.BaseLayer.Utilities.User.Instance.Password = "secret";
            Get<CalendarTool>("calendarTool").SelectCalendar(Calendar("Home"));
            // The dialog asking for the published name is accepted with the name it suggests.
            WhenShown<Renrero.Shared.CalendarAgent.Calendars.Wizards.PublishedName>(d => d.AcceptButton.PerformClick());
            Menu(key);
            // the web tab shows the published calendar's settings page
            RunUntil(() => Get<SynoNor.Components.CalendarTabs>("calendarTabs1").CurrentTab == 1);
        }

        [Fact]
        public void PublishSubscribeRepublishAndUpdateAgainstTheServer()
        {
            NewEvent("Party", DateTime.Today.AddDays(3).AddHours(20), DateTime.Today.AddDays(3).AddHours(23), false);
            PublishHome("CalendarPublish");
            Assert.True(Calendar("Home").Published);

            // the address the server gives a published calendar of this user
            string url = "http://tester.calendarhub.example/" + Calendar("Home").PublishedName + "/";
            // The subscribe dialog is given this address and closed with OK as soon as it shows.
            WhenShown<Renrero.Shared.CalendarAgent.Calendars.Wizards.SubscribeDialog>(d => { d.CalendarURL = url; d.DialogResult = DialogResult.OK; });
            Menu("Subscribe");
            // Subscribing runs in the background. The wait ends when a subscribed calendar holds
            // the event published from Home.
            RunUntil(() => CalendarEngine.Instance.GetCalendars().Cast<ICCalendar>().Any(c => c.Subscribed && c.Appointments.Cast<ICAppointment>().Any(a => a.Subject == "Party")));

            // a new event re-published with all (F10) reaches the subscribed copy when it is updated (F9)
            Menu("ViewToday");
            NewEvent("After party", DateTime.Today.AddDays(4).AddHours(10), DateTime.Today.AddDays(4).AddHours(11), false);
            // The last publish time is kept so the wait below can tell when a newer publish has
            // happened.
            DateTime published = Calendar("Home").LastPublished;
            Menu("ToolsPublish");
            RunUntil(() => Calendar("Home").LastPublished > published);
            // The update downloads the subscribed copy again, so it now has the event published
            // after the first subscribe.
            Menu("ToolsUpdate");
            RunUntil(() => CalendarEngine.Instance.GetCalendars().Cast<ICCalendar>().Any(c => c.Subscribed && c.Appointments.Cast<ICAppointment>().Any(a => a.Subject == "After party")));
        }

        [Fact]
        public void ImportAnICalendarFile()
        {
            string file = Path.Combine(Path.GetTempPath(), "import" + Guid.NewGuid().ToString("N") + ".ics");
            // A minimal calendar with one event, its lines ending in CRLF.
            File.WriteAllText(file, "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nX-WR-CALNAME:Holidays\r\nBEGIN:VEVENT\r\nUID:1@example\r\nDTSTART:20270101T100000\r\nDTEND:20270101T110000\r\nSUMMARY:New Year walk\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n");
            // The import finishes in the background, so the event is waited for with RunUntil.
            Call("ImportCalendar", file);
            RunUntil(() => form.CalInfo.Appointments.Cast<Appointment>().Any(a => a.Subject == "New Year walk"));
        }

        [Fact]
        public void DayViewZoomsInAndOut()
        {
            Menu("ViewDay");
            UltraDayView day = Get<UltraDayView>("paneDay");
            // TimeSlotInterval is an enum, and < compares its values. Zooming in is expected to
            // give a smaller value, and zooming out to restore the first one.
            TimeSlotInterval before = day.TimeSlotInterval;
            Get<Button>("zoomInButton").PerformClick();
            Assert.True(day.TimeSlotInterval < before);
            Get<Button>("zoomOutButton").PerformClick();
            Assert.Equal(before, day.TimeSlotInterval);
        }

        [Fact]
        public void OnlineContentOpensTheWebTab()
        {
            Menu("ViewHomepage");
            // Tab 1 is the web tab and tab 0 the calendar; Today goes back to the calendar.
            Assert.Equal(1, Get<SynoNor.Components.CalendarTabs>("calendarTabs1").CurrentTab);
            Menu("ViewToday");
            Assert.Equal(0, Get<SynoNor.Components.CalendarTabs>("calendarTabs1").CurrentTab);
        }

        void Send(int message, Renrero.Shared.Messages.Messages.Syncing wParam)
        {
            // The Syncing value travels as the wParam, cast to int and then to IntPtr. WndProc is
            // invoked directly, so the message is handled before Send returns.
            Message m = Message.Create(form.Handle, message, (IntPtr)(int)wParam, IntPtr.Zero);
            typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { m });
        }

        [Fact]
        public void TheSubscribeHelpersAndTheConduitsMessagesReloadTheCalendarsAndTellOfANewPalmCalendar()
        {
            int reloads = 0;
            form.CalInfo.Reloaded += (s, e) => reloads++;
            // Each message that reloads the calendars raises Reloaded once, so the counter shows
            // how many reloads happened.
            Send(Renrero.Shared.Messages.Messages.MSG_SUBSCRIBED, 0);
            Assert.Equal(1, reloads);

            // Setting the registry flag first makes the finished-sync message also start the timer
            // that tells of the new handheld calendar.
            Renrero.Shared.Utilities.UseRegistry.WriteToRegistry(Renrero.Shared.Utilities.UseRegistry.KeyType.LocalMachine, "Software\\Renrero\\synoNor\\palmCalendar", "PalmJustCreated", true);
            Send(Renrero.Shared.Messages.Messages.MSG_SYNCING, Renrero.Shared.Messages.Messages.Syncing.finishedCalendar);
            Assert.Equal(2, reloads);
            Assert.True(Get<Timer>("timerPalmMsg").Enabled);
            // the next sync ends while the message box holds the window
            string told = null;
            Exception thrown = null;
            // An exception thrown while the box is up would go to Application.ThreadException.
            // Catching it there lets the test assert that none happened.
            System.Threading.ThreadExceptionEventHandler caught = (s, e) => thrown = e.Exception;
            Application.ThreadException += caught;
            // While the box is open, another finished-sync message arrives and is handled; then
            // the box is closed.
            WhenShown<Form>(d => { told = d.Text; Send(Renrero.Shared.Messages.Messages.MSG_SYNCING, Renrero.Shared.Messages.Messages.Syncing.finishedCalendar); d.Close(); });
            Call("timerPalmMsg_Tick", this, EventArgs.Empty);
            Application.ThreadException -= caught;
            Assert.Null(thrown);
            Assert.Equal("Palm Calendar", told);
            Assert.Equal("False", Renrero.Shared.Utilities.UseRegistry.GetFromRegistry(Renrero.Shared.Utilities.UseRegistry.KeyType.LocalMachine, "Software\\Renrero\\synoNor\\palmCalendar", "PalmJustCreated"));
        }

        [Fact]
        public void TheConduitsMessageBeforeASyncSavesAndSaysWhen()
        {
            NewEvent("Before sync", DateTime.Today.AddHours(8), DateTime.Today.AddHours(9), false);
            // One second earlier allows for a saved time that keeps only whole seconds.
            DateTime asked = DateTime.Now.AddSeconds(-1);
            Message before = Message.Create(form.Handle, Renrero.Shared.Messages.Messages.MSG_BEFORESYNCING, IntPtr.Zero, IntPtr.Zero);
            typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { before });
            // The before-sync message is expected to save and write the time of that save, as
            // text, to the palm value under SyncLastSave.
            string saved = (string)Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Renrero.Shared.Utilities.Constants.SyncLastSave).GetValue("palm");
            Assert.True(DateTime.Parse(saved) >= asked);
            form.Close();
            // A restart then shows that the event reached the database before the sync.
            MainForm again = Start();
            try
            {
                Assert.Contains(Calendar("Home").Appointments.Cast<ICAppointment>(), a => a.Subject == "Before sync");
            }
            finally
            {
                again.Close();
            }
        }

        [Fact]
        public void AnInternetShortcutDroppedOnTheAttachmentsTabAttachesItsAddress()
        {
            Appointment app = NewEvent("Concert", DateTime.Today.AddDays(5).AddHours(19), DateTime.Today.AddDays(5).AddHours(22), false);
            string shortcut = Path.Combine(Path.GetTempPath(), "tickets" + Guid.NewGuid().ToString("N") + ".url");
            // The file is in the shortcut format, with its target address in the URL entry.
            File.WriteAllText(shortcut, "[InternetShortcut]\r\nURL=http://www.calendarhost.example/tickets.html\r\n");
            SynoNor.Properties.AppointmentAttachments attachments = Panel<SynoNor.Properties.AppointmentAttachments>("appointmentAttachments");
            // A FileDrop holding the path of the shortcut file, passed to the drop handler as a
            // Link drop.
            DataObject data = new DataObject(DataFormats.FileDrop, new[] { shortcut });
            attachments.GetType().GetMethod("lstAttachments_DragDrop", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(attachments, new object[] { attachments, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Link, DragDropEffects.Link) });
            // The attachment is expected to be the address inside the shortcut, not the path of
            // the .url file.
            Assert.Equal(new Uri("http://www.calendarhost.example/tickets.html"), app.Attachments.Cast<Attachment>().Single().File);
        }

        [Fact]
        public void PublishWithAPasswordKeepsTheCalendarFromOthers()
        {
            NewEvent("Private", DateTime.Today.AddDays(6).AddHours(20), DateTime.Today.AddDays(6).AddHours(21), false);
            // The secure publish protects the calendar with the account's password.
            PublishHome("CalendarPublishSecure");
            Assert.True(Calendar("Home").Published && Calendar("Home").Secure);
            // A download with no credentials is refused with 401 Unauthorized.
            System.Net.WebException refused = Assert.Throws<System.Net.WebException>(() => new System.Net.WebClient().DownloadString("http://tester.calendarhub.example/" + Calendar("Home").PublishedName + "/"));
            Assert.Equal(System.Net.HttpStatusCode.Unauthorized, ((System.Net.HttpWebResponse)refused.Response).StatusCode);

            // The unpublish tool sits on the calendar bar's popup, so the bar is passed as the
            // owner whose toolbar manager holds it.
            Popup("CalendarMenu", "CalendarUnpublish", Get<CalendarTool>("calendarTool").Calendars);
            RunUntil(() => !Calendar("Home").Published);
        }

        [Fact]
        public void ExportFromTheCalendarBarWritesTheCalendarFile()
        {
            NewEvent("Dentist", DateTime.Today.AddHours(9), DateTime.Today.AddHours(10), false);
            string file = Path.Combine(Path.GetTempPath(), "export" + Guid.NewGuid().ToString("N") + ".ics");
            WhenShown<Form>(d =>
            {
                // In the save dialog, the editable combo box is taken as the file name field.
                d.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                ((Button)d.AcceptButton).PerformClick();
            });
            Popup("CalendarMenu", "Export", Get<CalendarTool>("calendarTool").Calendars);
            // The export is expected to be written by the time the popup's click returns.
            Assert.Contains("SUMMARY:Dentist", File.ReadAllText(file));
        }

        [Fact]
        public void WorkWeekShowsTheFiveDaysOfTheSelectedDaysWeek()
        {
            // A Tuesday is selected, so the work week runs from the Monday before it to the Friday
            // after it.
            Call("SelectDate", new DateTime(2026, 12, 15));
            Menu("ViewWorkweek");
            VisibleDaysCollection days = Get<UltraDayView>("paneDay").VisibleDays;
            Assert.Equal(5, days.Count);
            Assert.Equal(new DateTime(2026, 12, 14), days[0].Date);
            Assert.Equal(new DateTime(2026, 12, 18), days[4].Date);
        }

        [Fact]
        public void TheWeekTitleOfASundayNamesTheWeekShown()
        {
            Call("SelectDate", new DateTime(2026, 12, 13));
            Menu("ViewWeek");
            // the week view shows Monday 7 to Sunday 13 December
            Assert.Equal(new DateTime(2026, 12, 7).ToString("dddd, MM/dd/yy") + " - " + new DateTime(2026, 12, 13).ToString("dddd, MM/dd/yy"), Child<Label>(Get<CalendarTitle>("calendarTitle1"), "lblDate").Text);
        }

        [Fact]
        public void ACalendarsTickBoxIsDrawnInTheCalendarsColour()
        {
            // The tick box is found by the Work calendar's colour, and the drawn pixel is then
            // compared with that colour.
            System.Drawing.Color colour = Calendar("Work").Colour;
            Control box = Descendants(form).Single(c => c is Renrero.Shared.CalendarAgent.CalendarBar.ColouredCheckBox && ((Renrero.Shared.CalendarAgent.CalendarBar.ColouredCheckBox)c).Colour == colour);
            using (System.Drawing.Bitmap drawn = new System.Drawing.Bitmap(box.Width, box.Height))
            {
                // DrawToBitmap paints the control off screen, so the result does not depend on
                // what covers the window.
                box.DrawToBitmap(drawn, new System.Drawing.Rectangle(0, 0, box.Width, box.Height));
                // the colour map scales in floats, so a channel may come out one lower
                System.Drawing.Color pixel = drawn.GetPixel(box.Width / 2, box.Height / 2);
                // Each channel may differ by at most 1, as the comment above says.
                Assert.True(Math.Abs(pixel.R - colour.R) <= 1 && Math.Abs(pixel.G - colour.G) <= 1 && Math.Abs(pixel.B - colour.B) <= 1, pixel + " drawn for " + colour);
            }
        }

        static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent)
        {
            // Depth-first: each control is yielded before its children.
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control inner in Descendants(child))
                    yield return inner;
            }
        }

        [Fact]
        public void APublishShowsTheCalendarsSettingsFromTheServerInTheWebTab()
        {
            PublishHome("CalendarPublish");
            // The text of the loaded page is read from the TextBox inside the browser control.
            TextBox page = Get<Renrero.Shared.BrowserComponent>("browser").Controls.OfType<AxSHDocVw.AxWebBrowser>().Single().Controls.OfType<TextBox>().Single();
            // The page changes after publishing, so the wait goes on until its text begins with
            // the settings of this calendar.
            RunUntil(() => page.Text.StartsWith("Settings of the published calendar " + Calendar("Home").PublishedName));
            Assert.Contains("address: http://tester.calendarhub.example/" + Calendar("Home").PublishedName + "/", page.Text);
        }

        static void Mouse(Control control, string handler, System.Drawing.Point at, int clicks = 1)
        {
            // The handler is invoked with the left button. Moves pass 0 clicks; down and up pass
            // 1.
            typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, clicks, at.X, at.Y, 0) });
        }

        static System.Drawing.Point Center(System.Drawing.Rectangle r)
        {
            // The halves use integer division: for a rectangle at x 10 and 21 wide, the centre x
            // is 10 + 10 = 20.
            return new System.Drawing.Point(r.X + r.Width / 2, r.Y + r.Height / 2);
        }

        /// <summary>Drags the event with the mouse in the day view of its day to the time slot that starts at a time.</summary>
        void DragInDayView(Appointment app, DateTime to)
        {
            // The event's day is shown in the day view, so its element is on screen.
            Call("SelectDate", app.StartDateTime.Date);
            Menu("ViewDay");
            UltraDayView view = Get<UltraDayView>("paneDay");
            // Refresh draws at once, so the UI elements looked up below exist.
            view.Refresh();
            System.Drawing.Point from = Center(view.UIElement.GetDescendant(typeof(Infragistics.Win.UltraWinSchedule.DayView.AppointmentUIElement), app).Rect);
            Infragistics.Win.UIElement slot = null;
            // Every time slot of every day area is checked, and a slot starting exactly at `to` is
            // taken. If none matches, slot stays null and Center(slot.Rect) throws.
            foreach (Infragistics.Win.UIElement day in view.UIElement.GetDescendant(typeof(Infragistics.Win.UltraWinSchedule.DayView.DayAreaUIElement)).ChildElements)
                foreach (Infragistics.Win.UIElement e in day.ChildElements)
                    if (e is Infragistics.Win.UltraWinSchedule.DayView.TimeSlotUIElement && ((Infragistics.Win.UltraWinSchedule.DayView.TimeSlotUIElement)e).StartDateTime == to)
                        slot = e;
            Mouse(view, "OnMouseDown", from);
            // The first move, of 8 pixels, starts the drag before the pointer jumps to the target
            // slot.
            Mouse(view, "OnMouseMove", new System.Drawing.Point(from.X, from.Y + 8), 0);
            Mouse(view, "OnMouseMove", Center(slot.Rect), 0);
            Mouse(view, "OnMouseUp", Center(slot.Rect));
        }

        [Fact]
        public void AfterADragInTheDayViewThePaneShowsAndKeepsTheNewTimes()
        {
            DateTime day = new DateTime(2026, 12, 16);
            Appointment app = NewEvent("Meeting", day.AddHours(10), day.AddHours(11), false);
            DragInDayView(app, day.AddHours(14));
            Assert.Equal(day.AddHours(14), app.StartDateTime);
            SynoNor.Properties.AppointmentInfo info = Panel<SynoNor.Properties.AppointmentInfo>("appointmentInfo");
            Assert.Same(app, Pane.View);
            // The pane is expected to show the new start at once after the drag.
            Assert.Equal(day.AddHours(14), Child<DateTimePicker>(info, "startTime").Value);
            // a later edit in the pane keeps them
            Child<TextBox>(info, "subject").Text = "Meeting (moved)";
            // An edit made after the drag must not write the old times back from the pane.
            Edited(info);
            Assert.Equal(day.AddHours(14), app.StartDateTime);
            Assert.Equal(day.AddHours(15), app.EndDateTime);
        }

        /// <summary>Presses or lets go the Control key as Mono's X11 keyboard records it (what ModifierKeys reads).</summary>
        static void ControlKey(bool down)
        {
            object keyboard = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("Keyboard", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            ((byte[])keyboard.GetType().GetField("key_state_table", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(keyboard))[(int)Keys.ControlKey] = (byte)(down ? 0x80 : 0);
        }

        [Fact]
        public void ACtrlDragInTheDayViewCopiesTheEventIntoItsCalendar()
        {
            DateTime day = new DateTime(2026, 12, 16);
            Appointment app = NewEvent("Meeting", day.AddHours(10), day.AddHours(11), false);
            // Nothing is selected before the drag starts.
            Call("SelectAppointment", (Appointment)null);
            ControlKey(true);
            try
            {
                DragInDayView(app, day.AddHours(14));
            }
            finally
            {
                // Control is let go in finally, so a failed drag does not leave it held down for
                // later tests.
                ControlKey(false);
            }
            // Both starts must be there: the original at 10:00 and the copy at 14:00.
            Assert.Equal(new[] { day.AddHours(10), day.AddHours(14) }, Calendar("Home").Appointments.Cast<ICAppointment>().Where(a => a.Subject == "Meeting").Select(a => a.StartDateTime).OrderBy(d => d));
        }

        [Fact]
        public void AFileAddedOnTheAttachmentsTabGetsItsFileAddress()
        {
            Appointment app = NewEvent("Review", DateTime.Today.AddDays(2).AddHours(9), DateTime.Today.AddDays(2).AddHours(10), false);
            // The file name has a space. Comparing LocalPath checks that it survives being turned
            // into a file address, which escapes it as %20.
            string file = Path.Combine(Path.GetTempPath(), "agenda " + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, "agenda");
            WhenShown<Form>(d =>
            {
                d.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                ((Button)d.AcceptButton).PerformClick();
            });
            SynoNor.Properties.AppointmentAttachments attachments = Panel<SynoNor.Properties.AppointmentAttachments>("appointmentAttachments");
            // The add handler opens the file dialog, which the WhenShown above answers with this
            // path.
            attachments.GetType().GetMethod("btnAdd_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(attachments, new object[] { attachments, EventArgs.Empty });
            Assert.Equal(file, app.Attachments.Cast<Attachment>().Single().File.LocalPath);
        }

        [Fact]
        public void SubscribingPutsTheCalendarIntoTheGroupChosenInTheDialog()
        {
            string file = "club" + Guid.NewGuid().ToString("N") + ".ics";
            // The subscribe address below names this file in its file parameter.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "feeds", file);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nX-WR-CALNAME:Club\r\nBEGIN:VEVENT\r\nUID:1@club\r\nDTSTART:20270105T100000\r\nDTEND:20270105T110000\r\nSUMMARY:Club night\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n");
            // Any group except the selected one is chosen, so only the dialog's choice can put the
            // calendar there.
            Renrero.Shared.CalendarBeans.Groups.ICGroup chosen = CalendarEngine.Instance.Groups.Cast<Renrero.Shared.CalendarBeans.Groups.ICGroup>().First(g => g != Get<CalendarTool>("calendarTool").SelectedGroup);
            WhenShown<Renrero.Shared.CalendarAgent.Calendars.Wizards.SubscribeDialog>(d =>
            {
                d.CalendarURL = "http://feeds.calendarhub.example/Sherpa/attach.php?file=" + file;
                // The dialog's only combo box lists the groups.
                d.Controls.OfType<ComboBox>().Single().SelectedItem = chosen;
                d.DialogResult = DialogResult.OK;
            });
            Menu("Subscribe");
            RunUntil(() => chosen.Calendars.Cast<ICCalendar>().Any(c => c.Subscribed && c.Appointments.Cast<ICAppointment>().Any(a => a.Subject == "Club night")));
        }

        [Fact]
        public void CancellingTheLoginOfAProtectedCalendarClosesTheSubscribeProgress()
        {
            NewEvent("Private", DateTime.Today.AddDays(6).AddHours(20), DateTime.Today.AddDays(6).AddHours(21), false);
            PublishHome("CalendarPublishSecure");
            string url = "http://tester.calendarhub.example/" + Calendar("Home").PublishedName + "/";
            WhenShown<Renrero.Shared.CalendarAgent.Calendars.Wizards.SubscribeDialog>(d => { d.CalendarURL = url; d.DialogResult = DialogResult.OK; });
            Menu("Subscribe");
            // the login is cancelled, and the program says it could not subscribe
            WhenShown<Renrero.Shared.WebAuthentication>(d => d.DialogResult = DialogResult.Cancel);
            string told = null;
            // This loop uses DoEvents instead of RunUntil, which fails when a message box shows;
            // here the box is the expected result.
            Timer boxes = new Timer { Interval = 100 };
            boxes.Tick += delegate
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    told = box.Text;
                    box.Close();
                }
            };
            boxes.Start();
            for (DateTime end = DateTime.Now.AddSeconds(20); told == null && DateTime.Now < end; )
                Application.DoEvents();
            boxes.Dispose();
            // The box's caption tells that the subscribe failed.
            Assert.Equal("Calendar Subscribe", told);
            // No progress window may still be visible after the cancel.
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is Renrero.Shared.CalendarAgent.Calendars.Wizards.PublishingForm && f.Visible);
        }

        [Fact]
        public void ACalendarTheSubscribeHelperAddsShowsInTheOpenWindowAtOnceBesideItsUnsavedEvents()
        {
            NewEvent("Unsaved", DateTime.Today.AddHours(8), DateTime.Today.AddHours(9), false);
            // Eight hex digits of a GUID make the calendar name unique.
            string name = "Trip" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string file = ICalTests.TempFile("trip.ics", "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nX-WR-CALNAME:" + name + "\r\nBEGIN:VEVENT\r\nUID:" + name
                + "\r\nDTSTART:20261224T100000\r\nDTEND:20261224T110000\r\nSUMMARY:Flight\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n");
            // The subscribe helper is run with the file's address, in quotes, as its argument.
            CalendarDownloadTests.Run("\"" + new Uri(file) + "\"", "Subscribe to Calendar");
            CalendarBar bar = Get<CalendarTool>("calendarTool").Calendars;
            // The calendar bar's private groups list holds the items it shows.
            ArrayList groups = (ArrayList)typeof(CalendarBar).GetField("groups", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bar);
            RunUntil(() => groups.Cast<CalendarGroup>().SelectMany(g => g.Items.Cast<CalendarItem>()).Any(i => i.Calendar.Name == name));
            // The event that was never saved must survive the new calendar's arrival.
            Assert.Contains(form.CalInfo.Appointments.Cast<Appointment>(), a => a.Subject == "Unsaved");
            // After saving and restarting, the helper's calendar is still among the engine's
            // calendars.
            KeptAcrossARestart("Unsaved", kept => Assert.Contains(CalendarEngine.Instance.GetCalendars().Cast<ICCalendar>(), c => c.Name == name));
        }

        [Fact]
        public void ADueEventEditedKeepsOneRowInTheRemindersThroughTheUpdatesReload()
        {
            NewEventWithItsAlarmDue();
            // The reminder balloon is kept in a private field of CalInfo.
            Form balloon = (Form)typeof(Renrero.Shared.CalendarAgent.Calendars.CalendarInfo).GetField("balloon", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form.CalInfo);
            ListView rows = balloon.Controls.OfType<ListView>().Single();
            // The balloon is waited for until it lists the one due alarm.
            RunUntil(() => rows.Items.Count == 1);

            // edited in the pane, then the calendars' update (every 31 minutes) makes the appointments anew
            SynoNor.Properties.AppointmentInfo info = Panel<SynoNor.Properties.AppointmentInfo>("appointmentInfo");
            Child<TextBox>(info, "subject").Text = "Call Ann";
            Edited(info);
            // Calling the finished-subscribing handler starts the reload that makes the
            // appointments anew.
            Call("OnFinishedSubscribing", this, new Renrero.Shared.CalendarAgent.Calendars.Wizards.FinishedSubscribingEventArgs(null, true));
            DateTime wait = DateTime.Now.AddSeconds(2);
            // Two seconds of pumped messages let the reload and the balloon's update run.
            RunUntil(() => DateTime.Now > wait);
            // The only row must refer to the new appointment object of the edited event, not to a
            // stale one or a second row.
            Assert.Same(form.CalInfo.Appointments.Cast<Appointment>().Single(a => a.Subject == "Call Ann"), rows.Items.Cast<ListViewItem>().Single().Tag);
            rows.Items[0].Selected = true;
            balloon.Controls.OfType<Button>().Single(b => b.Text == "Dismiss").PerformClick();
        }

        /// <summary>The properties pane's Invitees tab, chosen.</summary>
        SynoNor.Properties.AppointmentInvitees InviteesTab()
        {
            Panel<TabControl>("tabsControl").SelectedTab = Panel<TabPage>("tabInvitees");
            // DoEvents lets the tab's layout run before button positions are measured.
            Application.DoEvents();
            return Panel<SynoNor.Properties.AppointmentInvitees>("appointmentInvitees");
        }

        [Fact]
        public void TheInviteesTabShowsItsButtonsInThePaneAndSendSendsTheInvitation()
        {
            // The invitation is sent as the logged-in user.
            WebServicesTests.LogIn();
            Appointment app = NewEvent("Barbecue", DateTime.Today.AddDays(2).AddHours(18), DateTime.Today.AddDays(2).AddHours(21), false);
            string guest = "guest" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@mail.example";
            app.Model.AddInvitee(new Invitee(guest));
            // The event is shown again, so the pane reads the invitee just added.
            Pane.View = app;
            SynoNor.Properties.AppointmentInvitees invitees = InviteesTab();

            // each button inside the pane, where a click reaches it (not under the invitee list)
            System.Drawing.Rectangle pane = Pane.RectangleToScreen(Pane.ClientRectangle);
            foreach (string name in new[] { "btnInviteeAdd", "btnInviteeSend" })
            {
                Button button = Child<Button>(invitees, name);
                System.Drawing.Rectangle shown = button.RectangleToScreen(button.ClientRectangle);
                // The control found at the button's centre must contain the button, so nothing,
                // such as the invitee list, covers it there.
                Control clicked = invitees.GetChildAtPoint(invitees.PointToClient(new System.Drawing.Point(shown.X + shown.Width / 2, shown.Y + shown.Height / 2)));
                Assert.True(pane.Contains(shown) && clicked.Contains(button), name);
            }
            // OK on the invitation dialog is followed by a message box, which the inner WhenShown
            // closes.
            WhenShown<SynoNor.Properties.Evite>(d => { WhenShown<Form>(told => told.Close()); d.DialogResult = DialogResult.OK; });
            Child<Button>(invitees, "btnInviteeSend").PerformClick();
            // The homepage is expected to list the sent invitation with sender, guest and subject.
            Assert.Contains("invitation: tester@mail.example -> " + guest + ": Barbecue", new System.Net.WebClient().DownloadString(Renrero.Shared.Utilities.Constants.Homepage));
            // the date it was sent shows just above the buttons
            Label sent = Child<Label>(invitees, "inviteDate");
            Assert.True(sent.Visible && sent.Bottom <= Child<Panel>(invitees, "panel1").Top && sent.Top > Child<ListView>(invitees, "lstInvites").Bottom);
        }

        [Fact]
        public void AddToAttendeesAddsTheChosenContactOrAGroupsToTheEventsInviteesAndTheyAreSaved()
        {
            // The suffix keeps these contacts and the group apart from any left in the shared
            // contacts store.
            string id = Guid.NewGuid().ToString("N").Substring(0, 8);
            Contact ann = new Contact("Ann", "Lee", "ann" + id + "@mail.example"), bob = new Contact("Bob", "Stone", "bob" + id + "@mail.example");
            Group friends = new Group("Friends " + id);
            ContactEngine.Instance.AddContact(ann);
            ContactEngine.Instance.AddContact(bob);
            ContactEngine.Instance.AddGroup(friends);
            ContactEngine.Instance.AddContactToGroup(friends, ann);
            ContactEngine.Instance.AddContactToGroup(friends, bob);
            Appointment app = NewEvent("Picnic", DateTime.Today.AddDays(3).AddHours(12), DateTime.Today.AddDays(3).AddHours(15), false);
            // The contacts window is a singleton. An old one is disposed so that the add button
            // opens a fresh one.
            if (Renrero.Shared.CalendarAgent.Contacts.ContactsApp.Alive)
                Renrero.Shared.CalendarAgent.Contacts.ContactsApp.Instance.Dispose();
            SynoNor.Properties.AppointmentInvitees invitees = InviteesTab();
            Child<Button>(invitees, "btnInviteeAdd").PerformClick();
            Renrero.Shared.CalendarAgent.Contacts.ContactsApp contacts = Renrero.Shared.CalendarAgent.Contacts.ContactsApp.Instance;
            try
            {
                // DoEvents lets the new contacts window finish setting up before its groups bar is
                // searched.
                Application.DoEvents();
                Renrero.Shared.GroupsBar.GroupsBar bar = (Renrero.Shared.GroupsBar.GroupsBar)contacts.Controls.Find("groupsBar1", true).Single();
                MethodInfo add = typeof(Renrero.Shared.CalendarAgent.Contacts.ContactsApp).GetMethod("bmbAttendee_Click", BindingFlags.Instance | BindingFlags.NonPublic);
                Func<string[]> invited = () => app.Model.Invitees.Cast<Invitee>().Select(i => i.Email).ToArray();

                // Ann chosen, then the Friends group (Ann and Bob): Bob joins, Ann stays once
                bar.Groups.OfType<Renrero.Shared.CalendarAgent.Contacts.PermGroup>().Single().Items.Cast<Renrero.Shared.CalendarAgent.Contacts.ContactGroupItem>().Single(i => i.Contact == ann).Selected = true;
                // The add handler is invoked directly, as a click on its button would.
                add.Invoke(contacts, new object[] { contacts, EventArgs.Empty });
                Assert.Equal(new[] { ann.Email }, invited());
                bar.Groups.Cast<Renrero.Shared.GroupsBar.GroupsBarGroup>().Single(g => g.Group == friends).Selected = true;
                // Adding the group adds Bob, while Ann, already invited, is not added again.
                add.Invoke(contacts, new object[] { contacts, EventArgs.Empty });
                Assert.Equal(new[] { ann.Email, bob.Email }, invited());
                Assert.Equal(2, invitees.Controls.Find("lstInvites", true).OfType<ListView>().Single().Items.Count);
            }
            finally
            {
                contacts.Dispose();
                // the contacts of this test leave the contacts kept in memory
                ContactEngine.Instance.Reset();
            }

            // After a restart the saved event still has both invitees, in the order they were
            // added.
            KeptAcrossARestart("Picnic", kept => Assert.Equal(new[] { ann.Email, bob.Email }, kept.Invitees.Cast<Invitee>().Select(i => i.Email)));
        }

        [Fact]
        public void FileExitEndsTheProgramAfterContactsWereSavedTheirSaveDoneFirst()
        {
            // This test's window is closed and the engine disposed, because Program.Main starts
            // the program with a window and engine of its own.
            form.Close();
            CalendarEngine.Instance.Dispose();
            string email = "exit" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@mail.example";
            System.Threading.Thread worker = null;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // The program's window is any visible MainForm other than the one this test made.
                MainForm program = Application.OpenForms.OfType<MainForm>().FirstOrDefault(f => f != form && f.Visible);
                if (program == null)
                    return;
                timer.Stop();
                // a contact kept as the contacts window keeps it when it is closed: on the worker thread
                ContactEngine.Instance.AddContact(new Contact(email));
                // Showing and then closing the contacts window hands the saving of the new contact
                // to the worker thread.
                Renrero.Shared.CalendarAgent.Contacts.ContactsApp.Instance.ShowContactsApp();
                Renrero.Shared.CalendarAgent.Contacts.ContactsApp.Instance.Close();
                Type threads = typeof(Renrero.Shared.Threading.ThreadManager);
                // The worker thread is read from ThreadManager's private static instance, so the
                // test can wait for it after the program ends.
                worker = (System.Threading.Thread)threads.GetField("worker", BindingFlags.Instance | BindingFlags.NonPublic)
                    .GetValue(threads.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
                // File Exit is clicked while the contact's save may still be pending.
                Items(program.MainMenuStrip.Items).First(i => ((ToolBase)i.Tag).Key == "FileExit").PerformClick();
            };
            timer.Start();
            try
            {
                // Main runs on the test thread and returns only when the program ends.
                typeof(Program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            }
            finally
            {
                timer.Dispose();
                Renrero.Shared.CalendarAgent.Contacts.ContactsApp.Instance.Dispose();
                ContactEngine.Instance.Reset();
                // the program closed the database at its end: it is opened again for the tests after this one
                typeof(TurboDBDriver).GetMethod("Connect", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(DBDriver.Instance, new object[] { DBDriver.Database });
            }
            // The worker must end within 5 seconds of the program's end.
            Assert.True(worker.Join(5000), "the worker thread still runs");
            // Exactly one row shows that the contact was saved before the program closed the
            // database, and saved once.
            Assert.Equal(1, DBDriver.Instance.Select("SELECT * FROM Contact WHERE email = \"" + email + "\"").Rows.Count);
        }
    }
}
