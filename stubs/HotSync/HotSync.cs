// Stand-in for the Palm HotSync Manager (HotSync.exe), the host program that loads the registered conduits and
// runs them against a handheld. No cradle here: the handheld is a data file (see stubs/PalmDesktop).
//   HotSync.exe -setup DIR      installs Palm Desktop's HotSync in DIR (a copy of itself) and records its path
//                               (HotSyncPath), as Palm Desktop's setup does
//   HotSync.exe -handheld FILE [-type eSyncFast|eSyncSlow|eHandheldToPC|eChooseCopyPCtoHandheld] [-configure]
//               [-conduit date]  a HotSync with the handheld FILE: each registered conduit (or only the one named)
//                               is created from the class its COM registration names, asked for its name, configured
//                               with -configure (its settings dialog chooses the sync type; the one it returns as
//                               permanent is kept), then run (BeginProcess) with the type of -type, else the one
//                               its settings dialog chose (the kept permanent one, at first eSyncFast)
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using PDDirectLib;
using PDStandardLib;

class HotSync
{
	const string Core = @"Software\U.S. Robotics\Pilot Desktop\Core";
	/// <summary>The permanent sync type of each conduit, by creator id, as its settings dialog last returned it.</summary>
	const string SyncTypes = @"Software\U.S. Robotics\Pilot Desktop\HotSync\SyncTypes";

	static int Main(string[] args)
	{
		string handheld = null, only = null, type = null;
		bool configure = false;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "-setup") return Setup(args[++i]);
			else if (args[i] == "-handheld") handheld = Path.GetFullPath(args[++i]);
			else if (args[i] == "-type") type = args[++i];
			else if (args[i] == "-conduit") only = args[++i];
			else if (args[i] == "-configure") configure = true;
		}
		if (handheld == null)
		{
			Console.Error.WriteLine("usage: HotSync.exe -setup DIR | -handheld FILE [-type SYNCTYPE] [-configure] [-conduit ID]");
			return 2;
		}
		Handheld.DataFile = handheld;
		PDCondMgr manager = new PDCondMgrClass();
		PDHotSyncUtility.Set("SyncInProgress", true);
		try
		{
			using (RegistryKey conduits = Registry.CurrentUser.OpenSubKey(PDCondMgr.Conduits))
				foreach (string id in conduits == null ? new string[0] : conduits.GetSubKeyNames())
				{
					if (only != null && id != only)
						continue;
					PDConduitInfo info = (PDConduitInfo)manager.GetConduitInfo(manager.StringToCreatorID(id));
					IPDClientNotify conduit = Create(info.COMClassID);
					if (conduit == null)
					{
						Console.WriteLine(id + ": " + info.COMClassID + " is not registered");
						continue;
					}
					Console.WriteLine(id + ": " + info.DisplayName + " (" + conduit.GetConduitInfo(EGetConduitInfo.GCI_DEFAULT_DISPLAY_STRING, info.CreatorID, 0, Environment.UserName) + ")");
					using (RegistryKey kept = Registry.CurrentUser.CreateSubKey(SyncTypes))
					{
						int perm = (int)kept.GetValue(id, (int)ESyncTypes.eSyncFast);
						int now = type == null ? perm : (int)Enum.Parse(typeof(ESyncTypes), type);
						if (configure)
						{
							int temp = now, pref = 0;
							conduit.CfgConduit(info.CreatorID, 0, Environment.UserName, Path.GetDirectoryName(handheld), ref perm, ref temp, ref now, ref pref);
							kept.SetValue(id, perm);
						}
						PDHotsyncInfo.Current = new PDHotsyncInfo();
						PDHotsyncInfo.Current.SyncType = (ESyncTypes)now;
						PDHotsyncInfo.Current.CreatorID = info.CreatorID;
						conduit.BeginProcess();
						Console.WriteLine(id + ": " + (ESyncTypes)now + " done");
					}
				}
			RecordAdapter dateBook = (RecordAdapter)new PDDatabaseQueryClass().OpenRecordDatabase("DatebookDB", "PDStandard.PDDateBookDbHHRecordAdapter2", EAccessModes.eRead);
			Console.WriteLine("handheld DateBook: " + dateBook.RecordCount + " records");
			return 0;
		}
		finally
		{
			PDHotSyncUtility.Set("SyncInProgress", false);
		}
	}

	/// <summary>The conduit's class as regasm registered its ProgID (HKEY_CLASSES_ROOT): assembly path and type name.</summary>
	static IPDClientNotify Create(string progId)
	{
		using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(progId))
			return key == null ? null : (IPDClientNotify)Assembly.LoadFrom((string)key.GetValue("CodeBase")).CreateInstance((string)key.GetValue("Class"));
	}

	static int Setup(string dir)
	{
		string exe = Path.Combine(Path.GetFullPath(dir), "HotSync.exe");
		Directory.CreateDirectory(dir);
		File.Copy(Assembly.GetEntryAssembly().Location, exe, true);
		using (RegistryKey core = Registry.CurrentUser.CreateSubKey(Core))
			core.SetValue("HotSyncPath", exe);
		Console.WriteLine("HotSync installed: " + exe);
		return 0;
	}
}
