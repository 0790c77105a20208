/*
 * Holds the program's fixed strings for names, addresses and registry paths, plus a few values
 * computed at run time. The web addresses are built on BaseUrl, which is read fresh on every call
 * from the current user's name. PublishServer, InviteServer, Homepage and the calendar pages
 * therefore follow whoever is logged in at the moment of the call. Local paths are derived from
 * the folder of the assembly that holds this class.
 */
namespace Renrero.Shared.Utilities
{
	using System;
	using System.Windows.Forms;
	using Renrero.Shared;
	using Renrero.Shared.BaseLayer.Utilities;
	using System.Web;
	using System.Text.RegularExpressions;

	public class Constants
	{
		public const string Version = "1.1 Beta";
		public const string ProgramName = "eventSherpa";
		public const string ProgramExecutable = "Calendar.exe";
		public const string DownloadExecutable = "CalendarDownload.exe";
		public const string CompanyName = "Renrero, Inc.";
		public const string Trademark = "Renrero, Sherpa and eventSherpa are registered trademarks of Renrero, Inc.";
		public const string Copyright = "Copyright 2003, Renrero, Inc. All rights reserved";
		public const string DefaultGroup = "My Calendars";
		public const string SystemGroup = "System Calendars";
		public const string HomeCalendar = "Home";
		public const string WorkCalendar = "Work";
 		public const string SystemCalendar = "eventSherpa";
		public const string Domain = "calendarhub.example";
		public const string SystemCalendarUrl = "webcal://feeds.calendarhub.example/Sherpa/attach.php?file=calendar.ics"; 

		/// <summary>
		/// The program's folder (where this library sits) as a file: address ending in '/'.
		/// </summary>
		public static readonly string BaseLocalUri = new Uri(ProgramFolder + System.IO.Path.DirectorySeparatorChar).ToString();
		/// <summary>
		/// Same folder as ProgramFolder, but without the trailing separator that BaseLocalUri adds.
		/// </summary>
		public static readonly string ImporterDllLocation = ProgramFolder;
		/// <summary>
		/// Computed on every read. An empty Username gives the shared www host; otherwise the user
		/// name becomes the host's first label, so a user named ann gets ann in front of the
		/// domain.
		/// </summary>
		public static string BaseUrl
		{
			get
			{
				if(User.Instance.Username.Equals(""))
					return "http://www.calendarhub.example";
				else
					return "http://" + User.Instance.Username + ".calendarhub.example";
			}
		}
		/// <summary>
		/// Without a user name this points at the community login page instead of a per-user
		/// homepage.
		/// </summary>
		public static string Homepage
		{
			get
			{
				if(User.Instance.Username.Equals(""))
 				    return "http://community.calendarhub.example/login.php";
				else
					return BaseUrl + "/homepage.php";
			}
		}
		/// <summary>
		/// Like InviteServer, this follows BaseUrl, so it changes whenever the user does.
		/// </summary>
		public static string PublishServer
		{
			get 
			{
				return BaseUrl + "/publish.php";
			}
		}
		public static string InviteServer
		{
			get
			{
				return BaseUrl + "/invite.php";
			}
		}
 
		public const string HelpPage = "http://www.vendorsite.example/support/";
		public const string SearchPage = "http://www.findsite.example/";
		public const string UpgradePage = "http://www.calendarhub.example/download.html";
		public const string CommunityPage = "http://community.calendarhub.example";
 		/// <summary>
 		/// Static initializers run in textual order, so BaseLocalUri must stay declared above this
 		/// line. Otherwise it would still be null here, and the result would be just the file name.
 		/// </summary>
 		public static readonly string OfflinePage = BaseLocalUri + "offline.html";
		/// <summary>
		/// The folder of the running framework, which holds regasm.
		/// </summary>
		public static readonly string RegasmLocation = System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory().TrimEnd('\\', '/');

		public const string UserCookie = "TimeCueUser";
		public const string PasswordCookie = "TimeCuePassword";
		public const string ServiceCookie = "service";

		/// <summary>
		/// Mutable and shared across the process; it holds DateTime.MinValue until something
		/// assigns it.
		/// </summary>
		public static DateTime PalmComDate;


		// User preference information
		public const string RegistryRoot = @"Software\Renrero\Sherpa";
		/// <summary>
		/// Same path as RegistryRoot with a preferences subkey appended.
		/// </summary>
		public const string RegistryPreferences = @"Software\Renrero\Sherpa\preferences";

		public const string KeyAlarmDuration = "alarmDuration";
		public const string KeyAlarmTime = "alarmTime";
		public const string KeyStartTime = "startTime";
		public const string KeyUpdateOnStart = "updateOnStart";
		public const string KeyUpdateInterval = "updateInterval";

		public const string SherpaIcon = "sherpa.ico";

		// Palm sync info
		public const string PalmSyncRegistry = @"Software\Renrero\synoNor\palmCalendar";
		public const string OldConduit = @"Software\Renrero\synoNor\palmCalendar\oldconduit";

		public const string PalmJustCreatedKey = "PalmJustCreated";

		public const string RegSyncMutexIdentity = "PalmCalendarLastSaveTimeStamp";
		public const string LastSync = @"Software\Renrero\Sherpa\palmCalendar\lastSync";
		public const string SyncLastSave = @"Software\Renrero\Sherpa\palmCalendar\lastSave";

		public const string ConduitSoftwareInstall = @"Software\Renrero\Sherpa\palmCalendar\ConduitSoftwareInstalled";
		public const string SyncPreference = @"Software\Renrero\Sherpa\palmCalendar\AlwaysSyncWithSherpa";
		public const string SyncPreferenceKey = "AlwaysSyncWithSherpa";

		// Hotsync info
		public const string HotSyncRegistry = @"Software\U.S. Robotics\Pilot Desktop\Core";
		public const string HotSyncRegistryKey = "HotSyncPath";
		public const string HotSyncProcessName = "hotsync";




		// Functions
		private Constants()
		{ }
		/// <summary>
		/// Returns exactly the same address as PublicCalendarSettings.
		/// </summary>
		public static string SecureCalendarSettings(string calendar)
		{
			return PublicCalendarSettings(calendar);
		}
		public static string PublicCalendarSettings(string calendar)
		{
			// UrlEncode escapes the name for the query string, so "My Cal" becomes "My+Cal".
			return BaseUrl + "/public_calendar_settings.php?cal_name=" + HttpUtility.UrlEncode(calendar);

		}
		/// <summary>
		/// Turns a calendar name into a path segment in four steps: trim, replace whitespace runs
		/// with '_', collapse runs of dots or hyphens to one, then drop every character that is not
		/// a word character, '_', '-' or '.'. For example, " Team  Meeting..v2! " gives
		/// "Team_Meeting.v2". A null name throws at Trim.
		/// </summary>
		public static string CalendarPage(string name)
		{
			name = name.Trim();
			name = Regex.Replace(name, @"\s+", "_");
			name = Regex.Replace(name,@"\.{2,}",".");
			name = Regex.Replace(name, @"-{2,}", "-");
			// \w is Unicode-aware in .NET, so accented and other non-ASCII letters survive this
			// step.
			name = Regex.Replace(name,@"[^\w_\-.]","");
			return BaseUrl + "/" + name + "/";



		}
		/// <summary>
		/// Folder of the file this assembly was loaded from; BaseLocalUri and ImporterDllLocation
		/// depend on it.
		/// </summary>
		private static string ProgramFolder
		{
			get
			{
				return System.IO.Path.GetDirectoryName(typeof(Constants).Assembly.Location);
			}
		}
		public static string WindowsDir
		{
			get
			{
				// Returns null when the variable is not set.
				return Environment.GetEnvironmentVariable("windir");
			}
		}
	}
}
