/*
 * Holds the appointments of one calendar in an ArrayList and adds sync dirty flags, search,
 * iCalendar output and database removal. The All, Web and Database flags read as set when the
 * collection's own SynchroniseRequired or any appointment's flag is set. Writing one of these
 * flags pushes the value into every appointment as well. Removal goes through CalendarDAO before
 * the list is changed, and Remove also marks the owning calendar's Web flag.
 */
using System.Text;
using System.Collections;

using Renrero.Shared.Diagnostics;
using Renrero.Shared.CalendarBeans.DAO;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Synchronize;

namespace Renrero.Shared.CalendarBeans.Appointments
{
	public class ICAppointments : ICAppointmentsBean, IEnumerable, ICAppointmentsDirty, IDirty
	{  
        #region Member Variables
        /// <summary>
        /// Collection-level flags, kept apart from the per-appointment ones, so an empty collection
        /// can still report a change.
        /// </summary>
        private SynchroniseRequired dirty;
		/// <summary>
		/// The calendar stamped onto every appointment that passes through Add; it is null for the
		/// parameterless constructor and for Search results.
		/// </summary>
		private ICCalendar calendar;
		private ArrayList appointments;

        #endregion

        #region Public Properties
        public ICCalendar Calendar
		{
			get
			{
				return calendar;
			}
		}

		public bool All
		{
			get
			{
				// Stops at the first dirty appointment; the collection's own flag decides the
				// result only when no appointment is dirty.
				foreach(ICAppointment appointment in appointments)
					if(appointment.All)
						return true;
				return dirty.All;
			}
			set
			{
				foreach(ICAppointment appointment in appointments)
					appointment.All = value;
				dirty.All = value;
			}
		}

		public bool Web
		{
			get
			{
				foreach(ICAppointment appointment in appointments)
					if(appointment.Web)
						return true;
				return dirty.Web;
			}
			set
			{
				foreach(ICAppointment appointment in appointments)
					appointment.Web = value;
				dirty.Web = value;
			}
		}

		public bool Database
		{
			get
			{
				foreach(ICAppointment appointment in appointments)
					if(appointment.Database)
						return true;
				return dirty.Database;
			}
			set
			{
				foreach(ICAppointment appointment in appointments)
					appointment.Database = value;
				dirty.Database = value;
			}
		}
        #endregion

        #region Constructors and Destructor
		public ICAppointments()
		{
			calendar = null;
			dirty = new SynchroniseRequired();
			appointments = new ArrayList();
		}

		public ICAppointments(ICCalendar _calendar)
			: this()
		{
			calendar = _calendar;
		}
        #endregion

        #region Public Methods

		/// <summary>
		/// Returns a new collection with no calendar; matched appointments keep their own
		/// Calendar.
		/// </summary>
		public ICAppointments Search(SearchCriteria search)
		{
            ICAppointments results = new ICAppointments();
            if (this.appointments.Count > 0)
            {
                foreach (ICAppointment appt in appointments)
                {
                    if(search.Search(appt))
                    {
                        // Added straight to the list rather than through Add, which would
                        // overwrite each match's Calendar with this results collection's null
                        // calendar.
                        results.appointments.Add(appt);
                    }
                }
            }
            return results;
		}

		public bool RemoveAll()
		{
			// Remove all from database
			if(!CalendarDAO.Instance.DeleteCalendarsAppointments(calendar))
				return false;
			

			// Remove all from list
			appointments.Clear();

			return true;
		}

		public bool RemoveDuringSync()
		{
            // Walks backwards because Remove shifts later items down. Going forward over [a, b, c]
            // with b deletable, removing b at index 1 moves c to index 1, and the next step at
            // index 2 would skip it.
            for (int i = appointments.Count - 1; i >= 0;--i)
            {
                ICAppointment appt = (ICAppointment)appointments[i];
                if(appt.SyncInfo.Deleteable)
                    Remove(appt);
            }
            
			return true;
		}

		public string ToICal()
		{
            StringBuilder ical = new StringBuilder();
            ToICal(ical);
			return ical.ToString();
		}
        public void ToICal(StringBuilder iCal)
        {
			// Emits only the appointments' own components; ICCalendar.ToICal wraps them in the
			// VCALENDAR block and the time zone.
			foreach(ICAppointment appt in appointments)
				appt.ToICal(iCal);
        }
        public ICAppointment FindAppointmentWithUID(string uid)
        {
            foreach (ICAppointment a in this)
            {
                // Uses string ==, so the match is by value; the first match wins, and null means
                // there is none.
                if (a.UID == uid)
                {
                    return a;
                }
            }
            return null;
        }

        #endregion

        #region Interface: ICAppointmentsBean

        public ICAppointmentBean CreateAppointment()
		{
			// Bound to this collection's calendar but not added to the list; the caller must pass
			// it to Add to keep it.
			return new ICAppointment(calendar);
		}
        public void LoadModified(SyncDevice device)
        {
            Log.Dump();
            CalendarDAO.Instance.LoadModified(this, device);
        }

		#endregion
    
		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return appointments.GetEnumerator();
		}

        #endregion

        #region ICollection Members

        public int Add(ICAppointmentBean appt)
        {
			// Overwrites any calendar the appointment had, so adding it here moves it to this
			// collection's calendar. Returns the ArrayList index.
			appt.Calendar = calendar;
            return appointments.Add(appt);
        }

        public void AddRange(ICollection c)
        {
			foreach(ICAppointmentBean appt in c)
				Add(appt);
        }

        public void Clear()
        {
            // Only empties the list; unlike RemoveAll, nothing is deleted from the database.
            appointments.Clear();
       }

        public void Remove(ICAppointmentBean appt)
        {
			// Delete from database
			CalendarDAO.Instance.Delete(appt);

			// Delete from list
            appointments.Remove(appt);
			
			// Flags the owning calendar as needing a web update after the removal.
			calendar.Web = true;
		}


        #endregion
        
        #region ICollection Properties
		public int Count
		{
			get
			{
				return appointments.Count;
			}
		}

        public ICAppointmentBean this[int index]
        {
            get
            {
				return (ICAppointmentBean) appointments[index];
            }
            set
            {
                // Stores the value as given; unlike Add, it does not set the appointment's
                // Calendar.
                appointments[index] = value;
            }
        }
        #endregion

    }
}
