using System;
using System.Collections;
using System.Text;
using System.Drawing;
using System.Diagnostics;

using Renrero.Shared.Diagnostics;
using Renrero.Shared.CalendarBeans.Appointments;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.Groups;
using Renrero.Shared.CalendarBeans.DAO;
using Renrero.Shared.Utilities;
using System.Security.Cryptography;
using Renrero.Synchronize;
using DeviceName = Renrero.Synchronize.SyncInfo.DeviceName;

namespace Renrero.Shared.CalendarBeans
{
	public class CalendarEngine : ISyncFactory, IDisposable
	{
	
		#region Private attributes 
		private static CalendarEngine instance;
		private bool loaded = false;
		private bool palmJustCreated = false;
		private DeviceName device;

		private ICGroups groups = new ICGroups();
		private IAdapter adapter=null;
		private ICCalendar syncCal;
		private ICCalendar palm;
		private InitSync sync;
		
		#endregion

		#region Public attributes 
		public InitSync Sync 
		{
			get 
			{
				Log.Dump();
				// An InitSync is created only when both the Palm software and the conduit are
				// installed; otherwise this returns null.
				if((sync == null) && InstallConduit.IsPalmInstalled() && InstallConduit.IsConduitSoftwareInstalled()) 
				{
					
					sync=new InitSync();
				}
				return sync;
			}
			set { sync = value; }
		}

		public IAdapter Adapter 
		{
			get {return adapter;}
			set {adapter=value;}
		}

		public ICCalendar SyncCal 
		{
			get { return syncCal; }	
			set { syncCal = value; }
		}

		public ICGroups Groups 
		{
			get 
			{ 
				return groups; 
			}
		}

		public DeviceName Device 
		{
			get 
			{
				return device; 
			}
			set 
			{
				device=value;
			}
		}

		public bool PalmJustCreated
		{
			get {return palmJustCreated;}
			set {palmJustCreated=value;}
		}
		public ICGroup DefaultGroup 
		{
			// Reading the default group creates a group when the list is empty, so Groups[0] is
			// always valid after this getter.
			get 
			{  // always make sure we have a group
				if (groups.Count == 0) 
				{
					NewGroup();
				}
				return groups[0]; 
			}
		}

		public bool IsLoaded 
		{
			get {return loaded;}
		}

		public ICCalendar Outlook
		{
			get
			{  // return the first outlook cal found
				foreach(ICGroup group in Groups)
					foreach(ICCalendar calendar in group.Calendars)
					if (calendar.Type == ICCalendar.Types.Outlook)
					return calendar;
				return null;
			}
		}

		public ICCalendar Palm
		{
			get
			{
				// The Palm calendar is found once and then cached. ReloadAll clears it by setting
				// it to null.
				if(palm==null)
				{
					foreach(ICGroup group in Groups)
					foreach(ICCalendar calendar in group.Calendars)
					if (calendar.Type == ICCalendar.Types.Palm)
					{
						palm=calendar;
						// The registry flag is written by CreateList when that method makes a new
						// Palm calendar. The flag is read back here so the state survives a
						// restart.
						object o=UseRegistry.GetFromRegistry(UseRegistry.KeyType.ApplicationData,"Software\\Renrero\\synoNor\\palmCalendar","PalmJustCreated");
						if(o!=null && o is string)
						{
							PalmJustCreated=bool.Parse(o as string);
						}

																	
						return calendar;
					}
				
					// cope with there being no Palm calendar
					palm=new ICCalendar(ICCalendar.Types.Palm.ToString(),ICCalendar.Types.Palm);
					PalmJustCreated=true;
					palm.Colour=Color.Empty;
						
					return palm;
				}
				else
				{
					return palm;
				}
			}
			set
			{
				palm=value;
			}
		}
		#endregion

		#region Singleton access methods
		public static CalendarEngine Instance 
		{
			get 
			{
				Log.WriteLine(LogLevel.Debug, "Requesting an instance of the calendar engine");
				// This lazy creation has no locking, so two threads could each build an engine.
				if (instance == null)
					instance = new CalendarEngine();
				Log.WriteLine(LogLevel.Debug, "Got an instance of the calendar engine");
				return instance;
			}
		}
		#endregion


		#region Event notifier delegates 

		public event CalendarDAO.OnCalendarLoaded CalendarLoaded;
		public event CalendarDAO.OnAppointmentLoaded AppointmentLoaded;
		public event CalendarDAO.OnInviteeLoaded InviteeLoaded;


		#endregion

		#region Constructor code 
		/// <summary>
		/// The constructor is protected so that instances come from the Instance property. It
		/// subscribes to static loader events that are never unsubscribed.
		/// </summary>
		protected CalendarEngine() 
		{
			Log.WriteLine(LogLevel.Info, "Creating Calendar Instance");
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			CalendarDAO.CalendarLoaded += new CalendarDAO.OnCalendarLoaded(CalendarDAO_CalendarLoaded);
			CalendarDAO.AppointmentLoaded += new CalendarDAO.OnAppointmentLoaded(CalendarDAO_AppointmentLoaded);
			CalendarDAO.InviteeLoaded += new CalendarDAO.OnInviteeLoaded(CalendarDAO_InviteeLoaded);
		}

		#endregion

		#region Eventhandler Methods 

		private void CalendarDAO_CalendarLoaded(object sender, CalendarLoadedEventArgs e)
		{
			if (CalendarLoaded != null) 
			{
				CalendarLoaded(sender, e);
			}
		}  

		private void CalendarDAO_AppointmentLoaded(object sender, AppointmentLoadedEventArgs e)
		{
			if (AppointmentLoaded != null) 
			{
				AppointmentLoaded(sender, e);
			}
		}

		private void CalendarDAO_InviteeLoaded(object sender, InviteeLoadedEventArgs e)
		{
			if (InviteeLoaded != null) 
			{
				InviteeLoaded(sender, e);
			}
		}
		#endregion 
		
		#region Calendar Management functions 
		
		// reload all calendars from the db, optionally save before reloading
		public bool ReloadAll(bool saveFirst) 
		{
			if (saveFirst) 
			{
				SaveAll();
			}
			// loaded is cleared so Load does not return early. The cached Palm and sync calendars
			// are dropped only when the reload succeeds.
			loaded = false;
			if (Load()) 
			{
				Palm=null;
				SyncCal=null;
				return true;
			}
			return false;
		}
		
		public void LoadGroups()
		{
			if (groups.Count == 0) 
			{
				groups = CalendarDAO.Instance.LoadGroups();
			}
		}
		// load the calendars from the database
		public bool Load()
		{
			Log.WriteLine(LogLevel.Info, "About to load calendars from within the engine");
			// A second Load without a reset does nothing and returns false, so callers cannot tell
			// this apart from a failure.
			if (loaded) 
			{
				return false;
			}

			// get the calendars and groups from the DB
			ICCalendars calendars = new ICCalendars();

			Log.WriteLine(LogLevel.Info, "Loading Calendar Groups");

			groups = CalendarDAO.Instance.LoadGroups();

			Log.WriteLine(LogLevel.Info, "Loading Calendars into Groups");

			bool firstrun = false;
			
			if (calendars.Load())
			{
				// if only got the palm cal then treat this as a first run - user just upgraded from 099
				if (calendars.Count == 1)
				{
					ICCalendar onlyCalendar = (ICCalendar)calendars[0];
					if (onlyCalendar.Type.Equals(ICCalendar.Types.Palm))
						firstrun = true;
				}
				// add the calendars to the right groups
				foreach (ICCalendar calendar in calendars)
				{ 
					Guid grpid = calendar.GroupId;
					ICGroup group = null;
					if (grpid != Guid.Empty) 
					{
						foreach (ICGroup grp in Groups)
						{
							if (grp.ID == grpid) 
							{
								group = grp;
								break;
							}
						}
					}
					if (group == null) 
					{
						group= Groups[0];
					}
					AddCalendar(group, calendar);
				}
			} 
			else 
			{
				firstrun = true;
			}
			
			if (firstrun) 
			{
				// get default group
				ICGroup group = Groups[0];

				// get default calendar
				ICCalendar systemCal = new ICCalendar("eventSherpa", ICCalendar.Types.System, group.ID);
				

				// get internal message loopback 
				ICCalendar internalcal = new ICCalendar("Internal", ICCalendar.Types.Internal, group.ID);
				// get default "personal" calendar

				ICGroup personalGroup = (Groups.Count > 1) ? Groups[1] : Groups[0];

				ICCalendar homeCal = new ICCalendar("Home", personalGroup.ID);
				ICCalendar workCal = new ICCalendar("Work", personalGroup.ID);
					
				// add a welcome message
				DateTime welcomeDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 12, 0, 0);
				ICAppointment welcomeMessage = new ICAppointment("Welcome to eventSherpa", welcomeDate, welcomeDate.AddHours(4) , false, homeCal);
				
				homeCal.Appointments.Add(welcomeMessage);

				// subscribe to the first calendar
				systemCal.SubscribedLocation = "webcal://calendars.example/feeds/attach.php?file=calendar.ics";

				AddCalendar(personalGroup, homeCal);
				AddCalendar(personalGroup, workCal);
				AddCalendar(group, systemCal);
				AddCalendar(group, internalcal);
			}
			loaded = true;
			return true;
		}


		/// <summary>
		/// Save changes to all calendars back to the database
		/// </summary>
		public void SaveAll()
		{
			StringBuilder sb = new StringBuilder(); 

			// Every group row is deleted before the groups are written again. A failure between
			// the delete and the batch save leaves the database without groups.
			CalendarDAO.Instance.DeleteGroups();
			
			// save all the groups
			foreach(ICGroup group in this.Groups) 
			{
				CalendarDAO.Instance.Save(group);
				foreach (ICCalendar cal in group.Calendars)
				{
					// Calendar inserts are gathered into one string and run as a single batch
					// after all groups are saved.
					sb.Append(CalendarDAO.Instance.InsertString(cal));
				}
			}
			// save all the calendars in one batch
			CalendarDAO.Instance.SaveBatchJob(sb.ToString());
		}

		/// <summary>
		/// reload the meta data for a calendar from the database
		/// </summary>
		public void Reload(ICCalendar calendar)
		{
			calendar.Reload();
		}

		/// <summary>
		/// export a calendar in iCalendar format
		/// </summary>
		public bool ExportCalendarAsICS(ICCalendar calendar, string filename)
		{
			return calendar.ExportAsICS(filename);
		}

		/// <summary>
		/// export a calendar in rdf format
		/// </summary>
		public bool ExportCalendarAsRDF(ICCalendar calendar, string filename)
		{
			return calendar.ExportAsRDF(filename);
		}

		/// extract the filename from a uri and use that as the calendar name
		private string calNameFromURI(string uri) 
		{
			string calname;
			// new Uri throws on a relative or malformed string. For
			// ".../feeds/attach.php?file=x.ics" the last segment is "attach.php", which gives the
			// name "attach". The query string is never used.
			string[] segments = (new Uri(uri)).Segments;
			if (segments.Length > 0) 
			{
				calname = segments[segments.Length -1];
				int pos = calname.IndexOf('.');
				// pos > 0 keeps a name that starts with a dot, such as ".ics", unchanged.
				if (pos > 0) 
				{
					calname = calname.Substring(0, pos);
				}
			} 
			else 
			{
				calname = "default";
			}
			return calname;
		}

		/// Create a subscribe cal by importing data from the uri
		// and connect to a remote calendar feed
		//
		// Paramters: 
		//	uri of the calendar to subscribe to
		// Returns:
		//	calendar object
		//
		public ICCalendar SubscribeCalendar(string uri)
		{
			return SubscribeCalendar(uri, DefaultGroup, false, true);
		}

		public ICCalendar SubscribeCalendar(string uri, ICGroup group, bool shareSubscribed, bool reserveColour)
		{
			return SubscribeCalendar(uri, "", "", group, shareSubscribed, reserveColour);
		}

		public ICCalendar SubscribeCalendar(string uri, string username, string password, ICGroup group, bool shareSubscribed, bool reserveColour)
		{
			if (group == null) 
			{
				group = DefaultGroup;
			}

			ICCalendar calendar;
			calendar = new ICCalendar(calNameFromURI(uri), group.ID);
			calendar.AuthenticationUsername = username;
			calendar.AuthenticationPassword = password;
			calendar.ShareSubscribed = shareSubscribed;
			// reserveColour false drops the colour assigned at construction.
			if (!reserveColour) 
			{
				calendar.ResetColour();
			}
			// The calendar is added to the group only when the subscribe succeeds; on failure it
			// is discarded and null is returned.
			if (calendar.SubscribeCalendar(uri)) 
			{
				group.Add(calendar);
				return calendar;
			}
			return null;
		}

		/// Add a group 
		// Parameters:
		// 	group to add
		// Returns:
		//	the added group
		// 
		public ICGroup AddGroup(ICGroup group)
		{
			Groups.Add(group);
			return group;
		}

		/// <summary>
		/// Remove the group from the user's list of calendars
		/// </summary>
		public void RemoveGroup(ICGroup group)
		{			
			// remove them from the db
			foreach(ICCalendar cal in group.Calendars) 
			{
				CalendarDAO.Instance.Delete(cal);
			}
			Groups.Remove(group);
		}

		/// Create a new group 
		// Parameters:
		// 	group title
		// Returns:
		//	newly created group
		// 
		public ICGroup NewGroup(string name)
		{
			int count = 0;
			string newGroupName = "New Group";
			bool flag=false;
			do
			{
				flag=false;
				newGroupName = "New Group" + count.ToString();
				foreach (ICGroup group in Groups)
				{
					if (group.Title == newGroupName)
					{
						flag=true;
					}
				}
				count++;
			} while (flag); 
			
			return AddGroup(new ICGroup(newGroupName));
		}

		/// Create a new group 
		// Parameters:
		// 	none
		// Returns:
		//	newly created group
		// 
		public ICGroup NewGroup()
		{
			return NewGroup("");
		}
		
		/// Create a new calendar 
		// Parameters:
		// 	group in which to create the calendar
		// Returns:
		//	newly created calendar
		// 
		public ICCalendar NewCalendar(ICGroup group)
		{
			return NewCalendar(group, ICCalendar.Types.Standard);
		}

		/// <summary>
		/// This installation's identifier, made on first use and kept in the registry; the update check sends it.
		/// </summary>
		public Guid UniqueIdentifier
		{
			get
			{
				object id = UseRegistry.GetFromRegistry(UseRegistry.KeyType.CurrentUser, Constants.RegistryRoot, "UniqueIdentifier");
				if (id == null)
				{
					id = Guid.NewGuid().ToString();
					UseRegistry.WriteToRegistry(UseRegistry.KeyType.CurrentUser, Constants.RegistryRoot, "UniqueIdentifier", id);
				}
				return new Guid((string)id);
			}
		}

		/// add a calendar 
		// Returns:
		//	every calendar of every group
		//
		public ICCalendars GetCalendars()
		{
			ICCalendars calendars = new ICCalendars();
			foreach (ICGroup group in Groups)
				foreach (ICCalendar calendar in group.Calendars)
					calendars.Add(calendar);
			return calendars;
		}

		// Parameters:
		// 	group and calendar
		// Returns:
		//	the added calendar
		// 
		public ICCalendar AddCalendar(ICGroup group, ICCalendar calendar)
		{
			calendar.GroupId = group.ID;
			group.Add(calendar);
			return calendar;
		}


		/// import a calendar from an ics file 
		// Parameters:
		// 	the URL of the file
		//	the group to add this to
		// Returns:
		//	newly created calendar
		// 
		public ICCalendar ImportCalendar(string url, ICGroup group)
		{
			return ImportCalendar(url, "", "", group);
		}


		public ICCalendar ImportCalendar(string url, string username, string password, ICGroup group)
		{
			ICCalendar calendar = new ICCalendar(calNameFromURI(url), group.ID);
			calendar.AuthenticationUsername = username;
			calendar.AuthenticationPassword = password;
			if (calendar.ImportCalendar(url)) 
			{
				return AddCalendar(group, calendar);
			}
			return null;
		}

		/// Delete calendar passed in as a calendar object
		// Parameters:
		// 	calendar to delete
		// Returns:
		//	the group the calendar was removed from
		// 
		public ICGroup DeleteCalendar(ICCalendar calendar)
		{
			// release back the colour reservation
			ColourPickerEngine.Instance.ReleaseColour(calendar.Colour);
			foreach(ICGroup group in Groups)
			{
				if (group.Calendars.Contains(calendar))
				{
					group.Calendars.Remove(calendar);
					return group;
				}
			}
			return null;
		}

		/// Create a new calendar 
		// Parameters:
		// 	group in which we will create the new calendar
		//	calendar type
		// Returns:
		//	newly created calendar
		// 
		public ICCalendar NewCalendar(ICGroup group, ICCalendar.Types type)
		{
			ICCalendar calendar = null;
			// Basic Factory method that changes behaviour depending on the supplied parameter
			switch (type) 
			{
				case ICCalendar.Types.Outlook:
					calendar = new ICCalendar("Outlook", type);
					break;
				case ICCalendar.Types.Palm:
					calendar = new ICCalendar("Palm", type);
					break;
				default:
					calendar = new ICCalendar("New Calendar", type);
					break;
			}

			return AddCalendar(group, calendar);
		}

		/// create a list of search results from the supplied results
		// Parameters:
		//	Search criteria: query string object
		// Returns:
		//	List of appointments that match the search criteria
		//
		public ArrayList Search(SearchCriteria search)
		{
			ArrayList results = new ArrayList();

			// cycle through the calendars looking for calendar that are available
			foreach (ICGroup group in Groups)
			{
				foreach (ICCalendar calendar in group.Calendars)
				{
					if (search.Calendar != null) 
					{
						// check for a specific calendar
						if (search.Calendar == calendar)
						{
							results.AddRange(SearchCalendar(calendar, search));
						}
					} 
					else if ((!search.MarkedCalendars) || (calendar.Checked))
					{
						if ((search.SubscribedCalendars) && (calendar.Subscribed))
						{
							results.AddRange(SearchCalendar(calendar, search));
						}
						else if ((search.PublishedCalendars) && (calendar.Published))
						{
							results.AddRange(SearchCalendar(calendar, search));
						}
						else if ((!search.SubscribedCalendars) && (!search.PublishedCalendars)) 
						{
							results.AddRange(SearchCalendar(calendar, search));
						}
					}
				}
			}
			return results;
		}


		/// search the supplied calendar
		// Parameters:
		//	Search criteria: query string object
		// Returns:
		//	List of appointments that match the search criteria
		//
		private ArrayList SearchCalendar(ICCalendar calendar, SearchCriteria search)
		{
			ArrayList results = new ArrayList();
			foreach(ICAppointment appointment in calendar.Appointments)
			{
				if (search.Search(appointment)) 
				{
					results.Add(appointment);
				}
			}
			return results;
		}

		/// add appointment to the supplied calendar 
		// Parameters:
		// 	calendar and appointment
		// Returns:
		//	the added appointment
		// 
		public ICAppointment AddAppointment(ICCalendar calendar, ICAppointment appointment)
		{
			calendar.Appointments.Add(appointment);
			return appointment;
		}

		/// Create a new appointment and add to the current calendar
		// Parameters:
		// 	DateTime Start, DateTime End, bool AllDay
		// Returns:
		//	newly created appointment
		// 
		public ICAppointment NewAppointment(ICCalendar calendar, DateTime start, DateTime end, bool allday)
		{
			// default subject is called "New Event"
			ICAppointment appointment = new ICAppointment("New Event", start, end, allday, calendar);
			return AddAppointment(calendar, appointment);
		}

		/// delete an appointment from its calendar
		// Parameters:
		//	appointment: the appointment to delete
		// Returns:
		//	nothing
		//
		public void DeleteAppointment(ICAppointment appointment)
		{
			// Palm and Outlook appointments that have already synced are only flagged as deleted
			// for that device, so the next sync can remove them there. Appointments that never
			// synced are removed at once.
			if (appointment.Calendar.Type.Equals(ICCalendar.Types.Palm))
			{
				if (appointment.SyncInfo.HasBeenSynced)
				{
					appointment.SetDeleted(DeviceName.Palm,true);
				}
				else
				{
					appointment.Calendar.Appointments.Remove(appointment);
				}
			}
			else if (appointment.Calendar.Type.Equals(ICCalendar.Types.Outlook))
			{
				if (appointment.SyncInfo.HasBeenSynced)
				{
					appointment.SetDeleted(DeviceName.Outlook,true);
				}
				else
				{
					appointment.Calendar.Appointments.Remove(appointment);
				}
			}
			else
			{
				appointment.Calendar.Appointments.Remove(appointment);
			}
		}

		/// Delete the exception for this recurrence, by adding the instance date to the
		// recurrence exclusions array
		// 
		// Parameters:
		//	ICAppointment: appointment we are deleting
		// Returns:
		//	nothing
		// 
		public void DeleteRecurrence(ICAppointment appointment)
		{
			// Only the date part of the instance start is exempted, so the whole day's occurrence
			// is skipped. Non-recurring appointments are ignored.
			if (appointment.IsRecurrence) 
			{
				appointment.Recurrence.AddExemption(appointment.StartDateTime.Date);
			}
		}

		/// copy the supplied appointment into the destination calendar
		// Parameters:
		// 	appointment and destination calendar
		// Returns:
		//	the new appointment
		// 
		public ICAppointment CopyAppointment(ICAppointment appointment, ICCalendar calendar)
		{
			ICAppointment newAppointment;
			// A copy taken from a subscribed calendar stays linked to its source; other copies are
			// independent.
			if (appointment.Calendar.Subscribed)
			{
				// if current calendar is external, link back to that original calendar
				// otherwise
				newAppointment = appointment.CreateLinkedCopy(calendar);
				calendar.Appointments.Add(newAppointment);
			}
			else
			{	
				newAppointment = new ICAppointment(appointment, calendar);
				AddAppointment(calendar, newAppointment);
			}
			return newAppointment;
		}

		/// move the supplied appointment to the destination calendar
		// Parameters:
		// 	appointment and destination calendar
		// Returns:
		//	none
		// 
		public void MoveAppointment(ICAppointment appointment, ICCalendar calendar)
		{
			// The appointment is removed before it is added. Its Calendar property is not
			// reassigned here.
			appointment.Calendar.Appointments.Remove(appointment);
			calendar.Appointments.Add(appointment);
		}

		#endregion
		
		#region ISync imlpementation
		public ISync CreateItem()
		{
			// This returns null until CreateList or SyncCal has set the sync calendar.
			if (syncCal != null)
			{
					
				return new ICAppointment(syncCal);
			}
			else
			{
				return null;
			}
		}
	

		public ISync CreateItem(Guid id)
		{			
			ICAppointment appointment = new ICAppointment(syncCal);
			CalendarDAO.Instance.GetAppointment(id,appointment);
			return appointment;
		}

		public ISyncList CreateList() 
		{
			// For devices other than Palm the existing syncCal must already be set, or Clear
			// throws.
			if (Device.Equals(DeviceName.Palm))
			{
				syncCal = new ICCalendar("default");
				CalendarDAO.Instance.GetPalmCalendar(syncCal);
				// An empty id means no Palm calendar is stored. A new one is created, flagged in
				// the registry and saved.
				if(syncCal.ID==Guid.Empty)
				{
					syncCal=new ICCalendar(ICCalendar.Types.Palm.ToString(),ICCalendar.Types.Palm);
					PalmJustCreated=true;
					syncCal.Colour=Color.Empty;
					UseRegistry.WriteToRegistry(UseRegistry.KeyType.ApplicationData,"Software\\Renrero\\synoNor\\palmCalendar","PalmJustCreated",PalmJustCreated);
					syncCal.Save();
				}
			}
			// Appointments are cleared so that the list is filled only by LoadAll or LoadModified.
			syncCal.Appointments.Clear();
			return syncCal;
		}

		public ISync GetItem(string syncid, SyncDevice device)
		{
			Log.Dump();
			ICAppointment appointment = (ICAppointment)CalendarDAO.Instance.GetAppointment(this.syncCal, syncid, device);
	
			// return empty appointment for new syncs
			if (appointment != null) 
			{
				return appointment;
			} 
			// An unknown sync id gets a blank appointment bound to the sync calendar.
			return new ICAppointment(syncCal);
		}

		public void LoadAll(ISyncList list)
		{
			ICCalendar syncCal = (ICCalendar) list;

			syncCal.LoadAll();
		}

		public void LoadModified(ISyncList list, SyncDevice device)
		{
			if (!(list is ICCalendar)) 
			{
				Log.WriteLine(LogLevel.Error, " list type is not a calendar " );
				return;
			}
			ICCalendar syncCal = (ICCalendar) list;
			syncCal.Appointments.LoadModified(device);	
		}

		public bool SaveAll(ISyncList list)
		{
			return CalendarDAO.Instance.Save((ICCalendar)list);
		}

		public bool Delete(ISyncList list)
		{
			if (!(list is ICCalendar))
			{
				Log.WriteLine(LogLevel.Error, " list type is not a contact list " );
				return false;
			}
			ICCalendar synccal = (ICCalendar)list;
			ICAppointments cals = synccal.Appointments;
			return cals.RemoveDuringSync();
		}

		// Deletes all syncable items
		public bool DeleteAll(ISyncList list) 
		{
			// This acts on the engine's syncCal, not on the list argument.
			syncCal.Appointments.RemoveAll();
			return true;
		}
		#endregion 

		#region IDisposable Members
		public void Dispose()
		{
			groups = null;
			adapter = null;
			syncCal = null;
			palm = null;
			sync = null;
			// Clearing the static instance makes the next Instance call build a fresh engine.
			instance = null;
		}
		#endregion

	}
}
