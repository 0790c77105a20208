/*
 * Exercises the invitation client against the server configured for the current user: it sends an
 * invitation to three attendees, sends one attendee's accepted reply, and fetches the user's email
 * address. Each test passes only when the server returns code 0, so every test needs network
 * access and valid credentials.
 */
using System;
using CookComputing.XmlRpc;

using Renrero.Shared.Diagnostics;
using Renrero.Shared.BaseLayer.Utilities;

using Renrero.Shared.CalendarBeans.Appointments;
using Renrero.Shared.CalendarBeans.Calendars;

using csUnit;

namespace Renrero.Shared.CalendarBeans.WebServices.Test
{
	public class InviterInterfaceTest
	{
		private InviterInterface inviter;

		public InviterInterfaceTest()
		{
			inviter = new InviterInterface();
		}

		public void testInvite()
		{
			ICAppointment appt = new ICAppointment("test subject", new System.DateTime(2004, 6, 4), new System.DateTime(2004, 6, 6), true, new ICCalendar("testcalendar"));
			appt.Invitees.Add(new Invitee("Tester1 @ Records", "", "test_ivite1@records.example"));
			appt.Invitees.Add(new Invitee("Tester2 @ Records", "", "test_ivite2@records.example"));
			appt.Invitees.Add(new Invitee("Tester3 @ Records", "", "test_ivite3@records.example"));

			Assert.True(inviter.InviteUser(appt, "a message", "subject").code == 0);

		}

		public void testReply()
		{
			ICAppointment invite = new ICAppointment("test subject", new System.DateTime(2004, 6, 4), new System.DateTime(2004, 6, 6), true, new ICCalendar("testcalendar"));
			Invitee i1 = new Invitee("Tester1 @ Records", "", "test_ivite1@records.example", Invitee.PartStatus.Accepted);
			invite.Organizer = new Invitee("Organizer", "", "organizer@calendar.example");
			// This assignment replaces the previous one, so the organizer carries only an address.
			invite.Organizer = new Invitee("organizer@calendar.example"); 
			invite.AddInvitee(i1);

			Assert.True(inviter.ReplyUser(invite, i1, "extra message text").code == 0);
		}


		public void testGetEmail()
		{
			Assert.True(inviter.GetEmailAddress(User.Instance.Username, User.Instance.Password).code == 0);
		}
	}
}
