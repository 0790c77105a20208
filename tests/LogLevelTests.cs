/*
 * Tests the log-level setting end to end. A level name stored as a string under a per-user
 * registry key is shown by the level form and replaced when OK is pressed. The logger reads the
 * same value to decide which entries reach today's log file. Store and Stored write and read that
 * value directly, so each test fixes its own starting state. The logger's level is static and
 * shared by all tests, so the test that changes it on purpose sets it back at the end.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Renrero.Shared.Diagnostics;
using Level = Renrero.Shared.Diagnostics.LogLevel;
using Xunit;

namespace Tests
{
    public class LogLevelTests
    {
        const string Key = "Software\\Renrero\\synoNor\\palmCalendar";

        static void Store(string level)
        {
            // CreateSubKey opens the key or creates it, so Store works on a profile that has never
            // held the key; the value is always written as a string.
            using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(Key)) rk.SetValue("LogLevel", level);
        }

        static string Stored()
        {
            // The cast assumes the value is a string, which holds for anything written by Store or
            // by the form.
            using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(Key)) return (string)rk.GetValue("LogLevel");
        }

        static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        [Fact]
        public void FormShowsStoredLevelAndOkStoresTheChosenOne()
        {
            // Stored in lower case; the form is still expected to check the WARN button, so its
            // matching of the stored name ignores case.
            Store("warn");
            using (Form form = new LogLevel.LogLevelForm())
            {
                form.Show();
                Assert.True(Find<RadioButton>(form, "llWARN").Checked);
                Find<RadioButton>(form, "llNONE").Checked = true;
                Find<Button>(form, "okay").PerformClick();
            }
            // The form writes the upper-case name of the chosen button, not the casing it read.
            Assert.Equal("NONE", Stored());
        }

        [Fact]
        public void CancelLeavesTheStoredLevel()
        {
            Store("ERROR");
            using (Form form = new LogLevel.LogLevelForm())
            {
                form.Show();
                Find<RadioButton>(form, "llDEBUG").Checked = true;
                Find<Button>(form, "cancel").PerformClick();
            }
            // Cancel must leave the stored value exactly as it was written, casing included.
            Assert.Equal("ERROR", Stored());
        }

        [Fact]
        public void LogWritesAtAndAboveTheLevelReadFromTheRegistry()
        {
            Store("Warn");
            // A mixed-case name is expected to map to the same WARN level as the form's upper-case
            // one.
            Log.SetLogLevel(Registry.CurrentUser, Key);
            Assert.Equal(Level.WARN, Log.LogLevel);
            string marker = Guid.NewGuid().ToString();
            Log.WriteLine(Level.Debug, "debug " + marker);
            Log.WriteLine(Level.INFO, "info " + marker);
            Log.WriteLine(Level.WARNING, "warning " + marker);
            Log.WriteLine(Level.Error, "error " + marker);
            Log.Close();

            // FriendlyName is cut at its first colon, so a name like "Tests: extra" gives "Tests";
            // the log file lives in a folder of that name and is named after today's date in
            // yyyyMMdd form.
            string domain = AppDomain.CurrentDomain.FriendlyName.Split(':')[0];
            string file = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                + @"\Renrero\Logs\" + domain + @"\" + DateTime.Now.ToString("yyyyMMdd") + ".log";
            // Other threads' entries may have reopened the log for writing already.
            string text;
            using (StreamReader reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                text = reader.ReadToEnd();
            // The marker is a fresh GUID, so only this run's lines are counted even if the day's
            // file holds earlier runs; the test expects debug and info to be dropped and the two
            // kept lines to stay in write order.
            string[] lines = text.Split('\n').Where(l => l.Contains(marker)).ToArray();
            Assert.Equal(2, lines.Length);
            Assert.Contains("warning " + marker, lines[0]);
            Assert.Contains("error " + marker, lines[1]);
        }

        [Fact]
        public void StoredNoneTurnsLoggingOffAndUnknownNamesKeepTheLevel()
        {
            // Starts from a known level, because earlier tests may have left the static level
            // changed.
            Log.LogLevel = Level.INFO;
            Store("nonsense");
            Log.SetLogLevel(Registry.CurrentUser, Key);
            // An unrecognised name leaves the current level untouched instead of resetting it.
            Assert.Equal(Level.INFO, Log.LogLevel);
            Store("NONE");
            Log.SetLogLevel(Registry.CurrentUser, Key);
            // The stored name NONE maps to the OFF level.
            Assert.Equal(Level.OFF, Log.LogLevel);
            Log.LogLevel = Level.INFO;
        }

        [Fact]
        public void BroadcastGoesOutUnderARegisteredMessageId()
        {
            int id = Renrero.Shared.Messages.Messages.MSG_SUBSCRIBED;
            // 0xC000 to 0xFFFF is the range Windows hands out for messages registered by name, so
            // the id is expected to be registered rather than fixed; the broadcast itself is only
            // checked not to throw.
            Assert.InRange(id, 0xC000, 0xFFFF);
            Assert.NotEqual(id, Renrero.Shared.Messages.Messages.MSG_SYNCING);
            Renrero.Shared.Messages.Messenger.BroadcastMessage(id, 0, 0);
        }
    }
}
