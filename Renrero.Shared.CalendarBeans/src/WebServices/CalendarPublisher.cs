/*
 * Client for the calendar publishing XML-RPC server; it reads the user's name and password when it
 * is constructed. Each public wrapper first checks that the network is available and otherwise
 * returns code -1 without a call. It then builds the arguments, Base64-encoding free text and file
 * contents, and calls one of the RPC stubs. Exceptions raised inside the try become a response
 * with code -1 and the exception message. The stubs at the end only pack their parameters into an
 * array and pass it to Invoke under the remote method name.
 */
using System;
using System.IO;
using CookComputing.XmlRpc;

using Renrero.Shared.BaseLayer.Utilities;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.Groups;


namespace Renrero.Shared.CalendarBeans.WebServices
{
	public class CalendarPublisher : WebServiceInterface
	{		//////////////////////////////////////////
		/// <summary>
		/// The server address and the user's current name and password are read once, when the
		/// object is built.
		/// </summary>
		public CalendarPublisher() : 
			base(Renrero.Shared.Utilities.Constants.PublishServer, Renrero.Shared.BaseLayer.Utilities.User.Instance.Username, Renrero.Shared.BaseLayer.Utilities.User.Instance.Password) { }
		//////////////////////////////////////////
		public WebServiceResponse Publish(ICCalendar cal, bool secure)
		{
			// Serialization runs before the network check and outside the try, so its exceptions
			// reach the caller instead of becoming a -1 response.
			string icsStr = cal.ToICal();
			string rdfStr = cal.ToRDF();
			////////////////////////////////////

			if(!Network.Available())
			{
				WebServiceResponse err;
				err.code = -1;
				err.message = "You must be connected first.";
				return err;
			}
								  
			// Left unassigned here; both the try body and the catch assign both fields before the
			// final return.
			WebServiceResponse result;

			try 
			{
				// Eleven positional values: the credentials, the published name, the encoded
				// iCalendar and RDF text, the category name, the encoded subcategory, the region
				// and country names, the encoded description and the secure flag. Id-to-name
				// lookups happen inside the try, so a failing lookup also yields code -1.
				object[] args = new object[11] {userid, password, cal.PublishedName, Base64Encode(icsStr), Base64Encode(rdfStr), 
										CalendarEngine.Instance.Categories.Get(cal.CategoryId).Name, Base64Encode(cal.SubCategory), 
										CalendarEngine.Instance.Regions.Get(cal.RegionId).Name, 
										CalendarEngine.Instance.Regions.GetCountry(cal.CountryId).Name, Base64Encode(cal.Description),
										secure};
				result = PublishCalendar2(args);

			}
			catch(System.Exception ex)
			{
				result.code = -1;
				result.message = ex.Message;
			}

			return result;
		}

		public WebServiceResponse RemoveAttachment(string filepathhash, string filename, string calName)
		{
			if(!Network.Available())
			{
				WebServiceResponse err;
				err.code = -1;
				err.message = "You must be connected first.";
				return err;
			}
            
			WebServiceResponse result;
            
			try 
			{
				result = RemoveAttachmentRpc(userid, password, calName, filepathhash, filename);
				return result;
			}
			catch(System.Exception ex)
			{
				result.code = -1;
				result.message = ex.Message;
			}
			return result;
		}
		
		public WebServiceResponse SendAttachment(string filepathhash, string filepath, string calName)
		{
			if(!Network.Available())
			{
				WebServiceResponse err;
				err.code = -1;
				err.message = "You must be connected first.";
				return err;
			}
            
			WebServiceResponse result;
            
			try 
			{
				//	Open file for reading
				System.IO.FileStream fileStream = new System.IO.FileStream(filepath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				// The buffer is sized from the stream length, so the whole file is held in memory
				// before it is Base64-encoded.
				byte[] buff = new byte[fileStream.Length];
				fileStream.Read(buff, 0, buff.Length);
				fileStream.Close();
                
				string fn;
				// Only the part after the last backslash is sent as the name, e.g. "C:\docs\a.txt"
				// gives "a.txt"; a path with no backslash is sent as is.
				int slashPos = filepath.LastIndexOf("\\");
				if(slashPos == -1)
				{
					fn = filepath;
				}
				else
				{
					fn = filepath.Substring(slashPos+1);
				}
				// Delegates to the overload that takes already-encoded content, which repeats the
				// network check.
				result = SendAttachment(Convert.ToBase64String(buff), filepathhash, fn, calName);
			}
			catch(System.Exception ex)
			{
				result.code = -1;
				result.message = ex.Message;
			}
			return result;
		}
		
		public WebServiceResponse SendAttachment(string encodedFile, string filepathhash, string filename, string calName)
		{
			if(!Network.Available())
			{
				WebServiceResponse err;
				err.code = -1;
				err.message = "You must be connected first.";
				return err;
			}

			WebServiceResponse result;

			try 
			{
				result = PublishAttachment(userid, password, calName, filepathhash, filename, encodedFile);
				return result;
			}
			catch(System.Exception ex)
			{
				result.code = -1;
				result.message = ex.Message;
			}
			return result;
		}

		public WebServiceResponse RemoveCalendar(string calName)
		{
			if(!Network.Available())
			{
				WebServiceResponse err;
				err.code = -1;
				err.message = "You must be connected first.";
				return err;
			}
            
			WebServiceResponse result;
            
			try 
			{
				result = RemoveCalendarRpc(userid, password, calName);
				return result;
			}
			catch(System.Exception ex)
			{
				result.code = -1;
				result.message = ex.Message;
			}
			return result;
		}
		
		/// <summary>
		/// Send the list of shared subscription calendars to the server
		/// </summary>
		/// <returns></returns>
		public WebServiceResponse SendSubscriptionList()
		{
			if(!Network.Available())
			{
				WebServiceResponse err;
				err.code = -1;
				err.message = "You must be connected first.";
				return err;
			}
            
			WebServiceResponse result;
            
			try 
			{
				///////////////////////////////////////////
				//	Clear entries
				result = ClearSubscribedCalendarsRpc(userid, password);
				// Any nonzero code stops the run and is returned unchanged.
				if(result.code != 0)
					return result;

				//////////////////////////////////
				//	Add all subscription calendars
				foreach(ICGroup g in CalendarEngine.Instance.Groups)
				{
					foreach(ICCalendar c in g.Calendars)
					{
						// Sends only calendars that are both subscribed and marked for sharing,
						// with name, location and description Base64-encoded.
						if(c.Subscribed && c.ShareSubscribed)
						{
							result = AddSubscribedCalendarRpc(userid, password, Base64Encode(c.Name), Base64Encode(c.SubscribedLocation), Base64Encode(c.Description), c.AuthenticationRequired);

							if(result.code != 0)
								return result;
						}
					}
				}

				// With no qualifying calendars, this returns the response from the clear call.
				return result;
			}
			catch(System.Exception ex)
			{
				result.code = -1;
				result.message = ex.Message;
			}
			return result;
		}
        

		/////////////////////////
		//	The RPC methods
		/////////////////////////
		[XmlRpcMethod] 
		public WebServiceResponse PublishCalendar(string username, string password, string calendarName, string icsString, string encodedRdfString)                
		{
			object[] args = new object[5] {username, password, calendarName, icsString, encodedRdfString};
			return (WebServiceResponse)Invoke("PublishCalendar", args);
		}

		[XmlRpcMethod] 
		public WebServiceResponse PublishSecureCalendar(string username, string password, string calendarName, string icsString, string encodedRdfString)                
		{
			object[] args = new object[5] {username, password, calendarName, icsString, encodedRdfString};
			return (WebServiceResponse)Invoke("PublishSecureCalendar", args);
		}

		[XmlRpcMethod] 
		public WebServiceResponse PublishCalendar2(object[] args)
		{
			// Forwards an array that the caller built, so its length and order are not checked
			// here.
			return (WebServiceResponse)Invoke("PublishCalendar2", args);
		}

		[XmlRpcMethod] 
		public WebServiceResponse PublishAttachment(string username, string password, string calendarName, string filepathhash, string base64filename, string base64)                
		{
			object[] args = new object[6] {username, password, calendarName, filepathhash, base64filename, base64};
			return (WebServiceResponse)Invoke("PublishAttachment", args);
		}

		[XmlRpcMethod] 
		public WebServiceResponse RemoveAttachmentRpc(string username, string password, string calendarName, string filepathhash, string filename)				
		{
			object[] args = new object[5] {username, password, calendarName, filename, filepathhash};
			return (WebServiceResponse)Invoke("RemoveAttachmentRpc", args);
		}

		[XmlRpcMethod] 
		public WebServiceResponse RemoveCalendarRpc(string username, string password, string calendarName)
		{
			object[] args = new object[3] {username, password, calendarName};
			return (WebServiceResponse)Invoke("RemoveCalendarRpc", args);
		}

		[XmlRpcMethod] 
		public WebServiceResponse ClearSubscribedCalendarsRpc(string username, string password)
		{
			object[] args = new object[2] {username, password};
			return (WebServiceResponse)Invoke("ClearSubscribedCalendarsRpc", args);
		}

		[XmlRpcMethod] 
		public WebServiceResponse AddSubscribedCalendarRpc(string username, string password, string calendarName, string calendarUri, string calendarDescription, bool secure)
		{
			// The flag is sent as the integer 1 or 0 rather than as a boolean.
			object[] args = new object[6] {username, password, calendarName, calendarUri, calendarDescription, (secure ? 1 : 0)};
			return (WebServiceResponse)Invoke("AddSubscribedCalendarRpc", args);
		}
	}


}
