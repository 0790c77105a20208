using System;
using Microsoft.Win32;
using PDDirectLib;
using Renrero.Shared.Diagnostics;
using Renrero.Shared.Utilities;

namespace Renrero.SyncEngine
{
	/// <summary>
	/// The conduit's view of the HotSync in progress: which handheld database it syncs, the sync type, and the
	/// record-id utility. One per sync: Dispose drops it, so the next sync reads HotSync's information anew.
	/// </summary>
	public class Control : IDisposable
	{
		private static Control instance;
		private PDHotsyncInfo hsInfo;
		private PDUtility utility;
		private string db;

		private Control()
		{
			// The log level set with LogLevel.exe.
			Log.SetLogLevel(Registry.CurrentUser, Constants.PalmSyncRegistry);
			hsInfo = new PDHotsyncInfoClass();
			utility = new PDUtilityClass();
			db = new PDCondMgrClass().CreatorIDToString(hsInfo.CreatorID);
		}

		public static Control Instance()
		{
			if (instance == null)
				instance = new Control();
			return instance;
		}

		/// <summary>The creator id of the conduit HotSync runs: "date" (calendar) or "addr" (contacts).</summary>
		public string DB
		{
			get { return db; }
		}

		public PDHotsyncInfo HSInfo
		{
			get { return hsInfo; }
		}

		public PDUtility Utility
		{
			get { return utility; }
		}

		public ESyncTypes GetSyncType()
		{
			return hsInfo.SyncType;
		}

		public void SetLastSyncDateInRegistry()
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Constants.LastSync))
				key.SetValue("palm", DateTime.Now.ToString());
		}

		public void Dispose()
		{
			instance = null;
		}
	}
}
