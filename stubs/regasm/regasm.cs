// Stand-in for the .NET Framework's regasm.exe, which the conduit installer (Renrero.Synchronize InstallConduit) starts to register
// SyncEngine.dll for COM: each public creatable class of the assembly gets its ProgID (its full name) under
// HKEY_CLASSES_ROOT, holding the assembly's path (CodeBase) and the class name, where HotSync finds the conduit.
// /u removes them; /silent is accepted. Exit code 0 on success, errors on standard error.
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

class RegAsm
{
	static int Main(string[] args)
	{
		string file = null;
		bool unregister = false;
		foreach (string arg in args)
			if (arg == "/u" || arg == "/unregister") unregister = true;
			else if (File.Exists(arg)) file = Path.GetFullPath(arg);
		try
		{
			foreach (Type type in Assembly.LoadFrom(file).GetExportedTypes())
				if (type.IsClass && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
				{
					if (unregister)
						Registry.ClassesRoot.DeleteSubKeyTree(type.FullName, false);
					else using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(type.FullName))
					{
						key.SetValue("CodeBase", file);
						key.SetValue("Class", type.FullName);
					}
				}
			return 0;
		}
		catch (Exception e)
		{
			Console.Error.WriteLine("RegAsm : error : " + e.Message);
			return 100;
		}
	}
}
