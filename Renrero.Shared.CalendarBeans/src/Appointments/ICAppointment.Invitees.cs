using System;
using System.Text;
using Renrero.Shared.CalendarBeans.Contacts;
using Renrero.Shared.CalendarBeans.ICalParser;

namespace Renrero.Shared.CalendarBeans.Appointments
{
	/// <summary>
	/// The invitation half of an appointment: who is invited, when the invitation went out, and the iCalendar
	/// text that carries an invitation or a reply.
	/// </summary>
	public partial class ICAppointment
	{
		private Invitees invitees = new Invitees();
		private DateTime inviteDate = DateTime.MinValue;
		private string inviteMethod = "REQUEST";

		public Invitees Invitees
		{
			get { return invitees; }
		}

		public DateTime InviteDate
		{
			get { return inviteDate; }
			set { inviteDate = value; }
		}

		public void AddInvitee(Contact contact)
		{
			AddInvitee(new Invitee(contact.FirstName, contact.LastName, contact.Email));
		}

		public void AddInvitee(Invitee invitee)
		{
			if (!invitees.ContainsAttendeeWithEmail(invitee.Email))
			{
				invitees.Add(invitee);
				Database = true;
			}
		}

		/// <summary>
		/// An all-day event starts at the midnight of its first day (the view's appointment, which sets it, then
		/// moves the end to the midnight after the end's day); a timed event ends at least an hour after it starts.
		/// </summary>
		public void SetReasonableStartAndEndTimes()
		{
			if (allDayEvent)
			{
				start = start.Date;
			}
			else if (end <= start)
			{
				end = start.AddHours(1);
			}
		}

		/// <summary>Whether an invitee has not been sent the invitation yet.</summary>
		public bool ContainsUnsentInvites
		{
			get
			{
				foreach (Invitee invitee in invitees)
					if (invitee.Status == Invitee.PartStatus.NeedsAction)
						return true;
				return false;
			}
		}

		/// <summary>Marks the invitees not sent the invitation yet, e.g. as pending once it has gone.</summary>
		public void SetUnsentInviteesToStatus(Invitee.PartStatus status)
		{
			foreach (Invitee invitee in invitees)
				if (invitee.Status == Invitee.PartStatus.NeedsAction)
					invitee.Status = status;
		}

		public void InsertInvitee(int index, Invitee invitee)
		{
			invitees.Insert(index, invitee);
			Database = true;
		}

		/// <summary>The event as an invitation describes it: subject, when, where and what.</summary>
		public string InviteString
		{
			get
			{
				StringBuilder text = new StringBuilder(subject);
				text.AppendFormat("\r\n{0:f} - {1:f}", start, end);
				if (location.Length > 0)
					text.Append("\r\n").Append(location);
				if (description.Length > 0)
					text.Append("\r\n").Append(description);
				return text.ToString();
			}
		}

		/// <summary>The invitees' addresses, comma separated; unsentOnly keeps those not sent the invitation yet.</summary>
		public string ToAttendeeString(bool unsentOnly)
		{
			StringBuilder to = new StringBuilder();
			foreach (Invitee invitee in invitees)
			{
				if (unsentOnly && invitee.Status != Invitee.PartStatus.NeedsAction)
					continue;
				if (to.Length > 0)
					to.Append(", ");
				to.Append(invitee.Email);
			}
			return to.ToString();
		}

		/// <summary>A calendar holding this event and its attendees, as an invitation (or, for a reply copy, a reply).</summary>
		public string ToICalFragment()
		{
			StringBuilder attendees = new StringBuilder();
			foreach (Invitee invitee in invitees)
			{
				attendees.AppendFormat("ATTENDEE;PARTSTAT={0}", invitee.StatusString);
				if (invitee.Name.Length > 0)
					attendees.AppendFormat(";CN={0}", ICalUtil.Quote(invitee.Name));
				attendees.AppendFormat(":MAILTO:{0}\r\n", invitee.Email);
			}
			StringBuilder iCal = new StringBuilder();
			iCal.Append("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//Renrero\\, Inc//Sherap 1.0//EN\r\n");
			iCal.AppendFormat("METHOD:{0}\r\n", inviteMethod);
			iCal.Append(ToICal().Replace("END:VEVENT\r\n", attendees + "END:VEVENT\r\n"));
			iCal.Append("END:VCALENDAR\r\n");
			return ICalUtil.FoldLines(iCal);
		}

		/// <summary>The event as the organizer gets it back: the same event, with only this invitee and its answer.</summary>
		public ICAppointment CreateInviteReplyCopy(Invitee invitee)
		{
			ICAppointment reply = new ICAppointment(this);
			reply.uid = uid;
			reply.inviteMethod = "REPLY";
			reply.invitees.Add(new Invitee(invitee));
			return reply;
		}
	}
}
