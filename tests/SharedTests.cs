/*
 * Tests the shared controls by calling their protected handlers with the event arguments a user's
 * press, click or drop would produce. The shared utilities are tested through their public entry
 * points. Raise finds a handler by name and argument type through reflection, and Child picks a
 * control's first child of a given type. Group and Mark are minimal implementations of the
 * interfaces that the groups bar and the check box take. Some tests depend on state outside
 * themselves: the User singleton's stored login, a network login page, and launching the
 * application twice.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Renrero.Shared;
using Renrero.Shared.BaseLayer;
using Renrero.Shared.BaseLayer.Utilities;
using Renrero.Shared.Controls;
using Renrero.Shared.GroupsBar;
using Renrero.Shared.TimePicker;
using Renrero.Shared.Utilities;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Renrero.Shared (Shared): its controls driven as a user drives them (a press, a click or a drop reaches
    /// the control's own handler), and its utilities as their callers use them.
    /// </summary>
    public class SharedTests
    {
        // Delivers a user's press, click or drop to a control's protected On... handler.
        static void Raise(Control control, string handler, EventArgs e)
        {
            // Looks up a non-public instance method whose single parameter is exactly the runtime
            // type of e. A MouseEventArgs reaches OnMouseDown(MouseEventArgs) and a DragEventArgs
            // reaches OnDragDrop; protected handlers inherited from Control are found as well.
            control.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null)
                .Invoke(control, new object[] { e });
        }

        static T Child<T>(Control parent) where T : Control
        {
            // Searches direct children only, and First throws when there is none.
            return parent.Controls.OfType<T>().First();
        }

        class Group : IGroup
        {
            /// <summary>
            /// Items returns this list itself, so the tests see every Add and Remove made through
            /// the groups bar.
            /// </summary>
            ArrayList items = new ArrayList();
            public Guid ID { get; set; }
            public bool Expanded { get; set; }
            public ICollection Items { get { return items; } }
            public string Title { get { return "group"; } }
            public void Add(object item) { items.Add(item); }
            /// <summary>
            /// ArrayList.Remove does nothing when the item is absent.
            /// </summary>
            public void Remove(object item) { items.Remove(item); }
        }

        class Mark : IMarkable
        {
            public bool Marked { get; set; }
        }

        [Fact]
        public void SmartSplitterClosesAndReopensItsPaneAndKeepsItsThickness()
        {
            using (Form form = new Form())
            {
                form.ClientSize = new Size(800, 600);
                Panel properties = new Panel();
                properties.Dock = DockStyle.Fill;
                SmartSplitter splitter = new SmartSplitter();
                splitter.MinExtra = 180;
                Panel calendar = new Panel();
                calendar.Dock = DockStyle.Left;
                calendar.Width = 600;
                form.Controls.Add(properties);
                form.Controls.Add(splitter);
                form.Controls.Add(calendar);
                // Docking follows reverse order of adding, so the calendar takes the left edge,
                // the splitter sits beside it and the properties panel fills the rest;
                // DockedControl names the pane the splitter hides.
                splitter.DockedControl = calendar;
                int closed = 0, opened = 0;
                splitter.AfterClose += delegate { closed++; };
                splitter.AfterOpen += delegate { opened++; };
                form.Show();

                // Closing makes the calendar fill the form, moves the splitter to the right edge
                // and sets ExtraPosition to 0.
                splitter.Open = false;
                Assert.Equal(DockStyle.Fill, calendar.Dock);
                Assert.Equal(DockStyle.Right, splitter.Dock);
                Assert.Equal(0, splitter.ExtraPosition);

                splitter.Open = true;
                Assert.Equal(DockStyle.Left, calendar.Dock);
                Assert.Equal(DockStyle.Left, splitter.Dock);
                // Reopening restores both docks and leaves at least MinExtra (180) for the other
                // side; each event fired once over the close and open.
                Assert.True(splitter.ExtraPosition >= 180);
                Assert.Equal(7, splitter.Width);
                Assert.Equal(1, closed);
                Assert.Equal(1, opened);
            }
        }

        [Fact]
        public void GroupsBarSelectsMarksOpensAndDropsAnItemIntoAnotherGroup()
        {
            using (Form form = new Form())
            {
                GroupsBar bar = new GroupsBar();
                form.Controls.Add(bar);
                Group home = new Group(), work = new Group();
                GroupsBarGroup first = bar.AddGroup(new GroupsBarGroup(home));
                GroupsBarGroup second = bar.AddGroup(new GroupsBarGroup(work));
                GroupsBarGroupItem ann = first.AddItem(new GroupsBarGroupItem("Ann"));
                form.Show();

                GroupsBarItemSelectedEventArgs selected = null;
                first.GroupItemSelected += delegate(object s, GroupsBarItemSelectedEventArgs e) { selected = e; };
                // A right-button press on the item's label selects the item and its group, and the
                // event asks for a menu.
                Raise(Child<SelectableLabel>(ann), "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
                Assert.Same(ann, bar.SelectedGroupItem);
                Assert.Same(first, bar.SelectedGroup);
                Assert.Same(ann, selected.Item);
                Assert.True(selected.ShowMenu);

                Mark mark = new Mark();
                // Clicking the coloured check box sets Marked on the object it was built with.
                Raise(new ColouredCheckBox(Color.Red, mark), "OnClick", EventArgs.Empty);
                Assert.True(mark.Marked);

                GroupSelectedEventArgs groupSelected = null;
                second.GroupSelected += delegate(object s, GroupSelectedEventArgs e) { groupSelected = e; };
                // The open button opens the group, expands the group data behind it and raises
                // GroupSelected.
                Raise(Child<OpenGroupButton>(second), "OnClick", EventArgs.Empty);
                Assert.True(second.Open);
                Assert.True(work.Expanded);
                Assert.Same(second, groupSelected.Group);

                // The bar only raises the drop event; the handler does the move, removing the item
                // from the old group and adding a new item with the same data to the new one.
                second.GroupsBarItemDragDrop += delegate(object s, DragEventArgs e)
                {
                    GroupsBarDragObject drag = (GroupsBarDragObject)e.Data.GetData(typeof(GroupsBarDragObject));
                    drag.OldGroup.RemoveItem(drag.Item);
                    drag.NewGroup.AddItem(new GroupsBarGroupItem(drag.Item.ItemData));
                };
                // The drag object is built with only the source group and item; since the item
                // ends up in the second group, the drop is expected to set the receiving group as
                // NewGroup.
                DataObject data = new DataObject(new GroupsBarDragObject(first, ann));
                Raise(second, "OnDragDrop", new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                Assert.Empty(first.Items);
                // Removing and adding through the bar's groups is mirrored in the group data each
                // one wraps.
                Assert.Empty(home.Items);
                Assert.Equal("Ann", ((GroupsBarGroupItem)second.Items[0]).ItemData);
                Assert.Equal(new object[] { "Ann" }, work.Items.Cast<object>());
            }
        }

        [Fact]
        public void DatePickerTakesTheDayPickedInItsDropDownAndKeepsTheTime()
        {
            using (Form form = new Form())
            {
                DatePicker picker = new DatePicker();
                form.Controls.Add(picker);
                form.Show();
                picker.Value = new DateTime(2024, 3, 5, 9, 30, 0);
                int changed = 0;
                picker.ValueChanged += delegate { changed++; };

                // Clicking the picture opens the dropdown as a separate open form, and exactly one
                // of them.
                Raise(Child<PictureBox>(picker), "OnClick", EventArgs.Empty);
                DatePickerDropdown dropdown = Application.OpenForms.OfType<DatePickerDropdown>().Single();
                Assert.True(dropdown.Visible);
                Raise(Child<MonthCalendar>(dropdown), "OnDateSelected", new DateRangeEventArgs(new DateTime(2024, 3, 21), new DateTime(2024, 3, 21)));

                // Picking a day in the month calendar changes only the date and keeps the time of
                // 9:30; the dropdown hides and ValueChanged fires at least once.
                Assert.Equal(new DateTime(2024, 3, 21, 9, 30, 0), picker.Value);
                Assert.False(dropdown.Visible);
                Assert.True(changed > 0);
                dropdown.Dispose();
            }
        }

        [Fact]
        public void WebAuthenticationReturnsWhatIsTyped()
        {
            // A Windows Forms timer ticks on the message loop that the modal dialog keeps pumping
            // while Open blocks, so a tick can fill in the dialog and confirm it.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                WebAuthentication dialog = Application.OpenForms.OfType<WebAuthentication>().FirstOrDefault();
                // Early ticks may arrive before the dialog is shown; returning keeps the timer
                // running until it is.
                if (dialog == null || !dialog.Visible)
                    return;
                // Stopped first, so later ticks do not act on a dialog that is closing.
                timer.Stop();
                dialog.Controls.Find("pass", true).Single().Text = "secret";
                ((Button)dialog.Controls.Find("ok", true).Single()).PerformClick();
            };
            timer.Start();
            AuthorizeInfo info = WebAuthentication.Open(null, "ann", "http://feeds.example/ann.ics");
            timer.Dispose();

            Assert.False(info.Cancel);
            // Userid is the name passed to Open, and Password is what was typed into the dialog.
            Assert.Equal("ann", info.Userid);
            Assert.Equal("secret", info.Password);
        }

        [Fact]
        public void UrlizeMakesFetchableAddressesAndLeavesLocalPaths()
        {
            // A webcal scheme becomes http and an address with no scheme gets http; https
            // addresses, drive paths and file URLs come back unchanged.
            Assert.Equal("http://feeds.example/a.ics", Network.Urlize("webcal://feeds.example/a.ics"));
            Assert.Equal("http://feeds.example/a.ics", Network.Urlize("feeds.example/a.ics"));
            Assert.Equal("https://feeds.example/a.ics", Network.Urlize("https://feeds.example/a.ics"));
            Assert.Equal(@"C:\cal\a.ics", Network.Urlize(@"C:\cal\a.ics"));
            Assert.Equal("file:///tmp/a.ics", Network.Urlize("file:///tmp/a.ics"));
        }

        [Fact]
        public void UserStoresItsLoginAndTheNextStartReadsIt()
        {
            User user = User.Instance;
            user.Username = "ann";
            user.Password = "secret";
            user.Email = "ann@mail.example";
            user.Expires = new DateTime(2030, 1, 2, 3, 4, 5);
            // Dispose is the step that writes the values; the next instance comes from the
            // non-public constructor, which the true argument allows, and reads them as a fresh
            // start would.
            user.Dispose();

            User next = (User)Activator.CreateInstance(typeof(User), true);
            Assert.Equal("ann", next.Username);
            Assert.Equal("secret", next.Password);
            Assert.Equal("ann@mail.example", next.Email);
            Assert.Equal(new DateTime(2030, 1, 2, 3, 4, 5), next.Expires);
            // The expected homepage is built from the stored user name.
            Assert.Equal("http://ann.calendarhub.example/homepage.php", Renrero.Shared.Utilities.Constants.Homepage);
        }

        /// <summary>Has the browser go to an address and runs the message loop until the page is loaded there.</summary>
        static void Load(BrowserComponent browser, string url)
        {
            browser.Navigate(url);
            AxSHDocVw.AxWebBrowser page = Child<AxSHDocVw.AxWebBrowser>(browser);
            // Polls with DoEvents until the browser control reports the address or 20 seconds
            // pass; on a timeout the assertion below fails.
            for (DateTime end = DateTime.Now.AddSeconds(20); page.LocationURL != url && DateTime.Now < end; )
                Application.DoEvents();
            Assert.Equal(url, page.LocationURL);
        }

        [Fact]
        public void TheServicesLoginPageLogsTheUserInWithTheRightPasswordOnly()
        {
            // Clearing the login first lets the test see whether the page sets it.
            User.Instance.Username = "";
            User.Instance.Password = "";
            using (Form form = new Form())
            {
                BrowserComponent browser = new BrowserComponent("http://community.calendarhub.example/login.php");
                form.Controls.Add(browser);
                UserChangedEventArgs changed = null;
                browser.UserInfoChanged += (s, e) => changed = e;
                form.Show();

                Load(browser, "http://community.calendarhub.example/login.php?user=tester&password=wrong");
                // A wrong password leaves the user name empty and raises no change event.
                Assert.Equal("", User.Instance.Username);
                Assert.Null(changed);
                Load(browser, "http://community.calendarhub.example/login.php?user=tester&password=secret");
                Assert.Equal("tester", User.Instance.Username);
                Assert.Equal("secret", User.Instance.Password);
                // The right password stores the login with an expiry later than now in UTC, and
                // the event marks a new user.
                Assert.True(User.Instance.Expires > DateTime.UtcNow);
                Assert.True(changed.NewUser);
            }
        }

        [Fact]
        public void ASecondCalendarEndsAtOnceWhileTheFirstRuns()
        {
            // Calendar.exe is taken from beside the test assembly and quoted, so a path with
            // spaces reaches mono as one argument.
            string calendar = "\"" + System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(SharedTests).Assembly.Location), "Calendar.exe") + "\"";
            using (Process first = Process.Start("mono", calendar))
                try
                {
                    // its main window, titled with the login an earlier test may have saved
                    using (Process window = Process.Start("xdotool", "search --sync --onlyvisible --name \"^lorraRia - (Unregistered|Registered to .*)$\""))
                        Assert.True(window.WaitForExit(60000), "the first Calendar shows no window");
                    // While the first instance runs, a second launch has to end by itself within
                    // 20 seconds.
                    using (Process second = Process.Start("mono", calendar))
                        Assert.True(second.WaitForExit(20000), "the second Calendar still runs");
                    // A guard on the same name, created in the test process, reports that another
                    // instance exists while the first one runs.
                    using (ProgramSingleton guard = new ProgramSingleton("sherpacalendarappmutex"))
                        Assert.False(guard.IsSingleInstance);
                }
                finally
                {
                    // Killing and then waiting in finally ends the first instance even after a
                    // failed assertion, so it has exited before the final check.
                    first.Kill();
                    first.WaitForExit();
                }
            // Once the first instance has ended, the same guard reports a single instance.
            using (ProgramSingleton guard = new ProgramSingleton("sherpacalendarappmutex"))
                Assert.True(guard.IsSingleInstance);
        }
    }
}
