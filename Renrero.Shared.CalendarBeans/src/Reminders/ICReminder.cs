/*
 * ICReminder holds one appointment's alarm settings: whether to show a message, send email or play
 * a sound, how long before the start to fire, snooze state, dismissal date and the contact list.
 * Most property setters raise flags on a shared SynchroniseRequired object only when the value
 * really changes, so storage and Palm sync can tell what was edited. GetReminderDateFor works out
 * when the alarm fires from the owner's start time or the last snooze. ToICal writes a VALARM
 * block. Load fills the fields from a data row and then clears every dirty flag, so a freshly
 * loaded reminder does not count as changed.
 */
using System;
using System.Collections;
using System.Data;
using Renrero.Shared.DAO;
using Renrero.Shared.CalendarBeans.Appointments;
using Renrero.Shared.CalendarBeans.DAO;
using Renrero.Synchronize;
using System.Text;
using System.Runtime.InteropServices; 

namespace Renrero.Shared.CalendarBeans.Reminders
{
	/// <summary>
	/// The alarm information associated with an appointment. Will possibly have the ability to snooze, and can only be
	/// modified by the "owner." Adding, and deleting of recepiants is permited though.
	/// </summary>
	public class ICReminder : IDirty
	{
        #region Constants
        /// <summary>
        /// Lowest allowed snooze interval. The SnoozeInterval setter throws below it, Snooze raises
        /// smaller values up to it, and a new reminder starts with it.
        /// </summary>
        private const int intervalMinValue = 5;
        #endregion

        #region Member Variables
        private bool message;
		private bool email;
		private bool sound;
		private string file;
		private string summary;

		private ArrayList contacts;
		private bool enabled;
		private ICAppointmentBean owner;

		private string description;

        /// <summary>
        /// The interval in <see cref="displayIntervalUnits"/>
        /// </summary>
        private int displayInterval = Preferences.Instance.AlarmTime;
        /// <summary>
        /// The unit of <see cref="displayInterval"/>
        /// </summary>
        private ICDisplayIntervalUnits displayIntervalUnits = Preferences.Instance.AlarmDuration;

        /// <summary>
        /// Moment of the last Snooze call, and the base for the snooze units without "Before" in
        /// GetReminderDateFor. It is MinValue when the reminder was never snoozed.
        /// </summary>
        private System.DateTime snoozeTime;
        private bool snoozed;

        private System.DateTime dismissed;

		private int snoozeInterval;
		/// <summary>
		/// The first constructor never assigns this, so a new reminder has the enum's default value
		/// until Snooze, Update or Load sets it.
		/// </summary>
		private ICSnoozeIntervalUnits snoozeIntervalUnits;

        /// <summary>
        /// Per-target change flags (Database, Palm, All). Setters and Update raise them, Load
        /// clears them, and the Palm and Database properties read and write the same object.
        /// </summary>
        private SynchroniseRequired dirty = new SynchroniseRequired();


        #endregion


        #region Constructor

		/// <summary>
		/// A new reminder starts disabled, with no actions, never snoozed or dismissed, and with
		/// the minimum snooze interval. The display interval and its units come from the
		/// Preferences field initializers.
		/// </summary>
		public ICReminder(ICAppointmentBean _owner)
		{
			contacts = new ArrayList();
			message = false;
			email = false;
			sound = false;
			snoozed = false;
			snoozeInterval = intervalMinValue;
            snoozeTime = System.DateTime.MinValue;
            dismissed = DateTime.MinValue; //Indicates it has never been dismissed.
			owner = _owner;
			this.enabled = false;
			file = "";
			summary = "";
		}

		/// <summary>
		/// Copies every setting from another reminder under a new owner. The contact list is a new
		/// ArrayList holding the same Invitee objects, and the dirty flags are not copied: the copy
		/// starts with a fresh SynchroniseRequired.
		/// </summary>
		public ICReminder(ICReminder reminder, ICAppointmentBean _owner)
		{
			contacts = new ArrayList(reminder.contacts);
			message = reminder.message;
			email = reminder.email;
			sound = reminder.sound;
			file = reminder.file;
			summary = reminder.summary;
			description = reminder.description;

			enabled = reminder.enabled;

			snoozed = reminder.snoozed;
			snoozeInterval = reminder.snoozeInterval;
			snoozeIntervalUnits = reminder.snoozeIntervalUnits;
			snoozeTime = reminder.snoozeTime;
            dismissed = reminder.dismissed;

			displayInterval = reminder.displayInterval;
			displayIntervalUnits = reminder.displayIntervalUnits;

			owner = _owner;
		}
        #endregion

        #region Properties

        public bool DisplayMessage
		{
			get{return message;} 
			// Same pattern as the other setters: the Database flag is raised only when the value
			// differs, so assigning the current value leaves the reminder clean.
			set { if(message != value) {message = value; this.Dirty.Database=true; }}
		}

        public bool Enabled
        {
            get { return this.enabled; }
            set { if (this.enabled != value) { enabled = value; this.Dirty.Database = true; } }
        }

        public int DisplayInterval
		{
			get{return displayInterval;} 
			// Unlike most setters, this one also raises the Palm flag, because a change to the
			// lead time must reach the Palm target as well as the database.
			set { if(displayInterval != value) {displayInterval = value; this.Dirty.Database=true; this.Dirty.Palm = true;} }
		}

		public System.DateTime SnoozeTime
		{
			get{return snoozeTime;} 
			set { if(snoozeTime != value) {snoozeTime = value; this.Dirty.Database=true; } }
		}

		public bool Snoozed
		{
			get{return snoozed;} 
			set { if(snoozed != value) {snoozed = value; this.Dirty.Database=true; } }
		}

        /// <summary>
        /// Indicates when the reminder was dismissed. 
        /// A few special cases:
        /// <c>DateTime.MinValue</c>: The reminder has never been dissmissed
        /// <c>DateTime.MaxValue</c>: The reminder is marked as dismissed, but the client application has not picked that up yet.
        /// Other dates: Indicates the reminder is dismissed, and inticates the time the client has dismissed it at.
        /// </summary>
        public System.DateTime DismissedDate
        {
            get { return dismissed; }
            // Unlike the other setters, this raises every flag even when the date is unchanged, so
            // SetDismissed and ResetDismissed always force a sync.
            set { dismissed = value; this.Dirty.All = true; }
        }

        /// <summary>
        /// Sets the reminder to dismissed. This can be optimized by using a magic value of <c>DateTime.MaxValue</c> to indicate
        /// that a remidner has been manually dismissed, but the clients have not been updated on this.
        /// </summary>
        public void SetDismissed()
        {
            this.DismissedDate = DateTime.MaxValue;
        }


        /// <summary>
        /// Sets the reminder to not dismissed. In practice this equivilant to setting the date to an unset value.
        /// </summary>
        public void ResetDismissed()
        {
            this.DismissedDate = DateTime.MinValue;
        }

		public int SnoozeInterval
		{
			get{return snoozeInterval;} 
			set {
                // The range check runs only when the value differs, so assigning the current value
                // never throws. A new value below 5 throws ArgumentOutOfRangeException before
                // anything is stored.
                if (snoozeInterval != value)
                {
                    if (value < intervalMinValue)
                    {
                        throw new ArgumentOutOfRangeException("Snooze interval out of range");
                    }
                    snoozeInterval = value; this.Dirty.Database = true;

                } }
		}

		public ICSnoozeIntervalUnits SnoozeIntervalUnits
		{
			get{return snoozeIntervalUnits;} 
			set { if(snoozeIntervalUnits != value) {snoozeIntervalUnits = value; this.Dirty.Database=true; } }
		}

		public ICDisplayIntervalUnits DisplayIntervalUnits
		{
			get{return displayIntervalUnits;} 
			set { if(value != displayIntervalUnits) {displayIntervalUnits = value; this.Dirty.Database=true; this.Dirty.Palm=true; } }
		}

		public void Snooze(int intervalUnits, int interval)
		{
			// The int is cast without checking that it names a defined unit. An undefined unit
			// matches no case in GetReminderDateFor, which then returns the appointment start.
			Snooze((ICSnoozeIntervalUnits)intervalUnits, interval);
		}

		public void Snooze(ICSnoozeIntervalUnits intervalUnits, int interval)
		{
			// Clamps instead of throwing, unlike the SnoozeInterval setter. Snooze(Minutes, 2)
			// stores 5, sets snoozeTime to now, and the reminder becomes due 5 minutes later.
			if(interval<intervalMinValue)
			{
				interval = intervalMinValue;
			}
			// Writes the fields directly rather than through the properties, so snoozing raises no
			// dirty flags.
			snoozeInterval = interval;
			snoozeIntervalUnits = intervalUnits;  
			snoozeTime = System.DateTime.Now;
			snoozed = true;
		}

        public DateTime ReminderDate
        {
            get
            {
                return this.GetReminderDateFor(this.owner);
            }
        }

        /// <summary>
        /// Get the Reminder Date for the given faux owner. This call is for substitution of the Appointment
        /// <see cref="owner"/>. For <c>RecurrenceException</c>s, the owner is the exception. However, the 
        /// exception may not contain the Reminder eg: Appointment.StartDateTime is inherited from the owner.
        /// Checking the snoozeTime is important because a user may snooze a recurrence instance and then delete
        /// the <c>RecurrenceException</c> 
        /// </summary>
        /// <param name="fauxOwner"></param>
        /// <returns>The time at which the reminder should be shown</returns>
        public DateTime GetReminderDateFor(ICAppointmentBean fauxOwner)
        {
            // The start time is read from fauxOwner rather than owner, so a recurrence instance
            // can borrow this reminder's settings against its own start.
            DateTime appointmentStart = fauxOwner.StartDateTime;

            // Any exception, such as a date pushed past the DateTime range (AddDays on a start
            // near MinValue throws ArgumentOutOfRangeException), falls back to the appointment
            // start rather than failing.
            try
            {
                DateTime snooze = this.SnoozeTime;
                DateTime now = DateTime.Now;
                long val;
                // While snoozed, units without "Before" count forward from the snooze time and the
                // "Before" units count back from the start. For example, 10 Minutes after a snooze
                // at 08:50 gives 09:00, while 10 MinutesBefore a 09:00 start gives 08:50.
                if (this.Snoozed)
                {
                    val = this.SnoozeInterval;
                    switch (this.SnoozeIntervalUnits)
                    {
                        case ICSnoozeIntervalUnits.Days:
                            return snooze.AddDays(val);
                        case ICSnoozeIntervalUnits.DaysBefore:
                            return appointmentStart.AddDays(-val);
                        case ICSnoozeIntervalUnits.Hours:
                            return snooze.AddHours(val);
                        case ICSnoozeIntervalUnits.HoursBefore:
                            return appointmentStart.AddHours(-val);
                        case ICSnoozeIntervalUnits.Minutes:
                            return snooze.AddMinutes(val);
                        case ICSnoozeIntervalUnits.MinutesBefore:
                            return appointmentStart.AddMinutes(-val);
                        case ICSnoozeIntervalUnits.Months:
                            // AddMonths takes an int. Math.Min keeps the cast from wrapping,
                            // although val comes from an int property and is already in range.
                            return snooze.AddMonths((int)Math.Min(val, Int32.MaxValue));
                        case ICSnoozeIntervalUnits.MonthsBefore:
                            return appointmentStart.AddMonths(-(int)Math.Min(val, Int32.MaxValue));
                    }
                }
                else
                {
                    // When not snoozed, every unit counts back from the start. A start of 09:00
                    // with 15 Minutes gives 08:45.
                    val = this.DisplayInterval;

                    switch (this.DisplayIntervalUnits)
                    {

                        case ICDisplayIntervalUnits.Days:
                            return appointmentStart.AddDays(-val);
                        case ICDisplayIntervalUnits.Hours:
                            return appointmentStart.AddHours(-val);
                        case ICDisplayIntervalUnits.Minutes:
                            return appointmentStart.AddMinutes(-val);
                        case ICDisplayIntervalUnits.Weeks:
                            // Weeks are turned into days, so 2 Weeks moves the time back 14 days.
                            return appointmentStart.AddDays(-7 * val);
                        case ICDisplayIntervalUnits.Months:
                            return appointmentStart.AddMonths(-(int)Math.Min(val, Int32.MaxValue));
                    }
                }

                //Equality in all comparisons above suggest a bug. Dont do anything so that we don't get stuck.
                return appointmentStart;
            }
            catch (Exception)
            {
                return appointmentStart;
            }

        }

        public ICAppointmentBean Owner
        {
            get { return owner; }
            // Changing the owner raises no dirty flag.
            set { if (owner != value) {owner = value;} }
        }

        public bool SendEmail
        {
            get { return email; }
            set { if (email != value) { email = value; this.Dirty.Database = true; } }

        }

        public ArrayList SendTo
        {
            // Returns the live list, so adding to it directly skips the dirty tracking that
            // AppendContact and AppendContacts do.
            get { return contacts; }
           
        }

        public string SoundFile
        {
            get { return file; }
            set { if (file != value) { file = value; this.Dirty.Database = true; } }
        }

        public bool PlaySound
        {
            get { return sound; }
            set { if (sound != value) { sound = value; this.Dirty.Database = true; } }
        }

        public string Description
        {
            get { return description; }
            set { if (description != value) { description = value; this.Dirty.Database = true; } }
        }

        public string Summary
        {
            get { return summary; }
            set { if (summary != value) { summary = value; this.Dirty.Database = true; } }
        }


        /// <summary>
        /// Remnant for Palm Interfacing.
        /// </summary>
        public ArrayList Attendees
        {
            // The same list object as SendTo.
            get { return this.contacts; }
        }

        /// <summary>
        /// This var tells whether this bean is to be palm synced.
        /// </summary>
        public bool Palm
        {
            get { return this.dirty.Palm; }
            set { this.dirty.Palm = value; }
        }

        /// <summary>
        /// This var tells whether this bean is to be database synced
        /// </summary>
        public bool Database
        {
            get { return this.dirty.Database; }
            set { this.dirty.Database = value; }
        }

        #endregion

        #region Interface Implementations
        public SynchroniseRequired Dirty
		{
			get { return dirty; }
		}
        #endregion

        #region Public Methods

		/**
	 * Update from another copy of a reminder
	 */
		public void Update(ICReminder reminder)
		{
			// The first four fields go through their properties, which raise specific flags, and
			// each change then raises All as well. Any difference at all marks every target dirty.
			// Contacts and owner are not copied.
			if(DisplayInterval != reminder.DisplayInterval)
			{
				DisplayInterval = reminder.DisplayInterval;
				this.Dirty.All = true;
			}
			
			if(DisplayIntervalUnits != reminder.DisplayIntervalUnits) 
			{
				DisplayIntervalUnits = reminder.DisplayIntervalUnits;
				this.Dirty.All = true;
			}
			if(DisplayMessage != reminder.DisplayMessage) 
			{
				DisplayMessage = reminder.DisplayMessage;
				this.Dirty.All = true;
			}
			if(message != reminder.message) 
			{
				message = reminder.message;
				this.Dirty.All = true;
			}

			if(email != reminder.email) 
			{
				email = reminder.email;
				this.Dirty.All = true;
			}

			if(sound != reminder.sound) 
			{
				sound = reminder.sound;
				this.Dirty.All = true;
			}

			if(file != reminder.file) 
			{
				file = reminder.file;
				this.Dirty.All = true;
			}

			if(summary != reminder.summary) 
			{
				summary = reminder.summary;
				this.Dirty.All = true;
			}

			if(description != reminder.description) 
			{
				description = reminder.description;
				this.Dirty.All = true;
			}

			if(Enabled != reminder.Enabled) 
			{
				Enabled = reminder.Enabled;
				this.Dirty.All = true;
			}

			if(snoozed != reminder.snoozed) 
			{
				snoozed = reminder.snoozed;
				this.Dirty.All = true;
			}

            // Copies the field directly, so a MaxValue "dismissed but not yet picked up" marker
            // carries across unchanged.
            if (this.dismissed != reminder.dismissed)
            {
                this.dismissed = reminder.dismissed;
                this.Dirty.All = true;
            }

			if(snoozeInterval != reminder.snoozeInterval) 
			{
				snoozeInterval = reminder.snoozeInterval;
				this.Dirty.All = true;
			}
			if(snoozeIntervalUnits != reminder.snoozeIntervalUnits) 
			{
				snoozeIntervalUnits = reminder.snoozeIntervalUnits;
				this.Dirty.All = true;
			}

			if(snoozeTime != reminder.snoozeTime) 
			{
				snoozeTime = reminder.snoozeTime;
				this.Dirty.All = true;
			}
		}

		public void AppendContacts(ArrayList array)
		{
			// Raises every flag even when the array is empty, and adds the entries without
			// checking for duplicates, unlike AppendContact.
			this.Dirty.All = true;
			contacts.AddRange(array);
		}

		public void AppendContact(Invitee contact)
		{
			// Contains compares entries with Invitee's Equals, so an equal contact is skipped and
			// no flag is raised.
			if(!contacts.Contains(contact))
			{
				contacts.Add(contact);
				this.Dirty.All = true;
			}
			
		}

	
            public string ToICal()
            {
                StringBuilder iCal = new StringBuilder();
                ToICal(iCal);

                return iCal.ToString();
            }

            public void ToICal(StringBuilder iCal)
            {
                // The trigger is a negative duration measured from the event start. A 15 Minutes
                // interval writes "-PT15M", and 2 Weeks writes "-P2W".
                iCal.Append("BEGIN:VALARM\r\n");
                iCal.AppendFormat("TRIGGER;VALUE=DURATION:");
                switch (DisplayIntervalUnits)
                {
                    case ICDisplayIntervalUnits.Minutes:
                        iCal.AppendFormat("-PT{0}M\r\n", DisplayInterval);
                        break;
                    case ICDisplayIntervalUnits.Hours:
                        iCal.AppendFormat("-PT{0}H\r\n", DisplayInterval);
                        break;
                    case ICDisplayIntervalUnits.Days:
                        iCal.AppendFormat("-P{0}D\r\n", DisplayInterval);
                        break;
                    case ICDisplayIntervalUnits.Weeks:
                        iCal.AppendFormat("-P{0}W\r\n", DisplayInterval);
                        break;
                    case ICDisplayIntervalUnits.Months:
                        // The month unit is written as a day count, found by stepping back
                        // DisplayInterval months from the owner's start and measuring the gap. One
                        // month back from mid-March in a non-leap year gives "-P28D".
                        DateTime appTime = this.Owner.StartDateTime.AddMonths(-DisplayInterval);
                        TimeSpan span = this.Owner.StartDateTime.Subtract(appTime);
                        iCal.AppendFormat("-P{0}D\r\n", Math.Abs(span.Days));
                        break;
                }
                // At most one ACTION is written, chosen in this order: sound, then display, then
                // email. If none of the three is set, the alarm has no ACTION line.
                if (PlaySound)
                {
                    iCal.Append("ACTION:AUDIO\r\n");
                    iCal.AppendFormat("ATTACH;FMTTYPE=audio/basic:{0}\r\n", SoundFile);
                }
                else if (DisplayMessage)
                {
                    iCal.Append("ACTION:DISPLAY\r\n");
                    iCal.AppendFormat("DESCRIPTION:{0}\r\n", ICalParser.ICalUtil.Quote(Description));
                }
                else if (SendEmail)
                {
                    iCal.Append("ACTION:EMAIL\r\n");
                    foreach (Invitee proxy in contacts)
                    {
                        // Writes one ATTENDEE line per contact in list order, using each Invitee's
                        // Email.
                        iCal.AppendFormat("ATTENDEE:MAILTO:{0}\r\n", proxy.Email);
                    }
                }
                iCal.Append("END:VALARM\r\n");
            }

            public bool Load(DataRow row)
            {

                //Alarm Mode
                this.Enabled = (bool)row["al_enabled"];

                if (this.Enabled)
                {
                    //Alarm Interval/Units
                    this.DisplayInterval = (short)row["al_minutes"];
                    // Interval columns are cast with (short), so they must be read as Int16. Unit
                    // names are parsed ignoring case, and a name that matches no enum member
                    // throws.
                    this.DisplayIntervalUnits = (ICDisplayIntervalUnits)Enum.Parse(typeof(ICDisplayIntervalUnits), (string)row["al_IntervalUnits"], true);

                    //Alarm Sound
                    this.sound = (bool)row["al_sound"];
                    this.file = (string)row["al_soundfile"];

                    //Alarm display
                    this.message = (bool)row["al_display"];
                    this.description = Dao.Unquote((string)row["al_desc"]);

                    //Alarm email
                    this.email = (bool)row["al_email"];
                    this.summary = Dao.Unquote((string)row["al_summary"]);

                    // A non-date value such as DBNull leaves the current dismissed value in place.
                    if (row["al_dismissed"] is DateTime)
                    {
                        this.dismissed = (DateTime)row["al_dismissed"];
                    }

                    //Snoozed
                    this.snoozed = (bool)row["al_snoozed"];
                    this.snoozeInterval = (short)row["al_snoozeInterval"];
                    this.snoozeIntervalUnits = (ICSnoozeIntervalUnits)Enum.Parse(typeof(ICSnoozeIntervalUnits), (string)row["al_snoozeIntervalUnits"], true);
                    // Reset first, so a null snooze time column leaves the reminder with no snooze
                    // time rather than a stale one.
                    this.snoozeTime = System.DateTime.MinValue;

                    if (row["al_snoozeTime"] is DateTime)
                    {
                        this.snoozeTime = (DateTime)row["al_snoozeTime"];
                    }

                    if (email)
                    {
                        // Contacts are loaded through CalendarDAO only when email alarms are on.
                        CalendarDAO.Instance.GetAlarmContacts(this);
                    }
                }
                // Clears the flags raised by the property writes above, so the loaded state counts
                // as already in sync. Load always returns true.
                Dirty.All = false;
                return true;
            }

        #endregion

    }
}
