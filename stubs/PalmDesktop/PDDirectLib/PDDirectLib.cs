// Stand-in for Palm Desktop's COM library PDDirectLib (interop assembly Interop.PDDirectLib): record ids, the
// conduit manager (conduits kept in this process) and the HotSync Manager utility, which has no HotSync
// Manager behind it here: it never reports a sync in progress and starting or stopping it does nothing.
using System;
using System.Collections;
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
		public object StringToRecordId(string id) { return id == null || id.Length == 0 ? null : (object)int.Parse(id); }
	}
	public class PDUtilityClass : PDUtility { }

	public class PDCondMgr
	{
		static Hashtable conduits = new Hashtable();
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
		public void RegisterConduit(PDConduitInfo info) { conduits[info.CreatorID] = info; }
		public void UnregisterConduit(int creatorID)
		{
			if (!conduits.ContainsKey(creatorID))
				throw new System.Runtime.InteropServices.COMException("no such conduit", (int)EPDDirectErrors.PD_E_NORAISE_NO_MATCH);
			conduits.Remove(creatorID);
		}
		public object GetConduitInfo(int creatorID)
		{
			if (!conduits.ContainsKey(creatorID))
				throw new System.Runtime.InteropServices.COMException("no such conduit", (int)EPDDirectErrors.PD_E_NORAISE_NO_MATCH);
			return conduits[creatorID];
		}
	}
	public class PDCondMgrClass : PDCondMgr { }

	public class PDHotSyncUtility
	{
		public bool IsSyncInProgress() { return false; }
		public void RefreshConduitInfo() { }
		public void RestartHotSyncMgr(int flags) { }
		public void StartHotSyncMgr(int flags) { }
		public void TerminateHotSyncMgr() { }
		public void LaunchCustomDlg() { }
	}
	public class PDHotSyncUtilityClass : PDHotSyncUtility { }
}
