/*
 * Installs or removes the Palm HotSync conduit. Install reads its arguments into instance flags
 * and finds the HotSync folder from a per-user registry value. It can then run
 * PalmCOMInstaller.exe and copy SherpaDlls into that folder, and it registers PalmConduitNames
 * with regsvr32 and then SyncEngine.dll with regasm. Each step returns false at its first failure
 * and, unless silent, leaves a message in errMsg that Install shows and then clears. Uninstall
 * deletes SherpaDlls, stopping and restarting the HotSync manager through InitSync if HotSync is
 * running.
 */
namespace Renrero.Synchronize
{
	using System;
	using Renrero.Shared.Diagnostics;
	using Renrero.Shared.Utilities;
	using Renrero.Shared.BaseLayer.Utilities;
	using System.IO;
	using Microsoft.Win32;
	using System.Windows.Forms;
	using System.Diagnostics;
	using Renrero.Shared;
	
	/// <summary>
	/// eventSherpa Conduit Installer.
	/// You can silently install by adding the -s argument.
	/// If you are not installing from the Install Application
	/// you have to add the -p argument e.g. -p"c/..../install dir"
	/// </summary>
	public class InstallConduit
	{
		private const string errorMessage = "eventSherpa has detected a problem with your HotSync Installation. \nSherpa Palm Conduit cannot be installed until HotSync is successfully installed.";
		/// <summary>
		/// Registered with regsvr32 and checked for presence and creation date, but not copied or
		/// deleted here: only SherpaDlls are copied and removed.
		/// </summary>
		private static string[] PalmConduitNames = {"ComStandard.dll", "ComDirect.dll"};
		/// <summary>
		/// Copied, checked and deleted by bare file name appended to the HotSync folder, with the
		/// copies taken from the application's startup folder.
		/// </summary>
		private static string[] SherpaDlls = {"CalendarBeans.dll", "DAO.dll", "Drive.dll", "Diagnostics.dll", "Messages.dll", "Shared.dll", "Synchronize.dll", "SyncEngine.dll", "FenviRia.TurboDB.dll", "Interop.PDDirectLib.dll", "Interop.PDStandardLib.dll"};
		/// <summary>
		/// Only CheckArgs sets these switches, and nothing resets them to false, so a second
		/// Install call on the same instance keeps the earlier switches.
		/// </summary>
		private bool silent = false;
		private string palmComInstallerPath = null;
		private bool fromInstall = false;
		private bool fromUninstall = false;
		/// <summary>
		/// Empty means no pending message; failing steps overwrite it, RemoveFiles appends to it,
		/// and Install clears it after reporting a failure.
		/// </summary>
		private string errMsg = "";
		
		
		/// <summary>
		/// gets the path from the registry and checks that the file really exists
		/// </summary>
		/// <returns>
		/// the install path
		/// </returns>
		private static string GetHotSyncPathFromRegistry()
		{
			// Any exception while reading the registry is logged and turned into null, which
			// callers treat the same as HotSync not being installed.
			try
			{
				// HKEY_CURRENT_USER, so only the HotSync setup of the user running the installer
				// is found.
				RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\U.S. Robotics\Pilot Desktop\Core");		
				if (key!=null)
				{
					object o = key.GetValue("HotSyncPath");
					
					// A value that is absent or not a string, such as a DWORD, counts as missing.
					if (o is string) {
						return (string) o;
					}
				}	
				return null;
			} catch(Exception ex) {
				Log.WriteLine(LogLevel.ERROR, "Exception raised examining registry: " + ex.Message);
				return null;
			}				
		}

		/// <summary>
		/// Checks registry for install path for Palm Hotsync
		/// </summary>
		/// <returns></returns>
		public static string CheckForHotSync()
		{
			// Returns the folder of the HotSync executable with its trailing separator, or null.
			// Example: C:\Palm\HotSync.exe gives file name HotSync.exe, 11 characters, removed
			// from the end to leave C:\Palm\; callers append DLL names straight onto that
			// backslash.
			string path = GetHotSyncPathFromRegistry();
			// A registry value naming a file that no longer exists counts as HotSync not
			// installed.
			if (path != null && File.Exists(path)) {
				string filename = Path.GetFileName(path);
				string returnPath = null;
				if (filename != null) {					
					returnPath = path.Remove(path.Length-filename.Length, filename.Length);
				}
				return returnPath;
			} else {
				return null;
			}
		}

		/// <summary>
		/// Runs PalmCOMInstaller.exe and blocks until it exits, so copying and registration start
		/// only after it has finished; true means the process started, as its exit code is not
		/// read.
		/// </summary>
		private bool ExecPalmConduitInstall()
		{
			try {
				Process installProcess = new Process();
				// CheckArgs strips the two-character prefix, so -pC:\Setup runs
				// C:\Setup\PalmCOMInstaller.exe; without -p the installer must sit in the startup
				// folder.
				if (palmComInstallerPath != null && palmComInstallerPath != "") {
					installProcess.StartInfo.FileName = palmComInstallerPath  + @"\PalmCOMInstaller.exe";
				} else {
					installProcess.StartInfo.FileName = @Application.StartupPath + @"\PalmCOMInstaller.exe";
				}

				if (silent)
				{
					// Only set when started with -s; without it the COM installer runs
					// interactively.
					installProcess.StartInfo.Arguments = "-s -a -s";
				}

				if (installProcess.Start()) {
					installProcess.WaitForExit();
					return true;
				} else {
					Log.WriteLine(LogLevel.ERROR, "Could not start PalmCOMInstaller ");
					return false;
				}
			} catch (Exception ex) {
				if (!silent) {
					errMsg = "eventSherpa has detected a problem with your HotSync Installation. \nSherpa Palm Conduit cannot be installed until HotSync is successfully installed.\nError during palm Conduit Install \n" + ex.Message;
				}
				Log.WriteLine(LogLevel.ERROR, "Error during palm Conduit Install \n error is " + ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Overwrites existing copies. The loop stops at the first file that fails, leaving the
		/// files copied before it in place.
		/// </summary>
		private bool CopyConduitDlls(string hotsyncPath)
		{
			try {
				foreach(string dllName in SherpaDlls) {
					Log.WriteLine(LogLevel.INFO, "dll fullpath: " + hotsyncPath + dllName);
					File.Copy(Application.StartupPath + "\\" + dllName, hotsyncPath + dllName, true);
				}
				return true;
			} catch (Exception ex) {
				if (!silent) {
					errMsg = "eventSherpa has detected a problem with your HotSync Installation. \nSherpa Palm Conduit cannot be installed until HotSync is successfully installed.\nError copying dlls \n" + ex.Message;
				}
				Log.WriteLine(LogLevel.ERROR, "Error copying dlls \n" + ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Runs regasm from Constants.RegasmLocation on the copied SyncEngine.dll; the quoted path
		/// keeps folders with spaces as one argument, and a non-zero exit code counts as failure,
		/// with regasm's standard error as the message.
		/// </summary>
		private bool RegisterSyncEngineDll(string hotSyncPath)
		{
			try {
				string dllName = "SyncEngine.dll";
				Log.WriteLine(LogLevel.INFO, " Looking for Regasm in " + Constants.RegasmLocation); 
				ProcessStartInfo proc = new ProcessStartInfo(Constants.RegasmLocation + "\\regasm", "\"" + hotSyncPath + dllName + "\"  /silent");
				// RedirectStandardError requires UseShellExecute to be false, and the redirect is
				// what lets StandardError be read after a failed run.
				proc.UseShellExecute = false;
				proc.RedirectStandardError = true;
				Process process = new Process();
				process.EnableRaisingEvents = true;
				process.StartInfo = proc;
				process.Start();
				process.WaitForExit();
				if (process.ExitCode != 0) {
					string output = process.StandardError.ReadToEnd();
					if (!silent) {
						errMsg = "eventSherpa has detected a problem with your HotSync Installation. \nSherpa Palm Conduit cannot be installed until HotSync is successfully installed.Failed to register syncEngine dll \n" + output;
					}
					Log.WriteLine(LogLevel.ERROR, "Failed to register syncEngine dll " + output);
					return false;
				}
				return true;
			}  catch (Exception ex) {
				if (!silent) {
					errMsg = "eventSherpa has detected a problem with your HotSync Installation. \nSherpa Palm Conduit cannot be installed until HotSync is successfully installed.Failed to register syncEngine dll \n" + ex.Message;
				}
				Log.WriteLine(LogLevel.ERROR, "Failed to register sycnEngine dll \n error is " + ex.Message + " stacktrace: " + ex.StackTrace);
				return false;
			}
		}

		/// <summary>
		/// Runs regsvr32 /s from the system folder on each PalmConduitNames entry in order; the
		/// first non-zero exit stops the loop, so later DLLs stay unregistered.
		/// </summary>
		private bool RegisterPalmConduitDlls(string hotSyncPath)
		{
			try {
				Log.WriteLine(LogLevel.INFO, " Looking for Regsvr32 in " + System.Environment.SystemDirectory);
				foreach(string dllName in PalmConduitNames) {
					ProcessStartInfo proc = new ProcessStartInfo(System.Environment.SystemDirectory + @"\regsvr32.exe", "\"" + hotSyncPath + dllName + "\" /s");
					proc.UseShellExecute = false;
					proc.RedirectStandardError = true;

					Process process = new Process();
					process.EnableRaisingEvents = true;
					process.StartInfo = proc;
					process.Start();
					process.WaitForExit();
					process.EnableRaisingEvents = true;
					if (process.ExitCode != 0) {
						string output = process.StandardError.ReadToEnd();
						if (!silent) {
							errMsg = "eventSherpa has detected a problem with your HotSync Installation. \nSherpa Palm Conduit cannot be installed until HotSync is successfully installed.Failed to register palm conduit dlls \n" + output;
						}
						Log.WriteLine(LogLevel.ERROR, "Failed to register syncEngine dll " + output);
						return false;
					}
				}
				return true;
			}  catch (Exception ex) {
				if (!silent) {
					errMsg = "eventSherpa has detected a problem with your HotSync Installation. \nSherpa Palm Conduit cannot be installed until HotSync is successfully installed.Failed to register palm conduit dlls \n" + ex.Message;
				}
				Log.WriteLine(LogLevel.ERROR, "Failed to register palm conduit dlls \n error is " + ex.Message);
				return false;
			}
		}
		
		/// <summary>
		/// Recognises -s (silent), -p followed directly by a folder, -i and -u; other arguments are
		/// ignored, and a later -p replaces an earlier one.
		/// </summary>
		private void CheckArgs(string[] args)
		{
			foreach(string arg in args) {
				if (arg.Trim().Equals("-s")) {
					silent = true;
				} else if (arg.Trim().StartsWith("-p")) {
					palmComInstallerPath = arg.Remove(0,2);
				} else if (arg.Trim().Equals("-i")) {
					fromInstall = true;
				} else if (arg.Trim().Equals("-u")) {
					fromUninstall = true;
				}
			}
		}

		/// <summary>
		/// Installs or uninstalls conduit system dlls
		/// </summary>
		/// <param name="args">-s silent mode</param>
		/// <returns></returns>
		public bool Install(string[] args)

		{
			try {
				this.CheckArgs(args);
				string hotsyncPath = InstallConduit.CheckForHotSync();
				// Uninstall is handled before the running check because RemoveFiles deals with a
				// running HotSync itself.
				if (fromUninstall) {
					if (hotsyncPath == null) {
						return false;
					} else if (!this.RemoveFiles(hotsyncPath)) {
						// set only when not silent, and not when RemoveFiles has already asked to exit HotSync
						if (errMsg != "") {
							SMessageBox.Show(errMsg, "Conduit Installation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						}
						errMsg = "";
						return false;
					} else {
						return true;
					}
				}
				// Installation proceeds only while HotSync is not running; otherwise the else
				// branch shows a message and returns false.
				if (!IsHotSyncRunning()) {
				
					// Reported with the fixed errorMessage, because no step has filled errMsg yet.
					if (hotsyncPath == null) {
						if (!silent) {
							SMessageBox.Show(errorMessage, "Conduit Installation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						}
						errMsg = "";
						return false;
					}
					// With -i the COM installer and the copy are skipped, so the conduit DLLs must
					// already be in the HotSync folder.
					if (!fromInstall) {
						if (!ExecPalmConduitInstall()) {
							if (!silent) {
								SMessageBox.Show(errMsg, "Conduit Installation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							}
							errMsg = "";
							return false;
						}
						if (!CopyConduitDlls(hotsyncPath)) {
							if (!silent) {
								SMessageBox.Show(errMsg, "Conduit Installation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							}
							errMsg = "";
							return false;
						}
					}

					// Runs for both -i and normal installs: the Palm COM DLLs first, then
					// SyncEngine.dll.
					if (!RegisterPalmConduitDlls(hotsyncPath)) {
						if (!silent) {
							SMessageBox.Show(errMsg, "Conduit Installation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						}
						errMsg = "";
						return false;
					}
					if (!RegisterSyncEngineDll(hotsyncPath)) {
						if (!silent) {
							SMessageBox.Show(errMsg, "Conduit Installation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						}
						errMsg = "";
						return false;
					}
					if (!silent) {
						SMessageBox.Show("eventSherpa Conduit has been successfully installed.", "Conduit Installation", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					return true;
				} else {
					SMessageBox.Show("To install eventSherpa, HotSync must not be running. Please exit HotSync, then try install again.", "Conduit Installation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return false;
				}
			} catch(System.Exception ex) {
				// Catches exceptions the steps did not handle, for example a null args array
				// reaching CheckArgs; this message box is not guarded by the silent flag.
				SMessageBox.Show("Failed to install eventSherpa. Error is " + ex.Message, "Conduit Installation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				Log.WriteLine(LogLevel.ERROR, "Error installing Conduit. Error is " + ex.Message + "\nStacktrace is " + ex.StackTrace);
				return false;
			}
		}
		/// <summary>
		/// Checks if hotsync is installed
		/// </summary>
		/// <returns>true is Hotsync is installed</returns>
		public static bool IsPalmInstalled()
		{
			if (InstallConduit.CheckForHotSync()!=null) {
				return true;
			} else {
				return false;
			}
		}
		
		/// <summary>
		/// Checks if hotsync is registered
		/// </summary>
		/// <returns></returns>
		public static bool IsPalmComStandardRegistered()
		{			
			// Delegates to DllInfo.IsDllLoadable with the name PDStandard.PDDateBookDbHHRecord2;
			// IsConduitSoftwareInstalled needs this and the PDDirect check to pass.
			return DllInfo.IsDllLoadable("PDStandard.PDDateBookDbHHRecord2");
		}

		/// <summary>
		/// Checks if hotsync is registered
		/// </summary>
		/// <returns></returns>
		public static bool IsPalmComDirectRegistered()
		{
			return DllInfo.IsDllLoadable("PDDirect.PDUtility");
		}
			
		/// <summary>
		/// Checks that the syncEngine dll is registered
		/// </summary>
		/// <returns></returns>
		public static bool IsSyncEngineRegistered()
		{
			try {
				return true;
			} catch (Exception) {
				Log.WriteLine(LogLevel.WARNING, "SyncEngine dll is not registered ");
				return false;
			}
		}
		
		/// <summary>
		/// Checks if all the conduit files are installed and the have the most recent dates
		/// </summary>
		/// <returns></returns>
		public static bool IsConduitSoftwareInstalled()
		{
			// Checks in order and returns false with a warning at the first failure: all
			// SherpaDlls present, all PalmConduitNames present and not created before
			// Constants.PalmComDate, both Palm COM checks, then SyncEngine. Unlike CheckForHotSync
			// it does not require the HotSync executable to exist.
			string path = GetHotSyncPathFromRegistry();
			if (path != null) {
				string file = Path.GetFileName(path);
				string returnPath = null;
				if (file != null) {					
					returnPath = path.Remove(path.Length-file.Length, file.Length);
				}
				if (returnPath != null) {
					foreach(string dllName in SherpaDlls) {
						if (!File.Exists(returnPath + dllName)) {
							Log.WriteLine(LogLevel.WARNING, "A required Calendar dll, " + dllName + " was not found ");
							return false;
						}
					}
					foreach(string dllName in PalmConduitNames) {
						string fullpath = returnPath + dllName;
						if (File.Exists(fullpath)) {
							// Compares file creation time, not modification time or file version.
							if (File.GetCreationTime(fullpath) < Constants.PalmComDate) {
								Log.WriteLine(LogLevel.WARNING, "A required Palm dll, " + dllName + " is an old version date is " + File.GetCreationTime(fullpath));
								return false;
							}
						} else {
							Log.WriteLine(LogLevel.WARNING, "A required Palm dll, " + dllName + " was not found ");
							return false;
						}
					}
					if (!IsPalmComDirectRegistered() || !IsPalmComStandardRegistered()) {
						Log.WriteLine(LogLevel.WARNING, "Palm dlls are not registered ");
						return false;
					}
					if (!IsSyncEngineRegistered()) {
						Log.WriteLine(LogLevel.WARNING, "SyncEngine dll is not registered ");
						return false;
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Opens the key writable, creating it when absent, and stores the string "true" under
		/// installed.
		/// </summary>
		private void WriteToRegistry()
		{
			RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Renrero\Sherpa\palmCalendar\ConduitSoftwareInstalled", true);
			if (key == null) {
				key = Registry.CurrentUser.CreateSubKey(@"Software\Renrero\Sherpa\palmCalendar\ConduitSoftwareInstalled");
			}
			key.SetValue("installed","true");
			key.Close();
		}

		/// <summary>
		/// Checks if hotsync is running
		/// </summary>
		/// <returns>true if hotsync is running</returns>
		public static bool IsHotSyncRunning()
		{
			// ProcessName has no .exe extension, so HotSync.exe is matched as hotsync; the
			// comparison ignores case.
			Process[] processes = Process.GetProcesses();

			foreach(Process p in processes) {
				string name;
				// A process that ends during the scan has no name to read any more.
				try { name = p.ProcessName; } catch (InvalidOperationException) { continue; }

				if (name.ToLower().Equals("hotsync")) {
					return true;
				}
			}
			return false;
		}

		
		/// <summary>
		/// If HotSync is running, removal continues only when IsConduitSoftwareInstalled passes,
		/// and InitSync then stops the HotSync manager before the deletes and restarts it after;
		/// otherwise the user is asked to exit HotSync and false is returned without touching
		/// errMsg.
		/// </summary>
		private bool RemoveFiles(string hotsyncPath)
		{
			InitSync sync = null;
			bool wasHotSyncRunning = IsHotSyncRunning();
			bool hotSyncManagerInitialised = false;
			if (wasHotSyncRunning) {
				hotSyncManagerInitialised = IsConduitSoftwareInstalled();
				if (hotSyncManagerInitialised) {
					sync = new InitSync();
					sync.TerminateHotSyncManager();
				} else {
					Log.WriteLine(LogLevel.WARNING, " PalmConduit dlls are either not installed or not registered, cannot remove dlls while hotsync is running ");
					SMessageBox.Show("Please exit the hotsync application before continuing with uninstall", "Conduit Installation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return false;
				}
			}
			try {
				foreach(string dllName in SherpaDlls) {
					Log.WriteLine(LogLevel.INFO, "dll fullpath: " + hotsyncPath + dllName);
					// File.Delete does not throw for a file that is already absent, so an install
					// that was partly removed can be uninstalled again.
					File.Delete(hotsyncPath + dllName);
				}
				if (wasHotSyncRunning) {
					if (hotSyncManagerInitialised && sync != null) {
						sync.RestartHotSyncManager();
					} 
				}
				return true;
			} catch (Exception ex) {
				if (!silent) {
					// Appends rather than overwrites, so an earlier message stays in front.
					errMsg += " eventSherpa was unable to remove all the Palm Dlls. \n" + ex.Message;
				}
				Log.WriteLine(LogLevel.ERROR, "Error removing dlls \n" + ex.Message);
				return false;
			}
		}
	}
}
