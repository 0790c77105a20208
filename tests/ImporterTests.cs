/*
 * Drives the contact importer plug-ins against tab-separated text files named by environment
 * variables. LoadImporters points DBDriver at a new database file, creates every Importer subclass
 * found in the "*Importer.dll" files, attaches each to a group and keys it by ToString(). Import
 * runs BeginImport with a recording Progress; its finish callback moves ContactList into
 * ContactEngine and the importer's group, then signals the waiting test. Environment variables are
 * process-wide, so each test sets its own before importing. Dispose resets ContactEngine so
 * unsaved contacts from one test never reach the next.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Renrero.Shared.CalendarAgent.Contacts;
using Renrero.Shared;
using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Contacts;
using Renrero.Shared.CalendarBeans.DAO;
using Renrero.Shared.DAO;
using Renrero.Shared.Threading;
using Renrero.Shared.Utilities;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The contact importer plug-ins (ImporterMessenger, ImporterOutlookExpress), loaded and driven the way the contacts window (Renrero.Shared.CalendarAgent ContactsApp) does:
    /// every "*Importer.dll" in the program folder, keyed by ToString(), BeginImport with a progress, and on the
    /// finish event the imported contacts go into ContactEngine and the importer's group.
    /// </summary>
    public class ImporterTests : IDisposable
    {
        /// <summary>The next test finds the contacts as they are stored, without this one's unsaved imports.</summary>
        public void Dispose() { ContactEngine.Instance.Reset(); }

        /// <summary>
        /// Stands in for the contacts window: it notes start and finish, answers a credentials
        /// request with fixed values and sets Asked, and keeps the text of the last message.
        /// </summary>
        class Progress : IFetchProgress
        {
            public bool Started, Asked;
            public string Told;
            public bool Finished { get; private set; }
            public void Start() { Started = true; }
            public void Finish() { Finished = true; }
            public AuthorizeInfo Authorize(string message) { Asked = true; return new AuthorizeInfo { Userid = "ann", Password = "secret" }; }
            /// <summary>The window runs the importer's message box on its own thread; here its text is kept.</summary>
            public void InvokeIt(Delegate del, object[] args) { Told = (string)args[0]; }
        }

        /// <summary>
        /// Every call uses a fresh database path and fresh importer instances. Hashtable.Add throws
        /// if two importers share a ToString() key.
        /// </summary>
        static Hashtable LoadImporters()
        {
            DBDriver.Database = Path.Combine(Path.GetTempPath(), "importerTests" + Guid.NewGuid().ToString("N") + ".tdbd");
            Hashtable importers = new Hashtable();
            foreach (string dll in Directory.GetFiles(Constants.ImporterDllLocation, "*Importer.dll"))
                foreach (Type type in Assembly.LoadFrom(dll).GetTypes())
                    if (type.IsSubclassOf(typeof(Importer)))
                    {
                        Importer importer = (Importer)Activator.CreateInstance(type);
                        // Reuses a stored group with the importer's display name, or makes a new
                        // one.
                        importer.Group = ContactEngine.Instance.GetGroup(importer.DisplayName) ?? new Group(importer.DisplayName);
                        importers.Add(importer.ToString(), importer);
                    }
            return importers;
        }

        /// <summary>Runs the named importer as the import menu does; returns it once it reports finishing.</summary>
        static Importer Import(string name)
        {
            // Loads its own instances, so a test that calls LoadImporters first, as the Outlook
            // one does, imports with a second instance.
            Importer importer = (Importer)LoadImporters()[name];
            Progress progress = new Progress();
            ManualResetEvent done = new ManualResetEvent(false);
            // Finish is called before done.Set, so when the test resumes the contacts are stored
            // and Finished is true.
            importer.BeginImport(e =>
            {
                foreach (ImportedContact ic in e.Importer.ContactList)
                {
                    Contact contact = (Contact)ic;
                    ContactEngine.Instance.AddContact(contact);
                    e.Importer.Group.Add(contact);
                }
                e.Importer.ContactList.Clear();
                e.Importer.Progress.Finish();
                done.Set();
            }, progress);
            // WaitOne returns false after 30 seconds, turning a hang into a failure.
            Assert.True(done.WaitOne(30000), name + " never reported finishing");
            Assert.True(progress.Started && progress.Finished);
            return importer;
        }

        /// <summary>
        /// One entry per line; the returned path is also what the variable now names.
        /// </summary>
        static string Book(string variable, params string[] lines)
        {
            string file = Path.Combine(Path.GetTempPath(), "importerTests" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(file, lines);
            Environment.SetEnvironmentVariable(variable, file);
            return file;
        }

        /// <summary>
        /// A unique address keeps lookups clear of contacts stored by earlier runs.
        /// </summary>
        static string Mail(string name) { return name + Guid.NewGuid().ToString("N") + "@mail.example"; }

        [Fact]
        public void MessengerImporterImportsTheContactList()
        {
            string ann = Mail("ann"), bob = Mail("bob");
            // Of these four lines, "No Mail" has no address and one is empty, so only Ann and Bob
            // become contacts, which gives the count of 2 checked below.
            Book("DOTMSN_CONTACTS", "Ann Lee\t" + ann, "No Mail", "", "Bob\t" + bob);
            Importer importer = Import("MessengerImporter");
            Assert.True(((Progress)importer.Progress).Asked);
            Assert.Equal(2, importer.Group.Items.Count);

            Contact contact = ContactEngine.Instance.LookupContact(ann);
            Assert.IsType<ImportedContact>(contact);
            // The whole name goes into FirstName and LastName stays empty.
            Assert.Equal(new[] { "Ann Lee", "", "MessengerImporter" }, new[] { contact.FirstName, contact.LastName, contact.ImportedFrom });
            Assert.NotNull(ContactEngine.Instance.LookupContact(bob));

            // Saving, waiting for ThreadManager's queued work, then resetting makes the lookup
            // read stored data, which shows that ImportedFrom survives storage.
            ContactEngine.Instance.SaveAll();
            ThreadManager.WaitUntilEmpty();
            ContactEngine.Instance.Reset();
            Assert.Equal("MessengerImporter", ContactEngine.Instance.LookupContact(bob).ImportedFrom);
        }

        [Fact]
        public void OutlookExpressImporterImportsTheAddressBook()
        {
            string ann = Mail("ann"), carl = Mail("carl");
            // The header names the fields. "No Mail" has an empty HomeEmail, and Carl has an empty
            // Surname.
            Book("WAB_FILE", "Name\tSurname\tHomeEmail", "Ann Lee\tLee\t" + ann, "No Mail\tMail\t", "Carl\t\t" + carl);
            Importer importer = (Importer)LoadImporters()["OutlookExpressImporter"];
            Assert.True(importer.IsInstalled());
            Import("OutlookExpressImporter");

            Contact contact = ContactEngine.Instance.LookupContact(ann);
            // The Name field "Ann Lee" with Surname "Lee" must produce first name "Ann".
            Assert.Equal(new[] { "Ann", "Lee", "OutlookExpressImporter" }, new[] { contact.FirstName, contact.LastName, contact.ImportedFrom });
            Assert.Equal(new[] { "Carl", "" }, new[] { ContactEngine.Instance.LookupContact(carl).FirstName, ContactEngine.Instance.LookupContact(carl).LastName });
        }

        [Fact]
        public void TheContactsWindowsImportMenuRunsAnImporter()
        {
            // Set here because this test reaches the importers through the window, not through
            // LoadImporters.
            DBDriver.Database = Path.Combine(Path.GetTempPath(), "importerTests" + Guid.NewGuid().ToString("N") + ".tdbd");
            string ann = Mail("ann");
            Book("WAB_FILE", "Name\tSurname\tHomeEmail", "Ann\tLee\t" + ann);
            ContactsApp app = ContactsApp.Instance;
            try
            {
                app.ShowContactsApp();
                Application.DoEvents();
                // the window finds its importers when it loads; another test may have loaded it before the book was there
                typeof(ContactsApp).GetMethod("EnableImporters", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(app, null);
                ToolStripMenuItem menu = app.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Import");
                // Menu items are matched by the Key of their ToolBase tag, which is the importer's
                // key.
                ToolStripMenuItem item = menu.DropDownItems.OfType<ToolStripMenuItem>().Single(i => ((ToolBase)i.Tag).Key == "OutlookExpressImporter");
                Assert.True(item.Enabled);
                item.PerformClick();
                // Pumps messages for up to 20 seconds until the contact appears. If it never does,
                // the lookup on the next line returns null and the test fails there.
                DateTime end = DateTime.Now.AddSeconds(20);
                while (ContactEngine.Instance.LookupContact(ann) == null && DateTime.Now < end)
                    Application.DoEvents();
                Assert.Equal("Lee", ContactEngine.Instance.LookupContact(ann).LastName);
                // Checks the importer instance the window holds, not a fresh one.
                Assert.Contains(ann, ((Importer)app.Importers["OutlookExpressImporter"]).Group.Items.Cast<object>());
            }
            finally
            {
                // In finally, so a failure never leaves the window open for later tests.
                app.Close();
            }
        }

        [Fact]
        public void ImportersFinishWhenTheirSourceCannotBeOpened()
        {
            // This file is never created, so both importers fail to open their source.
            string missing = Path.Combine(Path.GetTempPath(), "importerTests" + Guid.NewGuid().ToString("N") + ".txt");
            Environment.SetEnvironmentVariable("DOTMSN_CONTACTS", missing);
            Environment.SetEnvironmentVariable("WAB_FILE", missing);
            Assert.False(((Importer)LoadImporters()["OutlookExpressImporter"]).IsInstalled());
            // Even on failure the importer must finish, and its message must reach InvokeIt.
            Assert.Contains("failed to open", ((Progress)Import("OutlookExpressImporter").Progress).Told);
            // Import itself asserts that MessengerImporter finishes too.
            Import("MessengerImporter");
        }
    }
}
