/*
 * Wraps a PDCondMgr conduit manager to register, unregister, look up and check the sync engine's
 * two conduits, one for contacts and one for the calendar. Each conduit is identified by a creator
 * string ("addr" or "date") that the manager converts to and from an int creator id, and each has
 * a fixed display name. GetConduit returns a Conduit wrapping the manager's PDConduitInfo, and the
 * two IsEqualTo checks compare such a Conduit against the expected class id, creator string,
 * display name and priority.
 */
namespace Renrero.Synchronize
{
	using System;
	using Renrero.Shared.Diagnostics;
	using Renrero.Shared.Utilities;

	using PDDirectLib;
	using PDStandardLib;

	/// <summary>
	/// Summary description for ConduitMgr.
	/// </summary>
	public class ConduitMgr
	{
		/// <summary>
		/// The sync engine conduit ID.
		/// </summary>
		public static string RenreroSyncID
		{
			get
			{
				return "Renrero.SyncEngine.CNotify";
			}
		}

		public static string EmptyID
		{
			get
			{
				return "DoNothing";
			}
		}

		public static string ContactID
		{
			get
			{
				return contactID;
			}
		}

		public static string CalendarID
		{
			get
			{
				return calendarID;
			}
		}

		public static string ContactDisplayName
		{
			get
			{
				return contactDisplayName;
			}
		}
		public static string CalendarDisplayName
		{
			get
			{
				return calendarDisplayName;
			}
		}
		/// <summary>
		/// The currently used conduit manager.
		/// </summary>
		private PDCondMgr condMgr;


		/// <summary>
		/// Used to check if the conduit exists.
		/// </summary>
		PDDirectLib.EPDDirectErrors error;

		// Conduit IDs for Renrero Conduit
		const string contactID="addr";
		const string calendarID="date";

		// Diaplay name for the conduit in Sync Control Panel
		const string contactDisplayName="eventSherpa Contacts";
		const string calendarDisplayName="eventSherpa Palm Calendar";

		public ConduitMgr()
		{
			this.condMgr = new PDCondMgrClass();
		}

		public int StringToCreatorID(string conduitID)
		{
			return this.condMgr.StringToCreatorID(conduitID);
		}

		public string CreatorIDToString(int creatorID)
		{
			return this.condMgr.CreatorIDToString(creatorID);
		}

		public string GetConduitDisplayName(string conduitID)
		{
		 // Maps a creator string to its display name; any other value, null included, falls
		 // through to an empty string.
		 switch(conduitID)
			{
				case contactID:
					return contactDisplayName;
	
				case calendarID:
					return calendarDisplayName;
			}
		 return "";
		}

		public void UnregisterConduit(int creatorID)
		{
			condMgr.UnregisterConduit(creatorID);
		}

		public void RegisterConduit(Conduit conduit)
		{
			// Any exception from registration is logged as a warning and not rethrown, so the
			// caller gets no sign of whether registration succeeded.
			try
			{
				this.condMgr.RegisterConduit(conduit.ConduitInfo);
			}
			catch(Exception ex)
			{
				Log.WriteLine(LogLevel.WARNING,"Error registering Conduit "+ex.Message);
			}
		}

		public Conduit GetConduit(int creatorID)
		{
			try
			{
				return new Conduit((PDConduitInfo)condMgr.GetConduitInfo(creatorID));
			}
			catch(System.Runtime.InteropServices.COMException ce)
			{
				// The COM error code is kept in the error field, which still holds the last
				// failure code after this method returns.
				error = (PDDirectLib.EPDDirectErrors)ce.ErrorCode;
				// No match and illegal state both count as no conduit and return null, so callers
				// must check for null. Any other code becomes a plain Exception whose message
				// carries only the error name.
				if(error == PDDirectLib.EPDDirectErrors.PD_E_NORAISE_NO_MATCH)
				{
					// synchronization object is invalid or no conduit exists for creatorID
					Log.WriteLine(LogLevel.ERROR," creator id is either invalid or no conduit exists for creatorid message is "+error.ToString());
					return null;
				}
				else if(error == PDDirectLib.EPDDirectErrors.PD_E_NORAISE_ILLEGAL_STATE)
				{
					// synchronization object is invalid or no conduit exists for creatorID
					Log.WriteLine(LogLevel.ERROR," creator id is either invalid or no conduit exists for creatorid message is "+error.ToString());
					return null;
				}
				else
				{
					throw new Exception(" Error getting conduit, error is "+error.ToString());
				}
			}
		}

		public bool IsEqualToSynoNorCalendar(Conduit conduit)
		{
			// All four must match: a class id equal to RenreroSyncID, a creator id that converts
			// to "date", the calendar display name, and priority 2. The first mismatch returns
			// false, and a null ClassID or DisplayName throws NullReferenceException instead.
			if(conduit.ClassID.Equals(RenreroSyncID) == false)
			{
				return false;
			}
			if(this.condMgr.CreatorIDToString(conduit.CreatorID).Equals(calendarID)==false)
			{
				return false;
			}
			if(conduit.DisplayName.Equals(calendarDisplayName) == false)
			{
				return false;
			}
			if(conduit.Priority != 2)
			{
				return false;
			}
			return true;
		}

		public bool IsEqualToSynoNorContact(Conduit conduit)
		{
			// Same four checks as the calendar test, except the creator id must convert to "addr"
			// and the display name must be the contacts one.
			if(conduit.ClassID.Equals(RenreroSyncID) == false)
			{
				return false;
			}
			if(this.condMgr.CreatorIDToString(conduit.CreatorID).Equals(contactID)==false)
			{
				return false;
			}
			if(conduit.DisplayName.Equals(contactDisplayName) == false)
			{
				return false;
			}
			if(conduit.Priority != 2)
			{
				return false;
			}
			return true;
		}
	}
}
