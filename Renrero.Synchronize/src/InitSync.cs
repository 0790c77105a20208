using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections;
using Microsoft.Win32.SafeHandles;
using Microsoft.Win32;
using PDStandardLib;
using PDDirectLib;
using Renrero.Shared;
using Renrero.Shared.Diagnostics;
using Renrero.Shared.Utilities;

namespace Renrero.Synchronize
{
	/// <summary>
	/// This class provides many of the resources needed to perform synchronization
	/// between eventSherpa and the Palm
	/// </summary>
	public class InitSync
	{
		public const string startSyncMsg = "eventSherpa has been setup to synchronize with your Palm Pilot.  Please " +
			"press the hot sync button on your Palm Pilot cradle at any time to synchronize your calendar information " +
			"with eventSherpa. If eventSherpa is not your default Synchronization application, then your default " +
			"application will be restored when the software is closed.";
		public const string newPalmCalendarMsg = "A calendar called Palm has been created in your list of calendars." +
			"  This calendar will be synchronized with the Palm DateBook whenever you synchronize eventSherpa with the Palm.";
		
		Conduit oldConduit; //stores conduit other than eventSherpa. Used to restore old conduit
		Conduit conduit;
		ConduitMgr condMgr;
		PDHotSyncUtility hsUtility;
		EPDDirectErrors error;
		Hashtable oldConduits;
		Hashtable registeredConduits;
		bool timeCueIsDefault;
		bool wasHotSyncRunning;
		/// <summary>
		/// Flag indicating if the calendar conduit is registered
		/// </summary>
		public bool CalendarRegistered
		{
			get{return registeredConduits.Contains(ConduitMgr.CalendarID);}
		}
		/// <summary>
		/// Queries to see whether eventSherpa is the default sync application
		/// </summary>
		public bool SherpaIsDefault
		{
			get{return timeCueIsDefault;}
			set
			{
				// The registry is written only when the value actually changes, so setting the
				// same value again costs nothing.
				if (timeCueIsDefault != value)
				{
					SaveDefaultSyncPreference(value);
					timeCueIsDefault = value;
				}
			}
		}
		/// <summary>
		/// Indicates whether or not the Palm HotSync manager has been started
		/// </summary>
		public bool WasHotSyncRunning
		{
			get{return wasHotSyncRunning;}
			set{wasHotSyncRunning = value;}
		}
		/// <summary>
		/// Default ctor
		/// </summary>
		public InitSync()
		{
			// Construction fails only when neither the handheld software nor the conduit software
			// is installed; either one alone is enough to continue.
			if(!InstallConduit.IsPalmInstalled() && !InstallConduit.IsConduitSoftwareInstalled())
			{
				Log.WriteLine(LogLevel.ERROR, "Attempted to construct InitSync when palm not installed");
				throw new Exception("Attempted to construct InitSync when palm not installed");
				
			}
			
			oldConduits = new Hashtable();
			registeredConduits = new Hashtable();
			conduit = new Conduit();
			oldConduit = new Conduit();
			condMgr = new ConduitMgr();
			hsUtility = new PDHotSyncUtilityClass();
			// The preference is read once here, and later changes go through SherpaIsDefault so
			// the registry and the field stay in step.
			timeCueIsDefault = GetDefaultSyncPreference();
		}
		/// <summary>
		/// Determines if a hot sync is in progress 
		/// </summary>
		/// <returns>true if HotSync is running; false otherwise</returns>
		public bool IsSyncInProgress()
		{
			return hsUtility.IsSyncInProgress();
		}

		/// <summary>
		/// Refreshes the conduit information in the Palm HotSync manager
		/// </summary>
		public void RefreshConduitInfo()
		{
			hsUtility.RefreshConduitInfo();
		}

		/// <summary>
		/// Restarts the Palm HotSync manager.  Used to refresh the hotsync manager's
		/// conduit registry
		/// </summary>
		public void RestartHotSyncManager()
		{
			hsUtility.RestartHotSyncMgr(0);
			hsUtility.RefreshConduitInfo();
		}

		/// <summary>
		/// Starts up the Palm HotSync manager
		/// </summary>
		public void StartHotSyncManager()
		{
			hsUtility.StartHotSyncMgr(0);
		}
		/// <summary>
		/// Shuts down the Palm HotSync manager
		/// </summary>
		public void TerminateHotSyncManager()
		{
			hsUtility.TerminateHotSyncMgr();
		}
		
		/// <summary>
		/// Displays a dialog with the message, "Please press the HotSync button..."
		/// </summary>
		public void ShowStartFromCradleMsg(string msg)
		{
			SMessageBox.Show(msg, "Palm HotSync", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// This function launches a dialog, which allows a user to hot sync manually.
		/// Used for PalmV35 which does not use USB in 98se.  If a sync is in progress,
		/// a dialog is launch. 
		/// WARNING: Choosing a custom sync after a sync has been 
		/// issued incorrectly roll the Palm back to its last sync state.
		/// </summary>
		public void LaunchCustomDialog()
		{
			hsUtility.LaunchCustomDlg();
		}

		/// <summary>
		/// Unregisters the synonor conduits in the Palm HotSync Manager and restores the
		/// user to the state before eventSherpa was installed.
		/// </summary>
		public bool UnRegisterSynoNorConduits()
		{
			if(!UnRegisterCalendarConduit())
			{
				return false;
			}
			if(!UnRegisterContactsConduit())
			{
				return false;
			}
			return true;
		}

		public bool UnRegisterCalendarConduit()
		{
			if(IsCalendarConduitRegistered())
			{
				if(UnRegisterConduit(ConduitMgr.CalendarID))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return true;
			}
		}
		public bool UnRegisterContactsConduit()
		{
			if(IsContactConduitRegistered())
			{
				if(UnRegisterConduit(ConduitMgr.ContactID))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return true;
			}
		}

		private bool UnRegisterConduit(string conduitID)
		{
			int creatorID;
			try
			{
				creatorID = condMgr.StringToCreatorID(conduitID);
				condMgr.UnregisterConduit(creatorID);
				if (registeredConduits.Contains(conduitID))
				{
					registeredConduits.Remove(conduitID);
				}
				// Look to see if there is an old conduit to replace
				if (oldConduits.Contains(conduitID))
				{
					// Retrieve the old conduit from the hash table and remove it from the hash table.
					oldConduit = (Conduit) oldConduits[conduitID];
					oldConduits.Remove(conduitID);
					
					// Re-register the old conduit with the Palm HotSync Manager.
					condMgr.RegisterConduit(oldConduit);
					hsUtility.RefreshConduitInfo();
				
					// Delete the conduit from the Registry
					if (!oldConduit.DeleteConduitFromRegistry())
					{
						Log.WriteLine(LogLevel.ERROR, "failed to delete old conduit from registry ");
					}
				}

				return true;
			}
			catch(COMException e)
			{
				error = (EPDDirectErrors)e.ErrorCode;
				// A deleted record or a missing cookie-file entry is reported as a plain failure;
				// any other handheld error is rethrown as a general exception.
				if(((int)error== (int)EPDDirectErrors.mmts_kErrRecordDeleted) ||
					((int)error== (int) EPDDirectErrors.mmts_kErrCookieFileEntryNotFound))
				{
					return false;
				}
				else
				{
					throw new Exception(" error getting conduit information Palm error message is " + error.ToString());

				}

			}
		}		

		/// <summary>
		/// Registers eventSherpa's two conduits in the palm HotSync manager
		/// </summary>
		/// <returns>true if registration was successful; false otherwise</returns>
		public bool RegisterSynoNorConduits(Hashtable conduitsToRegister)
		{
			// When eventSherpa is the default, the requested set is ignored and both conduits are
			// registered.
			if(SherpaIsDefault)
			{
				return RegisterSynoNorConduits();
			}
			// If the calendar is not requested, only the contact conduit is registered when it
			// is requested.
			if (conduitsToRegister.Contains(ConduitMgr.CalendarID))
			{
				if(!RegisterCalendarConduit())
				{
					return false;
				}
			}
			else
			{
				return !conduitsToRegister.Contains(ConduitMgr.ContactID) || RegisterContactConduit();
			}
			if (conduitsToRegister.Contains(ConduitMgr.ContactID))
			{
				if(!RegisterContactConduit())
				{
					return false;
				}
			}
			else
			{
				return true;
			}
			return true;
		}

		/// <summary>
		/// Registers eventSherpa's two conduits in the palm HotSync manager
		/// </summary>
		/// <returns>true if registration was successful; false otherwise</returns>
		public bool RegisterSynoNorConduits()
		{
			if(!RegisterCalendarConduit())
			{
				return false;
			}
			if(!RegisterContactConduit())
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Registers eventSherpa's Calendar conduit in the palm HotSync manager
		/// </summary>
		/// <returns>true if registration was successful; false otherwise</returns>
		public bool RegisterCalendarConduit()
		{
			return RegisterConduit(ConduitMgr.CalendarID);
		}
		public bool RegisterContactConduit()
		{
			return RegisterConduit(ConduitMgr.ContactID);
		}

		private bool RegisterConduit(string conduitID)
		{
			int creatorID;
			EPDDirectErrors thisError;
			
			try
			{
				// Get the creator id of the conduit from its sync id string.
				creatorID = condMgr.StringToCreatorID(conduitID);

				// A creator id of zero means the sync id string could not be turned into a creator
				// id, so nothing is registered.
				if (creatorID == 0)
				{
					Log.WriteLine(LogLevel.ERROR, " CreatorID " + creatorID + " is invalid ");
					return false;
				}

				//Try getting the old conduit before registering a new one
				oldConduit = condMgr.GetConduit(creatorID);

				// If there is an existing conduit, save that old conduit in the old conduit hash table
				// if not already saved; next, delete the old conduit.
				if (oldConduit != null)
				{
					// Only the first conduit found for an id is kept as the backup, so registering
					// again does not overwrite the user's original conduit with eventSherpa's own.
					if(!oldConduits.Contains(conduitID))
					{
						oldConduits.Add(conduitID, oldConduit);
						if(!oldConduit.SaveConduitToRegistry())
						{
							Log.WriteLine(LogLevel.ERROR, " save old conduit to registry ");
						}
					}
					// The existing conduit is unregistered before the new one is registered under
					// the same creator id.
					condMgr.UnregisterConduit(creatorID);
				}

				// Assign new property values to the conduit that is to be restored
				// or created in the event no conduit was found
				conduit = new Conduit(creatorID,
					condMgr.GetConduitDisplayName(conduitID),
					2, ConduitMgr.RenreroSyncID);

				// The table keeps the first conduit object added for an id, even though a new one
				// is built and registered on every call.
				if (!registeredConduits.Contains(conduitID))
				{
					registeredConduits.Add(conduitID, conduit);
				}

				condMgr.RegisterConduit(conduit);

				hsUtility.RefreshConduitInfo();		
				// Success is reported only after the HotSync manager has refreshed its conduit
				// list.
				return true; //to the overloaded Register method relying on this method
			}
			catch(COMException e)
			{
				thisError = (EPDDirectErrors)e.ErrorCode;	
				throw new Exception(" error using conduit access method Palm error message is " + thisError.ToString());

			}
		}
		
		/// <summary>
		/// Determines if eventSherpa's calendar conduit has been registered
		/// </summary>
		/// <returns>true if calendar conduit has been registered; false otherwise</returns>
		public bool IsCalendarConduitRegistered()
		{
			Conduit cond;
			try
			{
				cond = condMgr.GetConduit(condMgr.StringToCreatorID(ConduitMgr.CalendarID));
				if(cond != null)
				{
					// A conduit under the same creator id counts as eventSherpa's only if both its
					// display name and its settings match.
					if (cond.DisplayName.Equals(ConduitMgr.CalendarDisplayName))
					{
						return condMgr.IsEqualToSynoNorCalendar(cond);
					}
				}
				return false;
			}
			catch(COMException e)
			{
				EPDDirectErrors thisError = (EPDDirectErrors)e.ErrorCode;
				return false;
			}
		}
		/// <summary>
		/// Determines if eventSherpa's contact conduit has been registered
		/// </summary>
		/// <returns>true if contact conduit has been registered; false otherwise</returns>
		public bool IsContactConduitRegistered()
		{
			Conduit cond = condMgr.GetConduit(condMgr.StringToCreatorID(ConduitMgr.ContactID));
			if(cond != null)
			{
				if (cond.DisplayName.Equals(ConduitMgr.ContactDisplayName))
				{
					return condMgr.IsEqualToSynoNorContact(cond);
				}
			}
			return false;
		}
		/// <summary>
		/// Determines if both eventSherpa conduits installed
		/// </summary>
		/// <returns>true if both conduits have been installed; false otherwise</returns>
		public bool AreSynoNorConduitsRegistered()
		{
			if(!IsCalendarConduitRegistered())
			{
				return false;
			}
			if(!IsContactConduitRegistered())
			{
				return false;
			}
			return true;
		}

		public void SaveDefaultSyncPreference(bool v)
		{
			try
			{
    			RegistryKey reg = Registry.CurrentUser.OpenSubKey(
					"Software\\Renrero\\Sherpa\\palmCalendar\\AlwaysSyncWithSherpa",true);

				if(reg == null)
				{
					reg = Registry.CurrentUser.CreateSubKey(
						"Software\\Renrero\\Sherpa\\palmCalendar\\AlwaysSyncWithSherpa");
				}
			
				// The bool is stored as a string value, which GetDefaultSyncPreference reads back
				// through bool.Parse.
				reg.SetValue("AlwaysSyncWithSherpa", v);
				
			}  
			catch (Exception e)  
			{
				Log.WriteLine(LogLevel.ERROR, "Exception raised examining registry: " +
					e.Message);
			} 
		}

		public bool GetDefaultSyncPreference()
		{
			try
			{
    			RegistryKey reg = Registry.CurrentUser.OpenSubKey(
					"Software\\Renrero\\Sherpa\\palmCalendar\\AlwaysSyncWithSherpa");
			
				if(reg != null)
				{
					object v = reg.GetValue("AlwaysSyncWithSherpa");
			
					// A missing value or one of any non-string type falls back to false.
					if(v is string)
					{
						return bool.Parse((string)v);
					}
				}
				return false;
			}  
			catch (Exception e)  
			{
				Log.WriteLine(LogLevel.ERROR, "Exception raised examining registry: " +
					e.Message);
				return false;
			}
		}

		public bool DoesBackupConduitExist()
		{
			return UseRegistry.DoesSubKeyExist(UseRegistry.KeyType.CURRENT_USER, 
				"Software\\Renrero\\synoNor\\palmCalendar\\oldconduit");
		}

		public bool RestoreBackUpConduit(bool isHotSyncRunning)
		{
			Conduit newConduit = new Conduit();

			if(!newConduit.GetConduitFromRegistry())
			{
				Log.WriteLine(LogLevel.ERROR, "Failed to retrieve conduit from registry");
				return false;
			}

			// The HotSync manager is started only if it was not already running, and the check at
			// the end stops it only in that same case, leaving the caller's state as it was.
			if(!isHotSyncRunning)
			{
				StartHotSyncManager();
			}
			
			Conduit temp = condMgr.GetConduit(newConduit.CreatorID);
			
			// Any conduit now under that creator id is removed first, so the backup replaces it.
			if(temp != null)
			{
				condMgr.UnregisterConduit(newConduit.CreatorID);
			}
			
			condMgr.RegisterConduit(newConduit);
			hsUtility.RefreshConduitInfo();
			// The backup key is removed only after the restored conduit is registered, so a
			// failure partway through leaves the backup in place.
			UseRegistry.DeleteSubkeyTree(UseRegistry.KeyType.CURRENT_USER, 
				"Software\\Renrero\\synoNor\\palmCalendar\\oldconduit");
			if(!isHotSyncRunning)
			{
				TerminateHotSyncManager();
			}
			return true;
		}
	}
}
