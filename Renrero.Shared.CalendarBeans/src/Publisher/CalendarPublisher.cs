/*
 * Acts as an XML-RPC client for a calendar publishing server. Each public wrapper first checks
 * network availability and then calls one of the Invoke-backed proxy methods at the bottom,
 * passing the stored credentials. Going offline, or any exception, comes back as a
 * PublishingResponse with code -1 rather than a thrown error. Calendar text and subscription
 * fields are base64-encoded before sending. SendSubscriptionList clears the server's list first
 * and then re-adds each shared subscription, stopping at the first nonzero code.
 */
using System;
using System.IO; // Used for file reading.
using System.Xml.Serialization;
using Renrero.Shared;
using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.Groups;

using CookComputing.XmlRpc;


namespace Renrero.Shared.CalendarBeans.Publisher
{
	/// <summary>
	// Webservices interface definition.
	/// </summary>
	public class CalendarPublisher :  XmlRpcClientProtocol
	{
		/// <summary>
		/// Set once in the constructor; userid and password go as the first two arguments of every
		/// RPC, and serverUrl also becomes Url.
		/// </summary>
		private string serverUrl;
		private string userid;
		private string password;
		
		/// <summary>
		/// constructor
		/// </summary>
		public CalendarPublisher(string _serverUrl, string _userid, string _password)
		{
			serverUrl = _serverUrl;
			userid = _userid;
			password = _password;
			// -1 is the infinite timeout value for .NET web requests, so a slow publish is not cut
			// off.
			Timeout = -1;
			// Url is the endpoint that every Invoke call posts to.
			Url = serverUrl;
		}

		private string Base64Encode(string str)
		{
			// One byte per char, keeping the low 8 bits of each UTF-16 code unit. For example,
			// "Hi" gives bytes 0x48,0x69 and encodes as "SGk=".
			byte[] encbuff = new byte[str.Length];
			for (int i=0; i<str.Length; i++)
			{
				encbuff[i] = (byte) str[i];
			}
			return Convert.ToBase64String(encbuff);
		}

		/// <summary>
		/// used to publish a calendar that has already synchronized with the server
		/// </summary>
		public PublishingResponse Publish(string icsString, string rdfString, string calName)
		{
			// The non-secure form routes to the PublishCalendar RPC; PublishSecure passes true and
			// routes to PublishSecureCalendar.
			return Publish (icsString, rdfString, calName, false);
		}

		/// <summary>
		/// used to publish a calendar that has already synchronized with the server
		/// </summary>
		public PublishingResponse PublishSecure(string icsString, string rdfString, string calName)
		{
			return Publish (icsString, rdfString, calName, true);
		}

		/// <summary>
		/// used to publish a calendar that has already synchronized with the server
		/// </summary>
		public PublishingResponse Publish(string icsString, string rdfString, string calName, bool secure)
		{
			PublishingResponse resp = new PublishingResponse();
			// No RPC is attempted while offline; the caller gets code -1 and a fixed message
			// instead.
			if(!Renrero.Shared.BaseLayer.Utilities.Network.Available())
			{
				resp.code = -1;
				resp.message = "You must be connected first.";
				return resp;
			}
			
			try
			{
				// Only the ICS and RDF strings are base64-encoded; calName is sent as given.
				if (secure)
					resp = PublishSecureCalendar(userid, password, calName, Base64Encode(icsString), Base64Encode(rdfString));
				else
					resp = PublishCalendar(userid, password, calName, Base64Encode(icsString), Base64Encode(rdfString));
			}
			catch(Exception e)
			{
				// resp is still the fresh object from above because the assignment never
				// completed. Transport errors, server faults and failed casts all end up here as
				// code -1 with the exception text.
				resp.code = -1;
				resp.message = e.Message;
			}
			return resp;		
		}

		public PublishingResponse RemoveAttachment(string filepathhash, string filename, string calName)
		{
			PublishingResponse resp = new PublishingResponse();
			if(!Renrero.Shared.BaseLayer.Utilities.Network.Available())
			{
				resp.code = -1;
				resp.message = "You must be connected first.";
				return resp;
			}
			
			try
			{
				// The hash and filename are passed through unencoded; the proxy below reorders
				// them on the wire.
				resp = RemoveAttachmentRpc(userid, password, calName, filepathhash, filename);
			}
			catch(Exception e)
			{
				resp.code = -1;
				resp.message = e.Message;
			}
			return resp;	
		}


		public PublishingResponse SendAttachment(string filepathhash, string filepath, string calName)
		{
			PublishingResponse resp = new PublishingResponse();
			if(!Renrero.Shared.BaseLayer.Utilities.Network.Available())
			{
				resp.code = -1;
				resp.message = "You must be connected first.";
				return resp;
			}

			try
			{
				// Loads the whole file into memory with a single Read call before encoding it.
				FileStream ostream = new FileStream(filepath, FileMode.Open);
				byte[] data = new byte[ostream.Length];
				ostream.Read(data, 0, data.Length);
				ostream.Close();
			
				// Gets file name from path;
				string filename;
				// Splits only on a backslash, so "C:\docs\a.pdf" yields "a.pdf", while a path
				// using forward slashes is kept whole.
				int index = filepath.LastIndexOf("\\");
				if (index == -1)
					filename = filepath;
				else
					filename = filepath.Substring(index+1);

				// Goes through the four-string overload, so the network check runs a second time
				// there.
				resp = SendAttachment(Convert.ToBase64String(data), filepathhash, filename, calName);
			}
			catch(Exception e)
			{
				resp.code = -1;
				resp.message = e.Message;
			}

			return resp;
		}


		public PublishingResponse SendAttachment(string encodedFile, string filepathhash, string filename, string calName)
		{
			PublishingResponse resp = new PublishingResponse();
			if(!Renrero.Shared.BaseLayer.Utilities.Network.Available())
			{
				resp.code = -1;
				resp.message = "You must be connected first.";
				return resp;
			}
			
			try
			{
				// The encoded file content goes last in the RPC argument list, after the filename.
				resp = PublishAttachment(userid, password, calName, filepathhash, filename, encodedFile);
			}
			catch(Exception e)
			{
				resp.code = -1;
				resp.message = e.Message;
			}
			return resp;
		}

		/// <summary>
		/// used to remove a calendar from the server
		/// </summary>
		public PublishingResponse RemoveCalendar(string calName)
		{
			PublishingResponse resp = new PublishingResponse();
			if(!Renrero.Shared.BaseLayer.Utilities.Network.Available())
			{
				resp.code = -1;
				resp.message = "You must be connected first.";
				return resp;
			}
			
			try
			{
				resp = RemoveCalendarRpc(userid, password, calName);
			}
			catch(Exception e)
			{
				resp.code = -1;
				resp.message = e.Message;
			}
			return resp;		
		}


		/// <summary>
		/// used to send the user's whole subscription list up.
		/// does not force the user to have also published the cals
		/// </summary>
		public PublishingResponse SendSubscriptionList()
		{
			PublishingResponse resp = new PublishingResponse();
			if(!Renrero.Shared.BaseLayer.Utilities.Network.Available())
			{
				resp.code = -1;
				resp.message = "You must be connected first.";
				return resp;
			}
			
			try
			{
				PublishingResponse tempResp;

				// Clear Subscribed calendars on the server
				tempResp = ClearSubscribedCalendarsRpc(userid, password);
				// A failed clear returns at once, so no calendars are added to a list that was not
				// emptied.
				if (tempResp.code != 0)
					return tempResp;

				// Reads the engine's current groups; only calendars that are both subscribed and
				// marked for sharing are sent. Their name, location and description are
				// base64-encoded.
				foreach(ICGroup group in CalendarEngine.Instance.Groups)
					foreach(ICCalendar calendar in group.Calendars)
						if (calendar.Subscribed && calendar.ShareSubscribed)
						{
							tempResp = AddSubscribedCalendarRpc(userid, password, Base64Encode(calendar.Name), Base64Encode(calendar.SubscribedLocation), Base64Encode(calendar.Description));
							// A nonzero code stops the loop, and any calendars already added stay
							// on the server.
							if(tempResp.code != 0)
								return tempResp;
						}

				// If no calendar qualified, this is the clear call's response; otherwise it is the
				// last add's response.
				resp = tempResp;
			}
			catch(Exception e)
			{
				resp.code = -1;
				resp.message = e.Message;
			}
			return resp;		
		}

		/// <summary>
		/// Each proxy below sends the given method name and argument array through Invoke and casts
		/// the reply to PublishingResponse; exceptions propagate to the wrappers.
		/// </summary>
		[XmlRpcMethod]
		public PublishingResponse PublishCalendar(string username, string password, string calendarName, string icsString, string encodedRdfString) 
		{
			return (PublishingResponse)Invoke("PublishCalendar", new Object[]{username, password, calendarName, icsString, encodedRdfString});
		}

		[XmlRpcMethod]
		public PublishingResponse PublishSecureCalendar(string username, string password, string calendarName, string icsString, string encodedRdfString) 
		{
			return (PublishingResponse)Invoke("PublishSecureCalendar", new Object[]{username, password, calendarName, icsString, encodedRdfString});
		}


		[XmlRpcMethod]
		public PublishingResponse PublishAttachment(string username, string password, string calendarName, string filepathhash, string base64filename, string base64) 
		{
			return (PublishingResponse)Invoke("PublishAttachment", new Object[]{username, password, calendarName, filepathhash, base64filename, base64});
		}

		[XmlRpcMethod]
		public PublishingResponse RemoveAttachmentRpc(string username, string password, string calendarName, string filepathhash, string filename) 
		{
			// On the wire, filename is sent before filepathhash, the reverse of this method's
			// parameter order.
			return (PublishingResponse)Invoke("RemoveAttachmentRpc", new Object[]{username, password, calendarName, filename, filepathhash});
		}

		[XmlRpcMethod]
		public PublishingResponse RemoveCalendarRpc(string username, string password, string calendarName) 
		{
			return (PublishingResponse)Invoke("RemoveCalendarRpc", new Object[]{username, password, calendarName});
		}

		[XmlRpcMethod]
		public PublishingResponse ClearSubscribedCalendarsRpc(string username, string password) 
		{
			return (PublishingResponse)Invoke("ClearSubscribedCalendarsRpc", new Object[]{username, password});
		}

		[XmlRpcMethod]
		public PublishingResponse AddSubscribedCalendarRpc(string username, string password, string calendarName, string calendarUri, string calendarDescription) 
		{
			return (PublishingResponse)Invoke("AddSubscribedCalendarRpc", new Object[]{username, password, calendarName, calendarUri, calendarDescription});
		}
	}
}
