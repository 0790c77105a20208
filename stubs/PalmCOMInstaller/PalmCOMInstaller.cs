// Stand-in for Palm's PalmCOMInstaller.exe, which the conduit installer (Renrero.Synchronize InstallConduit) starts from its own
// folder (or -p) to install Palm Desktop's COM libraries into the HotSync folder: it copies the stand-ins of those
// libraries (Interop.PDStandardLib.dll, Interop.PDDirectLib.dll, beside it) there as ComStandard.dll and
// ComDirect.dll, which regsvr32 then registers. Its silent flags (-s -a -s) are accepted: it asks nothing.
using System;
using System.IO;
using Microsoft.Win32;

class PalmCOMInstaller
{
	static int Main()
	{
		RegistryKey core = Registry.CurrentUser.OpenSubKey(@"Software\U.S. Robotics\Pilot Desktop\Core");
		string hotSync = core == null ? null : core.GetValue("HotSyncPath") as string;
		if (hotSync == null)
		{
			Console.Error.WriteLine("PalmCOMInstaller: HotSync is not installed");
			return 1;
		}
		// Started by a Windows path (folder\PalmCOMInstaller.exe), its own location keeps the backslash.
		string from = Path.GetDirectoryName(typeof(PalmCOMInstaller).Assembly.Location.Replace('\\', '/')), to = Path.GetDirectoryName(hotSync);
		File.Copy(Path.Combine(from, "Interop.PDStandardLib.dll"), Path.Combine(to, "ComStandard.dll"), true);
		File.Copy(Path.Combine(from, "Interop.PDDirectLib.dll"), Path.Combine(to, "ComDirect.dll"), true);
		return 0;
	}
}
