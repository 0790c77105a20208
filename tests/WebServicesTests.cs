/*
 * Exercises publishing, subscribing, invitations and the update check through the calendar library
 * against a test server. xUnit creates a new instance for each test, so the constructor logs the
 * test account in every time. Calendars are built from iCalendar text made by Ics, either imported
 * directly or written as feed files into the feeds folder, which the server serves by file name.
 * The Homepage download shows what the server received, and assertions read from it. Offline edits
 * the hosts file to model a machine with no network.
 */
using System;
using System.IO;
using System.Net;
using Renrero.Shared.BaseLayer.Utilities;
using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Appointments;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.Publisher;
using Renrero.Shared.CalendarBeans.WebServices;
using Renrero.Shared.Utilities;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Publishing, subscribing, invitations and the update check through Renrero.Shared.CalendarBeans as the program calls them, against the
    /// stand-in server (stubs/CalendarServer) that .ci/run starts with the account tester:secret:tester@mail.example
    /// and version 2.1, its feed folder bin/feeds.
    /// </summary>
    public class WebServicesTests
    {
        public WebServicesTests()
        {
            // Runs before every test because xUnit creates the class again for each one.
            LogIn();
        }

        /// <summary>Logs in the account the server knows, its e-mail address not yet asked for.</summary>
        internal static void LogIn()
        {
            User.Instance.Username = "tester";
            User.Instance.Password = "secret";
            // The e-mail address is left empty; the invitation test shows that it is filled in
            // when an invitation is sent.
            User.Instance.Email = "";
        }

        static string Ics(string name, params string[] events)
        {
            // Lines end in CRLF, as iCalendar requires.
            string ics = "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nX-WR-CALNAME:" + name + "\r\n";
            for (int i = 0; i < events.Length; i++)
                ics += "BEGIN:VEVENT\r\nUID:" + name + i + "\r\nDTSTART:2004060" + (i + 1) + "T100000\r\nDTEND:2004060" + (i + 1) + "T110000\r\nSUMMARY:" + events[i] + "\r\nEND:VEVENT\r\n";
            return ics + "END:VCALENDAR\r\n";
        }

        static string Subjects(ICCalendar cal)
        {
            System.Collections.ArrayList s = new System.Collections.ArrayList();
            foreach (ICAppointment a in cal.Appointments)
                s.Add(a.Subject);
            // Subjects are sorted and joined with commas, for example "Launch moved,Review", so
            // the result does not depend on appointment order.
            s.Sort();
            return string.Join(",", (string[])s.ToArray(typeof(string)));
        }

        static string Homepage()
        {
            return new WebClient().DownloadString(Constants.Homepage);
        }

        static ICCalendar NewCalendar(params string[] events)
        {
            // Eight GUID hex digits make the calendar name unique, so repeated runs publish under
            // different names.
            string name = "Trips " + Guid.NewGuid().ToString("N").Substring(0, 8);
            ICCalendar cal = CalendarEngine.Instance.ImportCalendar(ICalTests.TempFile("trips.ics", Ics(name, events)), CalendarEngine.Instance.DefaultGroup);
            // Each calendar is published under its own name.
            cal.PublishedName = cal.Name;
            return cal;
        }

        [Fact]
        public void SubscribesToAFeedAndUpdatesIt()
        {
            // The GUID makes the feed file name unique to this run, and the subscription URL names
            // this file.
            string file = "news" + Guid.NewGuid().ToString("N") + ".ics";
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "feeds", file);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, Ics("News", "Launch"));
            ICCalendar cal = CalendarEngine.Instance.SubscribeCalendar("webcal://feeds.calendarhub.example/Sherpa/attach.php?file=" + file);
            Assert.True(cal.Subscribed);
            Assert.Equal("Launch", Subjects(cal));

            // The feed file is rewritten and UpdateSubscribedCalendar reloads it, replacing the
            // old single event with the two new ones.
            File.WriteAllText(path, Ics("News", "Launch moved", "Review"));
            Assert.True(cal.UpdateSubscribedCalendar());
            Assert.Equal("Launch moved,Review", Subjects(cal));
        }

        [Fact]
        public void PublishesRepublishesAndUnpublishes()
        {
            ICCalendar cal = NewCalendar("Rome");
            CalendarPublisher cp = new CalendarPublisher(Constants.PublishServer, User.Instance.Username, User.Instance.Password);
            // A response code of 0 means the publish succeeded.
            Assert.Equal(0, cp.Publish(cal.ToICal(), cal.ToRDF(), cal.PublishedName, false).code);
            ICCalendar sub = CalendarEngine.Instance.SubscribeCalendar(Constants.CalendarPage(cal.PublishedName));
            Assert.Equal("Rome", Subjects(sub));

            cal.Appointments.Add(new ICAppointment("Paris", new DateTime(2004, 7, 1, 9, 0, 0), new DateTime(2004, 7, 1, 10, 0, 0), false, cal));
            // Publishing again under the same name replaces the calendar the subscriber sees.
            Assert.Equal(0, cp.Publish(cal.ToICal(), cal.ToRDF(), cal.PublishedName, false).code);
            Assert.True(sub.UpdateSubscribedCalendar());
            Assert.Equal("Paris,Rome", Subjects(sub));

            Assert.Equal(0, cp.RemoveCalendar(cal.PublishedName).code);
            // Once the calendar is removed, updating the subscription returns false, and a second
            // removal returns a nonzero code.
            Assert.False(sub.UpdateSubscribedCalendar());
            Assert.NotEqual(0, cp.RemoveCalendar(cal.PublishedName).code);
        }

        [Fact]
        public void PasswordPublishedCalendarIsServedOnlyWithCredentials()
        {
            ICCalendar cal = NewCalendar("Budget");
            CalendarPublisher cp = new CalendarPublisher(Constants.PublishServer, User.Instance.Username, User.Instance.Password);
            Assert.Equal(0, cp.PublishSecure(cal.ToICal(), cal.ToRDF(), cal.PublishedName).code);
            string url = Constants.CalendarPage(cal.PublishedName);
            // A secure publish refuses subscribers without credentials with HTTP 401, which
            // surfaces as a WebException.
            WebException e = Assert.Throws<WebException>(() => CalendarEngine.Instance.SubscribeCalendar(url));
            Assert.Equal(HttpStatusCode.Unauthorized, ((HttpWebResponse)e.Response).StatusCode);
            // With the account's credentials the same URL subscribes normally.
            ICCalendar sub = CalendarEngine.Instance.SubscribeCalendar(url, "tester", "secret", CalendarEngine.Instance.DefaultGroup, false, true);
            Assert.Equal("Budget", Subjects(sub));
        }

        [Fact]
        public void SendsTheSubscriptionList()
        {
            string file = "shared" + Guid.NewGuid().ToString("N") + ".ics";
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "feeds", file);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, Ics("Shared", "Match"));
            string url = "http://feeds.calendarhub.example/Sherpa/attach.php?file=" + file;
            ICCalendar cal = CalendarEngine.Instance.SubscribeCalendar(url, CalendarEngine.Instance.DefaultGroup, true, true);
            CalendarPublisher cp = new CalendarPublisher(Constants.PublishServer, User.Instance.Username, User.Instance.Password);
            Assert.Equal(0, cp.SendSubscriptionList().code);
            // The server lists each subscription as the name and the URL separated by " | ".
            Assert.Contains("subscribed: " + cal.Name + " | " + url, Homepage());
        }

        [Fact]
        public void InvitesAnAttendeeWhoReplies()
        {
            ICAppointment appt = new ICAppointment("Planning", new DateTime(2004, 6, 4, 9, 0, 0), new DateTime(2004, 6, 4, 10, 0, 0), false, new ICCalendar("Work"));
            appt.AddInvitee(new Invitee("Bob", "", "bob@mail.example"));
            InviterInterface inviter = new InviterInterface();
            Assert.Equal(0, inviter.InviteUser(appt, "Please come", "Planning meeting").code);
            // InviteUser sets the organizer's e-mail address, although LogIn left it empty.
            Assert.Equal("tester@mail.example", appt.Organizer.Email);
            Invitee bob = new Invitee("Bob", "", "bob@mail.example", Invitee.PartStatus.Accepted);
            Assert.Equal(0, inviter.ReplyUser(appt, bob, "Glad to").code);
            string home = Homepage();
            Assert.Contains("invitation: tester@mail.example -> bob@mail.example: Planning meeting", home);
            // The reply is reported with the attendee's status text.
            Assert.Contains("reply: bob@mail.example -> tester@mail.example: " + bob.StatusString, home);
        }

        [Fact]
        public void UpdateCheckSaysWhetherANewerVersionExists()
        {
            // Version 2.0a counts as older than the server's version and 2.1 does not.
            Assert.True(new UpdateCheck().Update("eventSherpa", "2.0a"));
            Assert.False(new UpdateCheck().Update("eventSherpa", "2.1"));
        }

        [Fact]
        public void ServerFaultIsReported()
        {
            PublishingResponse r = new CalendarPublisher(Constants.PublishServer, "tester", "wrong").Publish("BEGIN:VCALENDAR", "", "Wrong");
            // A wrong password gives code -1 and the server's message.
            Assert.Equal(-1, r.code);
            Assert.Equal("Invalid username or password", r.message);
        }

        /// <summary>Runs the action with the network unavailable: the program's network check looks up www.calendarhost.example.</summary>
        internal static void Offline(Action act)
        {
            // The hosts file is read first so the finally block can restore it even if the action
            // throws.
            string hosts = File.ReadAllText("/etc/hosts");
            try
            {
                // Removing the host name the network check looks up makes the program treat the
                // network as unavailable.
                File.WriteAllText("/etc/hosts", hosts.Replace("www.calendarhost.example", ""));
                act();
            }
            finally
            {
                File.WriteAllText("/etc/hosts", hosts);
            }
        }

        [Fact]
        public void WithoutTheNetworkNothingIsSent()
        {
            Offline(() =>
            {
                PublishingResponse r = new CalendarPublisher(Constants.PublishServer, "tester", "secret").Publish("BEGIN:VCALENDAR", "", "Offline");
                // Publishing reports that it is not connected instead of sending anything.
                Assert.Equal(-1, r.code);
                Assert.Equal("You must be connected first.", r.message);
                Assert.False(new UpdateCheck().Update("eventSherpa", "2.0a"));
                // A subscription made while offline returns null rather than throwing.
                Assert.Null(CalendarEngine.Instance.SubscribeCalendar("http://feeds.calendarhub.example/Sherpa/attach.php?file=calendar.ics"));
            });
        }
    }
}
