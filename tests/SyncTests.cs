/*
 * Drives the calendar sync conduit end to end from xUnit. Most tests begin with Fresh, which
 * resets the shared singletons: the calendar database, the calendar engine, the HotSyncPath
 * registry value and the handheld data file. A test then changes records on the handheld side or
 * appointments on the PC side and runs a sync of a chosen type. HotSync starts the sync in this
 * process by filling PDHotsyncInfo.Current and calling the conduit's BeginProcess. Other tests
 * install the conduit with the installer executable and run the HotSync executable under mono.
 * OnPC reloads the engine from the database, so assertions see what was saved rather than what is
 * held in memory.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using PDDirectLib;
using PDStandardLib;
using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Appointments;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.Recurrence;
using Renrero.Shared.CalendarBeans.Reminders;
using Renrero.Shared.DAO;
using Renrero.Shared.Diagnostics;
using Renrero.Shared.Utilities;
using Renrero.SyncEngine;
using Renrero.Synchronize;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Palm sync (Renrero.SyncEngine's conduit, Renrero.Synchronize's conduit management, SherpaConduitInstaller's installer) on the Palm Desktop stand-in: the tests
    /// are the HotSync host here, giving the conduit a handheld data file and a sync type, as stubs/HotSync does.
    /// </summary>
    public class SyncTests
    {
        /// <summary>
        /// Each call creates a new, uniquely named folder under the system temp folder, so paths
        /// from separate calls or runs never share a folder. The returned path names a file that
        /// does not exist yet.
        /// </summary>
        static string Temp(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "syncTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        /// <summary>An emptied calendar database, Palm Desktop's HotSync installed (HotSyncPath) and an empty handheld.</summary>
        static void Fresh()
        {
            // The driver is pointed at a new database file before the tables are cleared, so the
            // clearing applies to this test's file.
            DBDriver.Database = Temp("calendar.tdbd");
            foreach (string table in new[] { "Calendar", "Event", "EventException", "Attachment", "EventAttendee", "AlarmAttendee", "CalGroup" })
                DBDriver.Instance.ClearTable(table);
            // Disposing and then loading makes the engine re-read the emptied tables; without it,
            // calendars cached by an earlier test would stay in memory.
            CalendarEngine.Instance.Dispose();
            CalendarEngine.Instance.Load();
            string hotSync = Temp("HotSync.exe");
            // An empty file is written only so that the path stored as HotSyncPath exists.
            File.WriteAllText(hotSync, "");
            using (RegistryKey core = Registry.CurrentUser.CreateSubKey(@"Software\U.S. Robotics\Pilot Desktop\Core"))
                core.SetValue("HotSyncPath", hotSync);
            // A new file path for the handheld data, so every test starts with no handheld
            // records.
            Handheld.DataFile = Temp("handheld.xml");
        }

        /// <summary>A HotSync of the calendar conduit ("date") with the given sync type, as HotSync calls it.</summary>
        static void HotSync(ESyncTypes type)
        {
            // A new info object for each sync, so no sync type or creator ID carries over from an
            // earlier call.
            PDHotsyncInfo.Current = new PDHotsyncInfo();
            PDHotsyncInfo.Current.SyncType = type;
            // The calendar conduit is chosen by the creator ID converted from its four-character
            // string.
            PDHotsyncInfo.Current.CreatorID = new PDCondMgrClass().StringToCreatorID("date");
            // The tests expect false whether or not a sync runs, as the contacts test shows, so
            // the effects are checked on the data rather than through this result.
            Assert.False(new CNotify().BeginProcess());
        }

        static PDDateBookDbHHRecordAdapter2 DateBook()
        {
            // Each call opens the date book again in read-write mode, so callers never share an
            // adapter.
            return (PDDateBookDbHHRecordAdapter2)new PDDatabaseQueryClass().OpenRecordDatabase("DatebookDB", "PDStandard.PDDateBookDbHHRecordAdapter2", EAccessModes.acmReadWrite);
        }

        static PDDateBookDbHHRecord2[] HHRecords()
        {
            PDDateBookDbHHRecordAdapter2 adapter = DateBook();
            // Records are read by index from 0 to RecordCount - 1 at call time, so later writes
            // are not seen in the returned array.
            return Enumerable.Range(0, adapter.RecordCount).Select(i => (PDDateBookDbHHRecord2)adapter.ReadByIndex(i)).ToArray();
        }

        static PDDateBookDbHHRecord2 HHRecord(string description)
        {
            // Single throws when no record, or more than one record, has the description, so every
            // lookup also checks that the description is unique.
            return HHRecords().Single(r => r.Description == description);
        }

        /// <summary>A record made or changed on the handheld (modified flag set).</summary>
        static object OnHandheld(PDDateBookDbHHRecord2 record)
        {
            // The modified flag marks the record as a handheld change. The slow-sync test writes
            // one record without this flag to model a change the flags do not show. Write's result
            // is kept by that test to remove the record later.
            record.IsDirty = true;
            return DateBook().Write(record);
        }

        static PDDateBookDbHHRecord2 NewRecord(string description, DateTime start)
        {
            PDDateBookDbHHRecord2 record = new PDDateBookDbHHRecord2Class();
            record.Description = description;
            record.StartTime = start;
            // Handheld records last one hour, so a 9:30 start ends at 10:30.
            record.EndTime = start.AddHours(1);
            return record;
        }

        /// <summary>The Palm calendar's appointments as the program loads them.</summary>
        static ICAppointment[] OnPC()
        {
            // Reloading from the database means a test checks what the conduit or SaveAll stored,
            // not the engine's in-memory copy.
            CalendarEngine.Instance.Dispose();
            CalendarEngine.Instance.Load();
            ICCalendar palm = CalendarEngine.Instance.Palm;
            // Before the Palm calendar exists, the PC side is reported as an empty array.
            return palm == null ? new ICAppointment[0] : palm.Appointments.Cast<ICAppointment>().ToArray();
        }

        static ICAppointment PC(string subject)
        {
            return OnPC().Single(a => a.Subject == subject);
        }

        /// <summary>An appointment the user makes in the Palm calendar, saved as the program saves.</summary>
        static ICAppointment AddOnPC(string subject, DateTime start)
        {
            // Called only for its reload, so Palm refers to the freshly loaded calendar before the
            // appointment is added to it.
            OnPC();
            ICCalendar palm = CalendarEngine.Instance.Palm;
            ICAppointment a = new ICAppointment(palm);
            a.AllDayEvent = false;
            a.Subject = subject;
            a.StartDateTime = start;
            // PC appointments last two hours, so a noon lunch ends at 14:00, which the fast-sync
            // test checks on the handheld record.
            a.EndDateTime = start.AddHours(2);
            palm.Add(a);
            // Saving is needed because the next OnPC reloads from the database and would drop an
            // unsaved appointment.
            CalendarEngine.Instance.SaveAll();
            return a;
        }

        [Fact]
        public void FastSyncMovesNewChangedAndDeletedAppointmentsBothWays()
        {
            // The first sync has no Palm calendar yet and builds it from the two handheld records.
            Fresh();
            PDDateBookDbHHRecord2 dentist = NewRecord("Dentist", new DateTime(2026, 12, 15, 9, 30, 0));
            dentist.IsAlarmSet = true;
            dentist.AlarmAdvanceTime = 15;
            dentist.AlarmAdvanceUnits = EPDAlarmAdvTimeUnits.epdMinutes;
            // A 15-minute alarm on the handheld is expected to become a reminder DisplayInterval
            // of 15 on the PC.
            OnHandheld(dentist);
            PDDateBookDbHHRecord2 meeting = NewRecord("Team meeting", new DateTime(2026, 12, 14, 14, 0, 0));
            meeting.IsEventRepeatable = true;
            meeting.RepeatType = EPDRepeatType.epdRepeatWeekly;
            meeting.RepeatFrequency = 1;
            meeting.DaysMaskForWeeklyRepeat = 2;
            OnHandheld(meeting);
            // Both records were flagged as modified, so the fast sync carries both to the PC.
            HotSync(ESyncTypes.eSyncFast);

            // The subjects are sorted so the check does not depend on load order.
            Assert.Equal(new[] { "Dentist", "Team meeting" }, OnPC().Select(a => a.Subject).OrderBy(s => s));
            Assert.Equal(15, PC("Dentist").Reminder.DisplayInterval);
            Assert.Equal(ICRecurrence.Freq.Weekly, PC("Team meeting").RecurrenceRule.Frequency);
            // After the sync, no handheld record remains flagged as modified.
            Assert.All(HHRecords(), r => Assert.False(r.IsDirty));

            // The user adds one on the PC and deletes another; the handheld changes the third.
            AddOnPC("Lunch", new DateTime(2026, 12, 16, 12, 0, 0));
            // The deletion goes through the engine and is saved, so the second sync sees it as a
            // PC-side delete.
            CalendarEngine.Instance.DeleteAppointment(CalendarEngine.Instance.Palm.Appointments.Cast<ICAppointment>().Single(a => a.Subject == "Team meeting"));
            CalendarEngine.Instance.SaveAll();
            // The record is read again because the sync rewrote it; the note is then a
            // handheld-side change.
            dentist = HHRecord("Dentist");
            dentist.Notes = "Bring the forms";
            OnHandheld(dentist);
            HotSync(ESyncTypes.eSyncFast);

            // Team meeting, deleted on the PC, is removed from the handheld, and Lunch, added on
            // the PC, is written to it.
            Assert.Equal(new[] { "Dentist", "Lunch" }, HHRecords().Select(r => r.Description).OrderBy(s => s));
            // Lunch starts at 12:00 and AddOnPC gives two hours, so the handheld end time is
            // 14:00.
            Assert.Equal(new DateTime(2026, 12, 16, 14, 0, 0), HHRecord("Lunch").EndTime);
            // The handheld Notes field arrives on the PC as the appointment's Description.
            Assert.Equal("Bring the forms", PC("Dentist").Description);
            // The PC appointment keeps the handheld record's UniqueId as text in PalmID, which
            // links the two in later syncs.
            Assert.Equal(HHRecord("Lunch").UniqueId.ToString(), PC("Lunch").SyncInfo.PalmID);
        }

        /// <summary>The Palm calendar as the first sync makes it (CreateList), loaded as the program loads it.</summary>
        static ICCalendar PalmCalendar()
        {
            // The Palm calendar is created before any sync, so AddOnPC has a calendar to add to in
            // tests that start on the PC side.
            CalendarEngine.Instance.CreateList();
            OnPC();
            return CalendarEngine.Instance.Palm;
        }

        [Fact]
        public void SlowSyncComparesEveryRecordWhenTheFlagsCannotBeTrusted()
        {
            Fresh();
            OnHandheld(NewRecord("Kept", new DateTime(2026, 12, 1, 8, 0, 0)));
            // The returned object is kept so the record can be removed later without a lookup.
            object gone = OnHandheld(NewRecord("Gone", new DateTime(2026, 12, 2, 8, 0, 0)));
            HotSync(ESyncTypes.eSyncFast);

            // The handheld was synced elsewhere: one record purged, one added with no modified flag.
            DateBook().Remove(gone);
            DateBook().Write(NewRecord("Elsewhere", new DateTime(2026, 12, 3, 8, 0, 0)));
            AddOnPC("Desktop", new DateTime(2026, 12, 4, 8, 0, 0));
            // The slow sync has to drop Gone, bring over Elsewhere and send Desktop to the
            // handheld.
            HotSync(ESyncTypes.eSyncSlow);

            Assert.Equal(new[] { "Desktop", "Elsewhere", "Kept" }, OnPC().Select(a => a.Subject).OrderBy(s => s));
            Assert.Equal(new[] { "Desktop", "Elsewhere", "Kept" }, HHRecords().Select(r => r.Description).OrderBy(s => s));
            // The unflagged handheld record is still linked by its UniqueId once the slow sync
            // copies it.
            Assert.Equal(HHRecord("Elsewhere").UniqueId.ToString(), PC("Elsewhere").SyncInfo.PalmID);
        }

        [Fact]
        public void ASlowSyncKeepsAllDayMonthlyAndNewlyDescribedAppointmentsOnce()
        {
            Fresh();
            PalmCalendar();
            ICAppointment holiday = AddOnPC("Holiday", new DateTime(2026, 12, 24));
            holiday.AllDayEvent = true;
            // Setting the apparent end to the start day makes the holiday a single all-day
            // appointment; it is saved again after these changes.
            holiday.ApparentEndDateTime = new DateTime(2026, 12, 24);
            CalendarEngine.Instance.SaveAll();
            AddOnPC("Rent", new DateTime(2026, 12, 1, 9, 0, 0)).RecurrenceRule = new ICRecurrence(ICRecurrence.Freq.Monthly, 1);
            CalendarEngine.Instance.SaveAll();
            // The fast sync links Call, Holiday and Rent across both sides before the slow sync
            // compares them.
            OnHandheld(NewRecord("Call", new DateTime(2026, 12, 2, 9, 0, 0)));
            HotSync(ESyncTypes.eSyncFast);

            // the user describes on the PC the call made on the handheld, whose record has no notes
            PC("Call").Description = "Ask about the forms";
            CalendarEngine.Instance.SaveAll();
            // The slow sync sees the description that exists only on the PC against a handheld
            // record that has no notes.
            HotSync(ESyncTypes.eSyncSlow);

            // Each subject appears exactly once on both sides, so the comparison matched the
            // records rather than copying them again.
            Assert.Equal(new[] { "Call", "Holiday", "Rent" }, OnPC().Select(a => a.Subject).OrderBy(s => s));
            Assert.Equal(new[] { "Call", "Holiday", "Rent" }, HHRecords().Select(r => r.Description).OrderBy(s => s));
        }

        [Fact]
        public void HandheldToPCReplacesThePalmCalendarWithTheHandheldsRecords()
        {
            Fresh();
            PalmCalendar();
            // This appointment exists only on the PC and is expected to be gone after a
            // handheld-to-PC sync.
            AddOnPC("Only on the PC", new DateTime(2026, 11, 30, 9, 0, 0));
            PDDateBookDbHHRecord2 yoga = NewRecord("Yoga", new DateTime(2026, 12, 7, 18, 0, 0));
            yoga.IsEventRepeatable = true;
            yoga.RepeatType = EPDRepeatType.epdRepeatDaily;
            yoga.RepeatFrequency = 2;
            object skipped = new DateTime(2026, 12, 9);
            object dates = new[] { (DateTime)skipped };
            // SetExceptionDates takes the dates as a boxed array passed by reference.
            yoga.SetExceptionDates(ref dates);
            yoga.IsAlarmSet = true;
            yoga.AlarmAdvanceTime = 1;
            // A one-hour alarm is expected to become a DisplayInterval of 1 on the PC.
            yoga.AlarmAdvanceUnits = EPDAlarmAdvTimeUnits.epdHours;
            OnHandheld(yoga);
            PDDateBookDbHHRecord2 deleted = NewRecord("Deleted", new DateTime(2026, 12, 8, 8, 0, 0));
            // A record flagged as deleted is expected neither to reach the PC nor to stay on the
            // handheld.
            deleted.IsDeleted = true;
            OnHandheld(deleted);
            HotSync(ESyncTypes.eHandheldToPC);

            // Single also shows that the PC-only appointment and the deleted record were dropped.
            ICAppointment onPC = OnPC().Single();
            Assert.Equal("Yoga", onPC.Subject);
            Assert.Equal(ICRecurrence.Freq.Daily, onPC.RecurrenceRule.Frequency);
            Assert.Equal(2, onPC.RecurrenceRule.Interval);
            Assert.True(onPC.RecurrenceRule.IsInExemptionList((DateTime)skipped));
            Assert.Equal(1, onPC.Reminder.DisplayInterval);
            Assert.Equal(new[] { "Yoga" }, HHRecords().Select(r => r.Description));
        }

        [Fact]
        public void PCToHandheldReplacesTheHandheldsRecordsWithThePalmCalendar()
        {
            Fresh();
            // This handheld-only record is expected to be replaced by the PC calendar's contents.
            OnHandheld(NewRecord("Only on the handheld", new DateTime(2026, 12, 1, 8, 0, 0)));
            PalmCalendar();
            ICAppointment review = AddOnPC("Review", new DateTime(2026, 12, 10, 10, 0, 0));
            review.Reminder.DisplayInterval = 30;
            review.Reminder.DisplayIntervalUnits = ICDisplayIntervalUnits.Minutes;
            // A 30-minute reminder is expected to appear as a 30 advance time on the handheld
            // alarm.
            review.Reminder.Enabled = true;
            review.RecurrenceRule = new ICRecurrence(ICRecurrence.Freq.Weekly, 1);
            CalendarEngine.Instance.SaveAll();
            HotSync(ESyncTypes.eChooseCopyPCtoHandheld);

            PDDateBookDbHHRecord2 onHandheld = HHRecords().Single();
            Assert.Equal("Review", onHandheld.Description);
            // Review starts at 10:00 and lasts two hours, so the handheld end time is 12:00.
            Assert.Equal(new DateTime(2026, 12, 10, 12, 0, 0), onHandheld.EndTime);
            Assert.True(onHandheld.IsAlarmSet);
            Assert.Equal(30, onHandheld.AlarmAdvanceTime);
            Assert.True(onHandheld.IsEventRepeatable);
            // Records copied from the PC are not flagged as handheld changes.
            Assert.False(onHandheld.IsDirty);
            Assert.Equal(onHandheld.UniqueId.ToString(), PC("Review").SyncInfo.PalmID);
        }

        /// <summary>
        /// Runs an executable from the folder of the test assembly under mono, waits for it to exit
        /// and returns its standard output.
        /// </summary>
        static string Run(string program, string arguments)
        {
            string bin = Path.GetDirectoryName(typeof(SyncTests).Assembly.Location);
            // Only the program path is quoted, so it may contain spaces; the arguments are passed
            // on as given.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(bin, program) + "\" " + arguments);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process process = Process.Start(start))
            {
                // The output is read to the end before WaitForExit, so a child that fills the
                // output pipe cannot block while the test waits.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void TheInstalledConduitIsRegisteredAndRunByHotSyncThenUninstalled()
        {
            Fresh();
            // The conduit folder is the folder of the HotSync executable, which Fresh put in its
            // own temp folder.
            string folder = Path.GetDirectoryName(InstallConduit.CheckForHotSync());
            Run("SherpaConduitInstaller.exe", "-s");
            Assert.True(new[] { "SyncEngine.dll", "CalendarBeans.dll", "Interop.PDDirectLib.dll", "ComStandard.dll", "ComDirect.dll" }.All(f => File.Exists(Path.Combine(folder, f))));
            // The conduit's COM registration must point its CodeBase at the copied SyncEngine.dll.
            Assert.Equal(Path.Combine(folder, "SyncEngine.dll"), Registry.ClassesRoot.OpenSubKey(ConduitMgr.RenreroSyncID).GetValue("CodeBase"));
            Assert.NotNull(Registry.ClassesRoot.OpenSubKey("PDDirect.PDUtility"));

            // Palm's own Date Book conduit gives way to the calendar's, and comes back from its backup.
            PDCondMgr manager = new PDCondMgrClass();
            PDConduitInfo palms = new PDConduitInfoClass();
            palms.CreatorID = manager.StringToCreatorID(ConduitMgr.CalendarID);
            palms.DisplayName = "Date Book";
            palms.COMClassID = "PalmDateBook.Conduit";
            // A conduit registered under the calendar creator ID models the handheld's own Date
            // Book conduit, which the calendar conduit has to displace.
            manager.RegisterConduit(palms);
            InitSync sync = new InitSync();
            Assert.False(sync.IsCalendarConduitRegistered());
            Assert.True(sync.RegisterCalendarConduit());
            Assert.True(sync.IsCalendarConduitRegistered());
            // Registering the calendar conduit leaves a backup of the conduit it replaced.
            Assert.True(sync.DoesBackupConduitExist());

            OnHandheld(NewRecord("Dentist", new DateTime(2026, 12, 15, 9, 30, 0)));
            // The HotSync executable reports each conduit it ran; this line shows that the
            // calendar conduit ran a fast sync.
            Assert.Contains("date: eSyncFast done", Run("HotSync.exe", "-handheld \"" + Handheld.DataFile + "\" -type eSyncFast"));
            Assert.False(HHRecord("Dentist").IsDirty);

            Assert.True(sync.RestoreBackUpConduit(false));
            // Restoring puts the Date Book conduit back under the same creator ID and removes the
            // backup.
            Assert.Equal("Date Book", ((PDConduitInfo)manager.GetConduitInfo(palms.CreatorID)).DisplayName);
            Assert.False(sync.DoesBackupConduitExist());

            // Uninstalling with -u is expected to remove the copied conduit library.
            Run("SherpaConduitInstaller.exe", "-s -u");
            Assert.False(File.Exists(Path.Combine(folder, "SyncEngine.dll")));
        }

        [Fact]
        public void TheConduitsSettingsDialogChoosesTheSyncTypeAndKeepsItOnlyAsDefault()
        {
            Fresh();
            CNotify conduit = new CNotify();
            // The three sync-type values start as a fast sync and pref starts at 0.
            int perm = (int)ESyncTypes.eSyncFast, temp = perm, now = perm, pref = 0;
            // The dialog is modal, so the answer is scheduled before CfgConduit opens it; the
            // timer then fires inside the dialog's message loop.
            Choose(ESyncTypes.eSyncSlow, false);
            conduit.CfgConduit(0, 0, "user", "", ref perm, ref temp, ref now, ref pref);
            // Without the default box checked, only the value for this sync changes to slow; perm
            // stays fast and pref stays 0.
            Assert.Equal(new[] { (int)ESyncTypes.eSyncFast, (int)ESyncTypes.eSyncSlow, 0 }, new[] { perm, now, pref });
            Choose(ESyncTypes.eHandheldToPC, true);
            conduit.CfgConduit(0, 0, "user", "", ref perm, ref temp, ref now, ref pref);
            // With the default box checked, perm and now both become handheld-to-PC and pref
            // becomes 1.
            Assert.Equal(new[] { (int)ESyncTypes.eHandheldToPC, (int)ESyncTypes.eHandheldToPC, 1 }, new[] { perm, now, pref });
        }

        /// <summary>Answers the settings dialog once it is open: the sync type, the default box, OK.</summary>
        static void Choose(ESyncTypes type, bool asDefault)
        {
            // A Windows Forms timer ticks on the UI thread, so it runs while the modal dialog
            // pumps messages.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                SyncForm form = System.Windows.Forms.Application.OpenForms.OfType<SyncForm>().FirstOrDefault();
                // Ticks that come before the dialog is visible return early, so the answer is
                // retried every 50 ms.
                if (form == null || !form.Visible)
                    return;
                // The timer is disposed first so it cannot fire again while the click closes the
                // dialog.
                timer.Dispose();
                form.SyncType = type;
                form.ChkDefault.Checked = asDefault;
                ((System.Windows.Forms.Button)form.AcceptButton).PerformClick();
            };
            timer.Start();
        }

        [Fact]
        public void TheContactsConduitHasNoFactoryAndLeavesTheHandheldAsItIs()
        {
            Fresh();
            OnHandheld(NewRecord("Dentist", new DateTime(2026, 12, 15, 9, 30, 0)));
            PDHotsyncInfo.Current = new PDHotsyncInfo();
            PDHotsyncInfo.Current.SyncType = ESyncTypes.eSyncFast;
            // The contacts creator ID starts a sync that no calendar factory handles.
            PDHotsyncInfo.Current.CreatorID = new PDCondMgrClass().StringToCreatorID(ConduitMgr.ContactID);
            Assert.False(new CNotify().BeginProcess());
            // The handheld record stays flagged and the PC side stays empty, so nothing was
            // synced.
            Assert.True(HHRecord("Dentist").IsDirty);
            Assert.Empty(OnPC());
        }

        [Fact]
        public void TheConduitLogsAtTheLevelTheLogLevelToolSets()
        {
            // The current level is saved so it can be restored afterwards for the other tests.
            Renrero.Shared.Diagnostics.LogLevel before = Log.LogLevel;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Constants.PalmSyncRegistry))
                key.SetValue("LogLevel", "ERROR");
            try
            {
                // Disposing and asking for the instance again creates a new Control, which is
                // expected to read the level from the registry.
                Control.Instance().Dispose();
                Control.Instance();
                Assert.Equal(Renrero.Shared.Diagnostics.LogLevel.ERROR, Log.LogLevel);
            }
            finally
            {
                // The finally block restores the level and deletes the registry value even if the
                // assertion fails.
                Control.Instance().Dispose();
                Log.LogLevel = before;
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Constants.PalmSyncRegistry))
                    key.DeleteValue("LogLevel");
            }
        }

        [Fact]
        public void TheMainWindowsPalmMenuRegistersTheCalendarConduitAndStartsHotSync()
        {
            Fresh();
            Run("SherpaConduitInstaller.exe", "-s");
            SynoNor.MainForm form = new SynoNor.MainForm();
            form.Show();
            string shown = null;
            // This timer closes the message box the menu click shows and records its caption.
            System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 100 };
            answer.Tick += delegate
            {
                System.Windows.Forms.Form box = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
                if (box == null)
                    return;
                shown = box.Text;
                box.Close();
            };
            try
            {
                // Reads private fields of the main window by reflection.
                Func<string, object> field = name => typeof(SynoNor.MainForm).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);
                Assert.True(((Infragistics.Win.UltraWinToolbars.UltraToolbarsManager)field("toolbarManager")).Tools["ToolsSync"].SharedProps.Enabled);
                Assert.True(((SynoNor.CalendarTool)field("calendarTool")).CalendarBarSyncMenuItemSharedProps.Enabled);
                System.Windows.Forms.ToolStripMenuItem withPalm = null;
                // The delegate is declared first so the lambda can call itself on every submenu.
                Action<System.Windows.Forms.ToolStripItemCollection> find = null;
                find = items =>
                {
                    foreach (System.Windows.Forms.ToolStripMenuItem item in items.OfType<System.Windows.Forms.ToolStripMenuItem>())
                    {
                        // The menu item is found through the toolbar tool stored in its Tag, keyed
                        // ToolsSyncPalm.
                        if (item.Tag is Infragistics.Win.UltraWinToolbars.ToolBase && ((Infragistics.Win.UltraWinToolbars.ToolBase)item.Tag).Key == "ToolsSyncPalm")
                            withPalm = item;
                        find(item.DropDownItems);
                    }
                };
                find(form.MainMenuStrip.Items);
                Assert.True(withPalm.Enabled);
                // The timer starts before the click because the click blocks on a modal message
                // box.
                answer.Start();
                withPalm.PerformClick();
                Assert.Equal("Palm HotSync", shown);
                // The click is expected to start HotSync, recorded as Running set to "True" under
                // the state key.
                Assert.Equal("True", Registry.CurrentUser.OpenSubKey(PDHotSyncUtility.State).GetValue("Running"));
                Assert.True(new InitSync().IsCalendarConduitRegistered());
                // A handheld change is synced by the HotSync executable to confirm that the click
                // left the calendar conduit registered.
                OnHandheld(NewRecord("Dentist", new DateTime(2026, 12, 15, 9, 30, 0)));
                Assert.Contains("date: eSyncFast done", Run("HotSync.exe", "-handheld \"" + Handheld.DataFile + "\" -type eSyncFast"));
                Assert.False(HHRecord("Dentist").IsDirty);
            }
            finally
            {
                answer.Dispose();
                form.Close();
                form.Dispose();
                // Cleanup closes the window and uninstalls even when an assertion fails.
                Run("SherpaConduitInstaller.exe", "-s -u");
            }
            // After the window is closed and the conduit is uninstalled, Running reads "False".
            Assert.Equal("False", Registry.CurrentUser.OpenSubKey(PDHotSyncUtility.State).GetValue("Running"));
        }

        /// <summary>A HotSync in a process of its own (stubs/HotSync on this process's database) while the program's
        /// window is open here: the window takes the conduit's messages meanwhile, until done holds.</summary>
        static void HotSyncBeside(Func<bool> done)
        {
            // The HotSync executable runs against this process's database while RunUntil keeps the
            // window's messages flowing until the process has exited and done holds.
            using (Process hotSync = Process.Start(CalendarDownloadTests.OnThisDatabase("HotSync.exe", "-handheld \"" + Handheld.DataFile + "\" -type eSyncFast")))
                MainFormTests.RunUntil(() => hotSync.HasExited && done());
        }

        [Fact]
        public void AHotSyncWhileTheProgramRunsGetsItsUnsavedChangeAndShowsTheHandheldsInItsWindow()
        {
            Fresh();
            Run("SherpaConduitInstaller.exe", "-s");
            OnHandheld(NewRecord("Dentist", new DateTime(2026, 12, 15, 9, 30, 0)));
            // the program holds its one-copy guard while its window is open, as Program does
            using (ProgramSingleton program = new ProgramSingleton("sherpacalendarappmutex"))
            using (SynoNor.MainForm form = new SynoNor.MainForm())
                try
                {
                    form.Show();
                    // With Palm registers the calendar conduit once the program runs (its start restores the one it replaced)
                    Assert.True(new InitSync().RegisterCalendarConduit());
                    // The private timer the window uses for Palm messages; its Enabled state shows
                    // that a sync message is waiting.
                    System.Windows.Forms.Timer palmMessage = (System.Windows.Forms.Timer)typeof(SynoNor.MainForm).GetField("timerPalmMsg", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);
                    Func<string, bool> shown = subject => CalendarEngine.Instance.Palm != null && CalendarEngine.Instance.Palm.Appointments.Cast<ICAppointment>().Any(a => a.Subject == subject);
                    // The wait lasts until the synced appointment appears in the loaded Palm
                    // calendar and the message timer has been enabled.
                    HotSyncBeside(() => shown("Dentist") && palmMessage.Enabled);
                    string told = null;
                    // The dialog handler is registered before the tick handler runs, because the
                    // tick shows the dialog.
                    MainFormTests.WhenShown<System.Windows.Forms.Form>(d => { told = d.Text; d.Close(); });
                    // The tick handler is invoked directly instead of waiting for the timer.
                    typeof(SynoNor.MainForm).GetMethod("timerPalmMsg_Tick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty });
                    Assert.Equal("Palm Calendar", told);

                    ICAppointment lunch = new ICAppointment(CalendarEngine.Instance.Palm);
                    lunch.AllDayEvent = false;
                    lunch.Subject = "Lunch";
                    lunch.StartDateTime = new DateTime(2026, 12, 17, 12, 0, 0);
                    lunch.EndDateTime = lunch.StartDateTime.AddHours(1);
                    // Lunch is added to the Palm calendar without SaveAll, so it exists only in
                    // the running program.
                    CalendarEngine.Instance.Palm.Add(lunch);
                    PDDateBookDbHHRecord2 dentist = HHRecord("Dentist");
                    dentist.Description = "Dentist at 11";
                    OnHandheld(dentist);
                    // This second sync has to carry the unsaved Lunch to the handheld and show the
                    // handheld's new description in the window.
                    HotSyncBeside(() => shown("Dentist at 11"));
                    // Lunch is found on the handheld, and its record is not flagged as modified.
                    Assert.False(HHRecord("Lunch").IsDirty);
                }
                finally
                {
                    form.Close();
                    Run("SherpaConduitInstaller.exe", "-s -u");
                }
        }
    }
}
