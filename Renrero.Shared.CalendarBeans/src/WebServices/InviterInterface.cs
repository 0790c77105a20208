/*
 * Client for the invitation XML-RPC server. It sends an appointment's invitation to its attendees,
 * sends an attendee's reply to the organizer, and fetches the user's email address from the
 * server. Text and iCalendar fragments are Base64-encoded before sending. The fetched address is
 * cached in the shared User object, and InviteUser uses it to fill in a missing organizer.
 */
using System;
using CookComputing.XmlRpc;

using Renrero.Shared.Diagnostics;
using Renrero.Shared.Utilities;
using Renrero.Shared.BaseLayer.Utilities;
using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Appointments;
using Renrero.Shared.CalendarBeans.Calendars;

namespace Renrero.Shared.CalendarBeans.WebServices
{
	/// <summary>
	/// Invitation Web Service Interface 
	/// </summary>
	public class InviterInterface : WebServiceInterface
	{
		//////////////////////////////////////////
		public InviterInterface() : 
			base(Renrero.Shared.Utilities.Constants.InviteServer, Renrero.Shared.BaseLayer.Utilities.User.Instance.Username, Renrero.Shared.BaseLayer.Utilities.User.Instance.Password) { }
		//////////////////////////////////////////
		public WebServiceResponse InviteUser(ICAppointment appt, string message, string subject)
		{
			// Only modifiable calendars may send invitations; other calendars get code 5 with no
			// server call.
			if(appt.Calendar.IsModifyable)
			{
				// The invite date is set before sending, so it stays set even if the call then
				// fails.
				appt.InviteDate = System.DateTime.Now;
				if(appt.Organizer == null)
				{
					// Stays null when no address can be obtained.
					appt.Organizer = GetOrganizer();
				}

				// There is no network check or exception handling here, so failures of the call
				// reach the caller.
				WebServiceResponse response = Invite(userid, password, appt.ToAttendeeString(true), Base64Encode(appt.ToICalFragment()), Base64Encode(appt.ToString()), Base64Encode(message), Base64Encode(subject));
				return response;
			}
			else
			{
				return new WebServiceResponse(5, "Cannot make invitations on a Subscribed or System calendar");
			}
		}

		public Invitee GetOrganizer()
		{
			string email = GetCachedUserEmailAddress();
			if(email != "")
			{
				return new Invitee(email);
			}
			else
			{
				return null;
			}
		}

		public string GetCachedUserEmailAddress()
		{
			// Asks the server only when credentials exist and no address is cached yet. A nonempty
			// answer is stored so later calls skip the server, while an empty one is not, so the
			// next call asks again.
			if(User.Instance.Username != "" && User.Instance.Password != "" && User.Instance.Email == "")
			{
				string email = GetUserEmailAddress();
				if(email != "")
					User.Instance.Email = email;

				return email;
			}
			else
				return User.Instance.Email;
		}

		public string GetUserEmailAddress()
		{
			// Returns an empty string when credentials are missing, the network is down, the code
			// is nonzero or the call throws. On code 0 the address is carried in the message
			// field.
			if(userid.Length > 0 && password.Length > 0 && Network.Available())
			{
				try
				{
					WebServiceResponse result =  GetEmailAddress(userid, password);
					Log.WriteLine(LogLevel.DEBUG1, "email return code is " + result.code);
					if(result.code == 0)
					{
						return result.message;
					}
				}
				catch(System.Exception)
				{
					//	Not a problem. just means use hasn't established an email address
				}
			}
			return "";
		}

		public WebServiceResponse ReplyUser(ICAppointment invite, Invitee invitee, string message)
		{
			// Builds the reply from the copy made for this invitee; the copy's organizer becomes
			// the recipient and the invitee the sender.
			ICAppointment icsAppt = invite.CreateInviteReplyCopy(invitee);
			
			string from = invitee.Email;
			string icsFrag = icsAppt.ToICalFragment();
			string to = icsAppt.Organizer.Email;
			string status = invitee.StatusString;
			string event_desc = icsAppt.ToString();

			WebServiceResponse response = Reply(userid, password, to, from, status, Base64Encode(icsFrag), Base64Encode(event_desc), Base64Encode(message));
			return response;
		}



		[XmlRpcMethod] 
		public WebServiceResponse Invite(string username, string password, string to, string icsFrag, string event_desc, string message, string subject)                
		{
			object[] args = new object[7] {username, password, to, icsFrag, event_desc, message, subject};
			return (WebServiceResponse)Invoke("Invite", args);
		}

		[XmlRpcMethod] 
		public WebServiceResponse Reply(string username, string password, string to, string from, string status, string icsFrag, string event_desc, string message)                
		{
			object[] args = new object[8] {username, password, to, from, status, icsFrag, event_desc, message};
			return (WebServiceResponse)Invoke("Reply", args);
		}

		[XmlRpcMethod] 
		public WebServiceResponse GetEmailAddress(string username, string password)                
		{
			object[] args = new object[2] {username, password};
			return (WebServiceResponse)Invoke("GetEmailAddress", args);
		}
	}



}
