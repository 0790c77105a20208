namespace Renrero.SyncEngine
{
	using System;
	using Renrero.Synchronize;
	using System.Windows.Forms;
	using System.Resources;
	using Renrero.Shared.Messages;

	using PDDirectLib;
	using Renrero.Shared.Diagnostics;

	public class CNotify : IPDClientNotify
	{
		private SyncForm syncForm;
		private InitSync  initSync;
		private ISyncFactory factory;

		public CNotify()
		{
			syncForm  = new SyncForm();
			initSync  = new InitSync();
		}

		/// <summary>
		/// syncPerm is overwritten only when the default box is checked; on cancel every ref value
		/// is left unchanged.
		/// </summary>
		public void CfgConduit(int creatorId, int userId, string userName, string pathName, ref int syncPerm, ref int syncTemp, ref int syncNew, ref int syncPref)
		{
			Log.WriteLine(LogLevel.TRACE, "Entered CfgConduit ");

			syncForm.SyncType = (ESyncTypes)syncPerm;
			syncForm.ShowDialog();

			if(!syncForm.Cancelled)
			{
				//Get the sync type for the current sync type , we have the
				// CfgConduit used so that customers use this conduit
				syncNew = (int)syncForm.SyncType;
				syncPref = syncForm.SyncPref;

				if(syncForm.ChkDefault.Checked)
					syncPerm = syncNew;
			}
		}

		public void ConfigureConduit(string pPathName, string pRegistry, ref int syncPref, ref int syncType)
		{
			Log.WriteLine(LogLevel.TRACE, "Entered ConfigureConduit ");

			syncForm.SyncType = (ESyncTypes)syncType;
			syncForm.ShowDialog();

			if(!syncForm.Cancelled)
			{
				//Get the sync type for the current sync type , we have the
				// CfgConduit used so that customers use this conduit
				syncType = (int)syncForm.SyncType;
				syncPref = syncForm.SyncPref;
			}
		}

		public object GetConduitInfo(EGetConduitInfo infoType, int dwCreatorId, int dwUserId, string bstrUserName)
		{
			Log.WriteLine(LogLevel.TRACE, "Entered GetConduitInfo ");

			// Any info type not handled below returns null.
			if (infoType == EGetConduitInfo.GCI_DEFAULT_DISPLAY_STRING)  // sent by the GetConduitInfo method
				return "AddressBook";
			else if (infoType == EGetConduitInfo.GCI_DISABLES_MASK)  // sent by the GetConduitInfo method
				return ESyncTypes.SYNC_TYPE_NONE;
			else if (infoType == EGetConduitInfo.GCI_DESIRED_MFC_VERSION)  // sent by the GetConduitInfo method
				return EMfcVersion.MFC_VERSION_42;
			else if (infoType == EGetConduitInfo.GCI_DESIRED_API_VERSION)
				return  4.0;

			return null;
		}

		public bool BeginProcess()
		{
			Log.WriteLine(LogLevel.STATE, "Entered BeginProcess "); 

			// IsSingleInstance is false when another process already holds the mutex, which the
			// code treats as the calendar running.
			using(Renrero.Shared.Utilities.ProgramSingleton singleton = new Renrero.Shared.Utilities.ProgramSingleton("sherpacalendarappmutex"))
			{
				Log.WriteLine(LogLevel.STATE, " Past Program Singleton "); 
				try
				{
					DateTime startSyncTime;
					int retCount;
					bool saveOK;

					startSyncTime = DateTime.Now;
					retCount = 0;
					saveOK = false;

					//if calendar not running , dont check for the last save time of calendar
					if(!singleton.IsSingleInstance)
					{
						// Asks the calendar to save before syncing, and repeats the request on
						// each retry.
						Messenger.BroadcastMessage(Messages.MSG_BEFORESYNCING, 0, 0);
						while(true)
						{
							saveOK = CheckLastSaveTimeStamp(startSyncTime);
							Log.WriteLine(LogLevel.STATE, " Past CheckLastSaveTimeStamp "); 
							if(saveOK)
								break;
							else
							{
								Messenger.BroadcastMessage(Messages.MSG_BEFORESYNCING, 0, 0);

								System.Threading.Thread.Sleep(1000);

								//check and stop endless loop
								if(retCount > 20)
								{
									Log.WriteLine(LogLevel.WARNING, " Synchronization timeout because calendar not ready to sync ");
									Messenger.BroadcastMessage(Messages.MSG_SYNCING, (int)Messages.Syncing.finishedCalendar, 0);
									return false;
								}

								retCount++;
							}
						}
					}

					// Only the calendar ("date") has a factory; the contacts conduit ("addr") has none
					// and syncs nothing.
					if(Control.Instance().DB.Equals("date"))
					{
						//send message that we are engaging in the sync
						Messenger.BroadcastMessage(Messages.MSG_SYNCING, (int)Messages.Syncing.busyCalendar, 0);

						Log.WriteLine(LogLevel.STATE, " DateBook Sync "); 
						factory = Renrero.Shared.CalendarBeans.CalendarEngine.Instance;
						factory.Adapter = new DateBookAdapter();
					}

					if(factory == null)
					{
						Log.WriteLine(LogLevel.WARNING, " Nothing to synchronize for " + Control.Instance().DB);
						Release();
						return false;
					}

					CSyncRecord syncRecord = new CSyncRecord();

					if(syncRecord.SyncRecords(factory, Control.Instance().DB))
					{
						//update the registry to reflect the date/time of last sucessful sync
						Control.Instance().SetLastSyncDateInRegistry();

						Messenger.BroadcastMessage(Messages.MSG_SYNCING, (int)Messages.Syncing.finishedCalendar, 0);
						Log.WriteLine(LogLevel.STATE, " Synchronization completed ");

					}
					else
					{
						Messenger.BroadcastMessage(Messages.MSG_SYNCING, (int)Messages.Syncing.finishedCalendar, 0);
						Log.WriteLine(LogLevel.STATE, " Synchronization was not completed ");
					}

					syncRecord.Dispose();
					syncRecord = null;

					Release();
					// Returns false on every path, whether the sync succeeded or not; the outcome
					// is reported through the broadcast messages and the log instead.
					return false;
				}
				catch(Exception e)
				{
					Log.WriteLine(LogLevel.ERROR, "Error in Begin Process " + e.Message + " stacktrace: " + e.StackTrace);
					Shared.SMessageBox.Show("Error during sync initialization: " + e.Message, "Palm Synchronization Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					Messenger.BroadcastMessage(Messages.MSG_SYNCING, (int)Messages.Syncing.finishedCalendar, 0);
					Release();
					return false;
				}
			}

		}

		/// <summary>
		/// Disposes the factory and clears it so the next BeginProcess starts without it.
		/// </summary>
		private void Release()
		{
			Control.Instance().Dispose();
			if(factory != null)
				((IDisposable)factory).Dispose();
			factory = null;
			GC.Collect();
		}

		private void InitializeComponent()
		{
			ResourceManager resources = new System.Resources.ResourceManager(typeof(CNotify));
		}

		/// <summary>
		/// Returns true only when the calendar's stored save time is later than the moment the sync
		/// started, so a save from an earlier session never counts. A missing key or value returns
		/// false, which keeps the caller waiting.
		/// </summary>
		private bool CheckLastSaveTimeStamp(DateTime startSyncTime)
		{
			Log.WriteLine(LogLevel.STATE, " Entered CheckLastSaveTimeStamp ");
			Log.Dump(); 

			bool flag;
			Microsoft.Win32.RegistryKey key;
			string s;

			flag = false;

			//read the last save time stamp in registry and provide for the correct date/time
			key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Renrero\\Sherpa\\palmCalendar\\lastSave");

			if(key == null)
				return false;

			s = (string)key.GetValue("palm");
			if (s != null)
			{
				Log.WriteLine(LogLevel.STATE, " string s is " + s);
				// Parse uses the current culture and throws on an unreadable value, which ends
				// BeginProcess through its catch block.
				DateTime lastTime = DateTime.Parse(s);
				if (lastTime > startSyncTime)
				{
					flag = true;
				}
			}

			key.Close();

			return flag;
		}
	}
}
