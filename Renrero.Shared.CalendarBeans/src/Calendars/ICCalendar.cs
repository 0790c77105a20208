/*
 * Models one calendar: its settings, the ICAppointments collection it owns, its persistence
 * through CalendarDAO, and its iCalendar and RDF output. Every settings setter that changes a
 * value sets the Database dirty flag, while All and Web also reflect the appointments' flags, so
 * the DAO can tell what to write. Imports and subscriptions fill the calendar through
 * CalendarImporter and then Save. A subscription refresh fetches into a temporary calendar and
 * merges that back by appointment UID. Colours are reserved and released with ColourPickerEngine,
 * and the Update event reports changes such as publishing.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Collections;
using System.Runtime.CompilerServices;

using Renrero.Synchronize;
using Renrero.Shared.Diagnostics;

using Renrero.Shared.CalendarBeans.Recurrence;
using Renrero.Shared.CalendarBeans.Groups;
using Renrero.Shared.CalendarBeans.Appointments;
using Renrero.Shared.CalendarBeans.DAO;
using Renrero.Shared.CalendarBeans.ICalParser;

namespace Renrero.Shared.CalendarBeans.Calendars 
{
	public class ICCalendar : ICCalendarBean, ICCalendarDirty, IDirty, ISyncList, IEnumerable
	{
		public const string defaultCalendarName = "default";
		public const string calendarTable = "calendar";

		private string name = "";
		private string description = "";
        private string method = "";
        private Guid groupid = Guid.Empty;
        private bool secure = false;
        private bool published = false;
		private string location = "";
		private bool auto = false;
		private DateTime lastpublish = DateTime.MinValue;
		/// <summary>
		/// Each calendar starts with a unique local placeholder location until a subscription or
		/// sync context replaces it.
		/// </summary>
		private string subscribed = "local:" + Guid.NewGuid().ToString();
		private string authusername = "";
		private string authpassword = "";
		private DateTime lastrefresh = DateTime.MinValue;
		private bool autorefresh = false;
        private Guid id = Guid.Empty;
        private ICTimeZone tz = ICTimeZone.Local;
        private Types type = Types.Standard;
		private Color colour;
        private SynchroniseRequired dirty = new SynchroniseRequired();
        private int failcount = 0;
        private string publishedname;
        private ICAppointments appointments;
        private bool syncable;

        #region Events
		
        public delegate void OnUpdate(object sender, UpdateEventArgs e);
		/// <summary>
		/// The invocation list behind the Update event; add and remove are Synchronized, which
		/// locks this instance while the list is changed.
		/// </summary>
		private OnUpdate updateHandlers;
		public event OnUpdate Update
		{
			// Make the addition of a handler thread safe
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				updateHandlers += value;
			}
			// Make the removal of a handler thread safe
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				updateHandlers -= value;
			}
		}
        #endregion
        #region Public Properties
        public bool All
		{
			get
			{
				// The calendar needs a full sync when either it or any of its appointments does;
				// Database below looks only at the calendar's own flag.
				return (dirty.All || appointments.All);
			}
			set
			{
				dirty.All = value;
				// Writing goes through ICAppointments into every appointment, so setting false
				// clears the flag across the calendar and all its appointments.
				appointments.All = value;
			}
		}
		public bool Web
		{
			get
			{
				return (dirty.Web || appointments.Web);
			}
			set
			{
				dirty.Web = value;
				appointments.Web = value;
			}
		}
		public bool Database
		{
			get
			{
				return dirty.Database;
			}
			set
			{
				dirty.Database = value;
			}
        }

        private bool check = true;
        private short listOrder = 0;

        private bool shareSubscribed = false;


        public bool ShareSubscribed
        {
            get
            {
                return this.shareSubscribed;
            }
            set
            {
                if (this.shareSubscribed != value)
                {
                    Database = true;
                    this.shareSubscribed = value;
                }
            }
        }
        public short ListOrder
        {
            get
            {
                return this.listOrder;
            }
            set
            {
                if (this.listOrder != value)
                {
                    Database = true;
                    this.listOrder = value;
                }
            }
        }

		#region ISync
        /// <summary>
        /// Unlike most setters here, Syncable, FailCount and Refresh do not set the Database flag,
        /// so a change to them alone is not flagged for saving.
        /// </summary>
        public bool Syncable
        {
            get
            {
                return this.syncable;
            }
            set
            {
                this.syncable = value;
            }
        }
        #endregion

		#region ICalendarBean
		public bool Checked
		{
			get
			{
				return check;
			}
			set
			{
				if (check != value)
				{
					check = value;
					Database = true;
				}
			}
		}
		public bool IsModifyable
		{
			get
			{
                // Only standard, Palm and Outlook calendars count; Editable below uses the same
                // three types.
                return this.type == Types.Standard || type == Types.Palm || type == Types.Outlook;
			}
		}
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				if (name != value)
				{
					name = value;
					Database = true;
				}
			}
		}

		public Guid GroupId
		{
			get
			{
				return groupid;
			}
			set
			{
				if (groupid != value)
				{
					groupid = value;
					Database = true;
				}
			}
		}

		public string Method
		{
			get
			{
				return method;
			}
			set
			{
				if (method != value)
				{
					method = value;
					Database = true;
				}
			}
		}
		
		public Guid ID
		{
			get
			{
				return id;
			}
			set
			{
				if (id != value)
				{
					id = value;
					Database = true;
				}
			}
		}

		public string Description
		{
			get
			{
				return description;
			}
			set
			{
				if (description != value)
				{
					description = value;
					Database = true;
				}
			}
		}
		public Color Colour
		{
			get
			{
                return colour;
			}
			set
			{
				if (colour != value)
				{
                    // The old colour is handed back to ColourPickerEngine before the new one is
                    // reserved; an empty colour was never reserved, so it is not released.
                    if (!colour.IsEmpty)
                    {
                        ColourPickerEngine.Instance.ReleaseColour(colour);
                    }
                    colour = value;
					Database = true;
				    ColourPickerEngine.Instance.ReserveColour(value);
				}
			}
		}
		#endregion

		#region ICCalendar
		public string PublishedName
		{
			get
			{
				return publishedname;
			}
			set
			{
				if (publishedname != value)
				{
					publishedname = value;
					Database = true;
				}
			}
		}
		public string PublishedLocation
		{
			get
			{
				return location;
			}
			set
			{
				if (location != value)
				{
					location = value;
					Database = true;
				}
			}
		}
		public bool AutoPublish
		{
			get
			{
				return auto;
			}
			set
			{
				if (auto != value)
				{
					auto = value;
					Database = true;
				}
			}
		}
		public DateTime LastPublished
		{
			get
			{
				return lastpublish;
			}
			set
			{
				if (lastpublish != value)
				{
					lastpublish = value;
					Database = true;
				}
			}
		}
        public int FailCount
        {
            get
            {
                return failcount;
            }
            set
            {
                failcount = value;
            }
        }
		public string SubscribedLocation
		{
			get
			{
				return subscribed;
			}
			set
			{
				if (subscribed != value)
				{
					subscribed = value;
					Database = true;
				}
			}
		}
		public bool Subscribed
		{
			get
			{
				// System calendars count as subscribed too, which also makes Published report
				// false for them.
				return type == Types.Subscribed || type == Types.System;
			}
		}
		public bool Editable
		{
			get
			{
				return (Type == Types.Standard || Type == Types.Palm || Type == Types.Outlook);
			}
		}
		public bool AuthenticationRequired
		{
			get
			{
				// Decided by the username alone; a password with an empty username does not count.
				return (authusername.Length > 0);
			}
		}
		public string AuthenticationUsername
		{
			get
			{
				return authusername;
			}
			set
			{
				if (authusername != value)
				{
					authusername = value;
					Database = true;
				}
			}
		}
		public string AuthenticationPassword
		{
			get
			{
				return authpassword;
			}
			set
			{
				if (authpassword != value)
				{
					authpassword = value;
					Database = true;
				}
			}
		}

		public enum Types
		{
			Standard = 0,
			Subscribed = 1,
			System = 2,
			Internal = 3,
			FreeBusy = 4,
			Outlook = 5,
			Palm = 6
		};

		public enum eRefresh
		{
			Hourly,
			Daily,
			Weekly,
			Monthly
		};
		private eRefresh refresh;
		public eRefresh Refresh
		{
			get
			{
				return refresh;
			}
			set
			{
				refresh = value;
			}
		}

		public DateTime LastRefresh
		{
			get
			{
				return lastrefresh;
			}
			set
			{
				if (lastrefresh != value)
				{
					lastrefresh = value;
					Database = true;
				}
			}
		}
		public bool AutoRefresh
		{
			get
			{
				return autorefresh;
			}
			set
			{
				if (autorefresh != value)
				{
					autorefresh = value;
					Database = true;
				}
			}
		}
		public ICAppointments Appointments 
		{
			get
			{
				return appointments;
            }
            set
            {
                appointments = value;
            }
		}
        public ICAppointmentsBean AppointmentsBean
        {
            get
            {
                return appointments;
            }
            set
            {
                appointments = (ICAppointments)value;
            }
		}
        public Types Type
        {
            get
            {
                return type;
            }
            set
            {
                if (type != value)
                {
                    type = value;
                    Database = true;
                }
            }
		}
		public bool Published
		{
			get
			{
				// A subscribed or system calendar never reports as published, whatever the stored
				// flag holds.
				return published && !Subscribed;
			}
			set
			{
				if (published != value)
				{
					published = value;
					Database = true;
					// Raised only when the value actually changes, so listeners see Finished once
					// per publish or unpublish.
					NotifyUpdate(UpdateEventArgs.Types.Finished);
				}
			}
		}

        public bool Secure
        {
            get
            {
                return secure;
            }
            set
            {
                if (secure != value)
                {
                    secure = value;
                    Database = true;
                }
            }
        }
		public ICTimeZone TZ
		{
			get
			{
				return tz;
			}
			set
			{
				if (tz != value)
				{
					tz = value;
					Database = true;
				}
			}
		}
        #endregion        
        #region ICollection
		public int Count
		{
			get
			{
				return Appointments.Count;
			}
		}
		#endregion
        #endregion
        #region Constructors and Destructor

        /// <summary>
        /// Marks everything dirty, so a new calendar is saved and synced in full. The type still
        /// holds its Standard default when the Internal check runs, so every calendar built through
        /// this constructor takes and reserves a colour.
        /// </summary>
        public ICCalendar(string _name)
		{
            this.name = _name;
            this.check = true;
            this.dirty.All = true;
            this.appointments = new ICAppointments(this);
            this.publishedname = this.name = _name;
			if(Type != Types.Internal)
			{
				colour = ColourPickerEngine.Instance.GetColour();
                ColourPickerEngine.Instance.ReserveColour(colour);
			}
		}
		public ICCalendar(string _name, string _user, string _pass)
			: this(_name)
		{
			authusername = _user;
			authpassword = _pass;
		}
		public ICCalendar(string _name, Types _type)
			: this(_name)
		{
			// Set through the field, so unlike the Type property this does not set the Database
			// flag itself.
			type = _type;
            if (type == Types.Palm)
            {
                // Palm calendars use the fixed location "palm" in place of the local placeholder.
                subscribed = "palm";
            }
		}
        public ICCalendar(string _context, string _name, Types _type)
            : this(_name)
		{
            // The context replaces the placeholder location. Type is set through the property, so
            // a non-Standard type also sets the Database flag.
            subscribed = _context;
			Type = _type;
		}
		public ICCalendar(string _name, Guid _groupid)
			: this(_name)
		{
			groupid = _groupid;
		}

        public ICCalendar(string _name, Types _type, Guid _groupid)
            : this(_name, _type)
        {
            groupid = _groupid;
        }

		/// <summary>
		/// Does not chain to the name constructor: it reserves the given colour instead of picking
		/// one, and leaves type, group and location at their defaults.
		/// </summary>
		public ICCalendar(string _name, string _description, Color _colour)
		{
			check = true;
			dirty.All = true;
			appointments = new ICAppointments(this);
			publishedname = name = _name;
			description = _description;
			colour = _colour;
		    ColourPickerEngine.Instance.ReserveColour(_colour);
		}
        #endregion            
        #region Interface ICollection
		public int Add(object obj)
		{
			// Anything other than an appointment is ignored and reported as -1.
			if (obj is ICAppointmentBean)
				return Appointments.Add((ICAppointmentBean) obj);
			return -1;
		}

        public IEnumerator GetEnumerator()
        {
			return Appointments.GetEnumerator();
        }
		#endregion

		#region Interface ISyncList
		public ISync GetItem(string syncID, SyncDevice device) 
		{
            // Each device keeps its own id on the appointment's SyncInfo, so the field compared
            // depends on the device; any other device finds nothing.
            if (device.DeviceName.Equals(SyncInfo.DeviceName.Palm))
            {
                foreach (ICAppointment appointment in this.Appointments)
                {
                    if (appointment.SyncInfo.PalmID.Equals(syncID))
                        return appointment;
                }

                // Never found it
                return null;
            }
            else if ( device.DeviceName.Equals(SyncInfo.DeviceName.Outlook))
            {
                foreach (ICAppointment appointment in this)
                {
                    if (appointment.SyncInfo.OutlookID.Equals(syncID))
                        return appointment;
                }

                // Never found it
                return null;
            }

            return null;
            
		}
		#endregion
		#region Public Methods

		public virtual bool ImportCalendar(string url)
		{

            // The import fills this calendar first, and Save runs only on success; a failed import
            // and a failed save both return false.
            CalendarImporterResult result = CalendarImporter.ImportCalendar(url, this);
            if (result.Successful)
            {
                // Save to database
                if (Save())
                    return true;
            }
            return false;
		}

		public void ResetColour()
		{				
            // Goes through the setter, so the current colour is released back to
            // ColourPickerEngine.
            Colour = Color.Empty;
		}

		
        public bool SubscribeCalendar(string url)
		{
            CalendarImporterResult result = CalendarImporter.ImportCalendar(url, this);
            if (result.Successful)
            {
                // Set type
                Type = Types.Subscribed;
                SubscribedLocation = url;
                return Save();
            }
            return false;
		}

		public bool ExportAsRDF(string filename)
		{
            // An existing file is overwritten, and an I/O failure throws instead of returning
            // false.
            StreamWriter sw = new StreamWriter(filename);
			sw.Write(ToRDF());
			sw.Close();
			return true;
		}
		public bool ExportAsICS(string filename)
		{
            StreamWriter sw = new StreamWriter(filename);
			sw.Write(ToICal());
			sw.Close();
			return true;
        }

        public bool UpdateSubscribedCalendar()
        {
            // Returns false when the fetch yields nothing; otherwise it returns the saved result
            // of the merge.
            ICCalendar tmp = FetchSubscribed();
            if (tmp != null)
            {
                return MergeSubscribed(tmp);
            }
            return false;
        }

        public ICCalendar FetchSubscribed()
        {
            // Only subscribed or system calendars that have a location can be refreshed.
            if (!Subscribed || SubscribedLocation == null || SubscribedLocation.Length == 0)
                return null;
            //Grab a copy of the updated appointments
            ICCalendar tmp = new ICCalendar(defaultCalendarName, AuthenticationUsername, AuthenticationPassword);
            tmp.updateHandlers = null;
            // The temporary calendar carries this calendar's credentials and is filled from the
            // subscription location. It is returned only after a successful import and is never
            // saved here.
            CalendarImporterResult result = CalendarImporter.ImportCalendar(SubscribedLocation, tmp);
            return result.Successful ? tmp : null;
        }

        public void MergeSubscribed(ICCalendar updatedCal, ref bool rval)
        {
            rval = MergeSubscribed(updatedCal);
        }
        /// <summary>
        /// Merges by UID in three passes, taking the time zone from the update first. For local
        /// appointments A and B and an update holding B and C: A is removed, which also deletes it
        /// from the database; B is updated in place from the fetched copy; and C is appended.
        /// </summary>
        public bool MergeSubscribed(ICCalendar updatedCal)
        {
            // Update Time Zone
			if(TZ != updatedCal.TZ)
				TZ = updatedCal.TZ;

			// Get rid of removed appointments
			ArrayList toRemove = new ArrayList();
			bool found;
            // Removals are collected first and applied after the loop, because removing from the
            // ArrayList while enumerating it would make the enumerator throw.
            foreach (ICAppointment cur in Appointments)
            {
				found = false;
                foreach (ICAppointment updated in updatedCal.Appointments)
                {
                    if (cur.UID == updated.UID)
                    {
                        found = true;
                        break;
                    }
                }
				if(!found)
					toRemove.Add(cur);
            }

            foreach (ICAppointmentBean appt in toRemove)
            {
                Appointments.Remove(appt);
            }

            // Update existing appointments
            ArrayList toAdd = new ArrayList();
            bool newAppt;
            foreach (ICAppointmentBean updated in updatedCal.Appointments)
            {
                newAppt = false;
                foreach (ICAppointmentBean cur in Appointments)
                {
                    if (cur.UID == updated.UID)
                    {
                        // Set when a matching UID exists locally; only updated appointments with
                        // no local match go to toAdd.
                        newAppt = true;
                        cur.Update(updated);
                        break;
                    }
                }
                if (!newAppt)
                {
                    toAdd.Add(updated);
                }
            }

            // Add appointments
            if (toAdd.Count > 0)
            {
                // AddRange goes through Add, so each new appointment's Calendar becomes this
                // calendar; All then marks the whole collection for a full sync.
                Appointments.AddRange(toAdd);
                Appointments.All = true;
            }

            LastRefresh = DateTime.Now;
            // Clears Web here and on every appointment before saving, which also undoes the Web
            // flag that each Remove above set.
            Web = false;
            return Save();
        }


		public void JustPublished()
		{
			// Records the publication: the time, the published flag (which raises Finished if it
			// changed) and a cleared Web flag.
			LastPublished = DateTime.Now;
			Published = true;
			Web = false;
		}

		public void JustUnpublished()
		{
			// MinValue is the same value that a never-published calendar starts with.
			LastPublished = DateTime.MinValue;
			AutoPublish = false;
			Published = false;
			Web = false;
		}  

		public static bool IsSyncableCalendar(Types type)
		{
			// Only Palm and Outlook calendars qualify, the same two devices that GetItem handles.
			return (type == Types.Palm || type == Types.Outlook);
		}
		#endregion
        #region Interface
        public ICAppointmentBean CreateAppointment()
		{
	        // Bound to this calendar but not added to it; call Add to keep it.
	        return new ICAppointment(this);
		}
		public bool Reload()
		{
			// Same as Load; Load and LoadAll differ only in the flag they pass to
			// CalendarDAO.Load.
			return Load();
		}
		public string ToRDF()
		{
			RDFEmitter emit = new RDFEmitter();
			// RDF is produced by writing the calendar as iCalendar text, then parsing that text
			// back with an RDFEmitter as the sink.
			Parser parser = new Parser(new StringReader(ToICal()), emit);
			parser.Parse();
			string rdf = emit.Rdf;
			return rdf;
		}

		public string ToICal()
		{
            StringBuilder ical = new StringBuilder();
            ToICal(ical);
            // Folding is applied once to the full text; the StringBuilder overload leaves lines
            // unfolded.
            return ICalUtil.FoldLines(ical);
		}
        public void ToICal(StringBuilder iCal)
        {
			iCal.Append("BEGIN:VCALENDAR\r\n");
			iCal.Append("CALSCALE:GREGORIAN\r\n");
			iCal.Append("PRODID:-//Renrero\\, Inc//Sherap 1.0//EN\r\n");
			// The name line is left out when the name is empty; ICalUtil.Quote escapes the value.
			if (name.Length > 0)
				iCal.AppendFormat("X-WR-CALNAME;VALUE=TEXT:{0}\r\n", ICalUtil.Quote(name));
			iCal.Append("VERSION:2.0\r\n");
			iCal.Append("METHOD:PUBLISH\r\n");
			// Time zone order: the calendar's TZ, else the first appointment that has one, else
			// Local. With TZ null and appointment zones null, X and Y, X is used.
			ICTimeZone zoneToUse = ICTimeZone.Local;
			if(TZ != null)
				zoneToUse = TZ;
			else if(appointments.Count > 0)
			{
				foreach(ICAppointment appt in appointments)
				{
					if (appt.TZ != null)
					{
						zoneToUse = appt.TZ;
						break;
					}
				}
			}
			if(zoneToUse != null)
				zoneToUse.ToICal(iCal);

			// The appointments follow the single time zone block, and END closes the calendar
			// after them.
			appointments.ToICal(iCal);
			iCal.Append("END:VCALENDAR\r\n");
        }

		public void NotifyUpdate(UpdateEventArgs.Types type, string message)
		{
			// Does nothing when no handler is subscribed to Update.
			if (updateHandlers != null)
				updateHandlers(this, new UpdateEventArgs(type, message));
		}
		public void NotifyUpdate(UpdateEventArgs.Types type)
		{
			NotifyUpdate(type, "");
		}

		public bool Load()
		{
			return CalendarDAO.Instance.Load(this, false);
		}
		public bool LoadAll()
		{
			return CalendarDAO.Instance.Load(this, true);
		}

		public bool Save()
		{
			// The cast selects the DAO's calendar overload of Save.
			return CalendarDAO.Instance.Save((ICCalendarBean)this);
		}
        #endregion
    }
}
