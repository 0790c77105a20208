// Stand-in for Palm Desktop's COM library PDDirectLib (interop assembly Interop.PDDirectLib): record ids, the
// interface a conduit implements and its enums, opening the handheld's databases, the sync in progress
// (PDHotsyncInfo, set by the HotSync host stand-in), the conduit manager (conduits kept in the registry, as
// HotSync keeps them) and the HotSync Manager utility (its running state and a sync in progress, in the registry).
using System;
using System.Collections;
using System.Reflection;
using Microsoft.Win32;
using PDStandardLib;

namespace PDDirectLib
{
	public enum EPDDirectErrors
	{
		PD_E_NORAISE_NO_MATCH = unchecked((int)0x80042019), PD_E_NORAISE_ILLEGAL_STATE = unchecked((int)0x8004201F),
		kPDDirectErrorRecordNotFound = unchecked((int)0x80042001), kPDDirectErrorDestinationReadonly = unchecked((int)0x80042002),
		mmts_kErrRecordDeleted = unchecked((int)0x80042003), mmts_kErrCookieFileEntryNotFound = unchecked((int)0x80042004)
	}

	public class PDUtility
	{
		public string RecordIdToString(object id) { return id == null ? null : Convert.ToString(id); }
		public object StringToRecordId(string id) { int n; return int.TryParse(id, out n) ? (object)n : null; }
	}
	public class PDUtilityClass : PDUtility { }

	public enum EGetConduitInfo { GCI_DEFAULT_DISPLAY_STRING, GCI_DISABLES_MASK, GCI_DESIRED_MFC_VERSION, GCI_DESIRED_API_VERSION }
	public enum ESyncTypes { SYNC_TYPE_NONE, eSyncFast, eSyncSlow, eHandheldToPC, eChooseCopyPCtoHandheld }
	public enum EMfcVersion { MFC_VERSION_42 }
	[Flags] public enum EAccessModes { eRead = 1, eWrite = 2, acmReadWrite = 3 }

	/// <summary>What HotSync calls on a conduit.</summary>
	public interface IPDClientNotify
	{
		void CfgConduit(int creatorId, int userId, string userName, string pathName, ref int syncPerm, ref int syncTemp, ref int syncNew, ref int syncPref);
		void ConfigureConduit(string pPathName, string pRegistry, ref int syncPref, ref int syncType);
		object GetConduitInfo(EGetConduitInfo infoType, int dwCreatorId, int dwUserId, string bstrUserName);
		bool BeginProcess();
	}

	/// <summary>The sync in progress: its type, the creator id of the conduit run and the HotSync version.</summary>
	public class PDHotsyncInfo
	{
		/// <summary>Set by the HotSync host before it calls a conduit.</summary>
		public static PDHotsyncInfo Current = new PDHotsyncInfo();
		public ESyncTypes SyncType;
		public int CreatorID;
		public string Version = "stand-in";
	}
	public class PDHotsyncInfoClass : PDHotsyncInfo
	{
		public PDHotsyncInfoClass() { SyncType = Current.SyncType; CreatorID = Current.CreatorID; Version = Current.Version; }
	}

	/// <summary>Opens a database of the handheld (Handheld.DataFile): "DatebookDB" or "AddressDB".</summary>
	public class PDDatabaseQuery
	{
		public object OpenRecordDatabase(string db, string progId, EAccessModes mode)
		{
			if (Handheld.DataFile == null)
				throw new System.Runtime.InteropServices.COMException("no handheld connected", (int)EPDDirectErrors.PD_E_NORAISE_NO_MATCH);
			RecordAdapter adapter;
			if (db == "DatebookDB") adapter = new PDDateBookDbHHRecordAdapter2Class();
			else if (db == "AddressDB") adapter = new PDAddressDbHHRecordAdapterClass();
			else throw new System.Runtime.InteropServices.COMException("no database " + db, (int)EPDDirectErrors.PD_E_NORAISE_NO_MATCH);
			return adapter;
		}
	}
	public class PDDatabaseQueryClass : PDDatabaseQuery { }

	public class PDCondMgr
	{
		/// <summary>Where the conduits are registered, one subkey per creator id.</summary>
		public const string Conduits = @"Software\U.S. Robotics\Pilot Desktop\Conduits";
		// A creator id is four characters packed into an int, first character highest.
		public int StringToCreatorID(string id)
		{
			int value = 0;
			foreach (char c in id) value = (value << 8) | (c & 0xFF);
			return value;
		}
		public string CreatorIDToString(int id)
		{
			char[] chars = new char[4];
			for (int i = 3; i >= 0; i--, id >>= 8) chars[i] = (char)(id & 0xFF);
			return new string(chars);
		}
		public void RegisterConduit(PDConduitInfo info)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Conduits + "\\" + CreatorIDToString(info.CreatorID)))
				foreach (FieldInfo f in typeof(PDConduitInfo).GetFields())
					if (f.GetValue(info) != null) key.SetValue(f.Name, f.GetValue(info));
		}
		public void UnregisterConduit(int creatorID)
		{
			GetConduitInfo(creatorID);
			Registry.CurrentUser.DeleteSubKeyTree(Conduits + "\\" + CreatorIDToString(creatorID));
		}
		public object GetConduitInfo(int creatorID)
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Conduits + "\\" + CreatorIDToString(creatorID)))
			{
				if (key == null)
					throw new System.Runtime.InteropServices.COMException("no such conduit", (int)EPDDirectErrors.PD_E_NORAISE_NO_MATCH);
				PDConduitInfo info = new PDConduitInfoClass();
				// A value not set reads as COM gives it: "" or 0.
				foreach (FieldInfo f in typeof(PDConduitInfo).GetFields())
					f.SetValue(info, Convert.ChangeType(key.GetValue(f.Name, f.FieldType == typeof(string) ? "" : (object)0), f.FieldType));
				return info;
			}
		}
	}
	public class PDCondMgrClass : PDCondMgr { }

	/// <summary>
	/// The HotSync Manager's state, kept in the registry: "Running" (started, stopped) and "SyncInProgress" (set by the
	/// HotSync host during a sync).
	/// </summary>
	public class PDHotSyncUtility
	{
		public const string State = @"Software\U.S. Robotics\Pilot Desktop\HotSync";
		static bool Get(string name) { using (RegistryKey key = Registry.CurrentUser.CreateSubKey(State)) return Convert.ToString(key.GetValue(name)) == "True"; }
		public static void Set(string name, bool value) { using (RegistryKey key = Registry.CurrentUser.CreateSubKey(State)) key.SetValue(name, value.ToString()); }
		public bool IsSyncInProgress() { return Get("SyncInProgress"); }
		public void RefreshConduitInfo() { }
		public void RestartHotSyncMgr(int flags) { Set("Running", true); }
		public void StartHotSyncMgr(int flags) { Set("Running", true); }
		public void TerminateHotSyncMgr() { Set("Running", false); }
		public void LaunchCustomDlg() { }
	}
	public class PDHotSyncUtilityClass : PDHotSyncUtility { }
}
