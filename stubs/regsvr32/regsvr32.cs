// Stand-in for Windows' regsvr32.exe, which the conduit installer (Renrero.Synchronize InstallConduit) starts to register Palm
// Desktop's COM libraries ComStandard.dll and ComDirect.dll (here the stand-ins of stubs/PalmDesktop, put in the
// HotSync folder by stubs/PalmCOMInstaller): each public class gets the ProgID the library gives it, the library's
// name less "Lib" and the class name (PDStandard.PDDateBookDbHHRecord2), under HKEY_CLASSES_ROOT with the library's
// path and, in its CLSID key, the class id. /u removes them; /s (silent) is accepted. Exit code 0 on success, errors
// on standard error.
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

class RegSvr32
{
	static int Main(string[] args)
	{
		string file = null;
		bool unregister = false;
		foreach (string arg in args)
			if (arg == "/u") unregister = true;
			else if (File.Exists(arg)) file = Path.GetFullPath(arg);
		try
		{
			foreach (Type type in Assembly.LoadFrom(file).GetExportedTypes())
				if (type.IsClass)
				{
					string progId = type.Namespace.Substring(0, type.Namespace.Length - "Lib".Length) + "." + type.Name;
					if (unregister)
						Registry.ClassesRoot.DeleteSubKeyTree(progId, false);
					else using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(progId))
					{
						key.SetValue("InprocServer32", file);
						key.CreateSubKey("CLSID").SetValue("", type.GUID.ToString("B"));
					}
				}
			return 0;
		}
		catch (Exception e)
		{
			Console.Error.WriteLine("regsvr32: " + file + ": " + e.Message);
			return 3;
		}
	}
}
