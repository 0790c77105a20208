/*
 * Holds one calendar appointment, tracks which stores need its changes, and converts it to
 * iCalendar text and to and from handheld DateBookRec records for the synchroniser. Setters that
 * change a value raise All or Database. These flags land in the dirty flags and, for a Palm or
 * Outlook calendar, in syncInfo. The getters OR in the flags of attachments, reminder and
 * recurrence rule. Copies come from the copy constructor and the Create*Copy methods. Import goes
 * through the public setters, Export hands a record to an adapter and stores the returned id, and
 * Equals compares a record using the same conversions Export applies.
 */
using System;
using System.Collections;
using System.Text;
using Renrero.Shared.Diagnostics;
using Renrero.Shared.CalendarBeans.Reminders;
using Renrero.Shared.CalendarBeans.Recurrence;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.DAO;
using Renrero.Shared.CalendarBeans.SyncCals;
using Renrero.Synchronize;
using Renrero.Shared.CalendarBeans.ICalParser;

namespace Renrero.Shared.CalendarBeans.Appointments
{
	public partial class ICAppointment : ICAppointmentBean, ICAppointmentDirty, ISync, IDirty
	{
		/// <summary>
		/// Set to true only at the end of the copy constructor.
		/// </summary>
		private bool copied;
		private Attachments attachments;
		/// <summary>
		/// CreateLinkedCopy sets this to the ID of the source appointment's calendar; otherwise
		/// Guid.Empty.
		/// </summary>
		private Guid copyOf;
		private ICCalendar calendar;
		private Invitee organizer;
		private int sequence;
		private string status;
		private Guid id;
		private string uid;
		private ICTimeZone tz;
		private ICRecurrence recurrenceRule;
		/// <summary>
		/// DateTime.MinValue means no recurrence id; IsAnomoly and ToICal test for a value above
		/// MinValue.
		/// </summary>
		private DateTime recurrenceId;
		/// <summary>
		/// The recurring appointment this one is an instance of, set by CreateRecurrenceCopy; null
		/// otherwise.
		/// </summary>
		private ICAppointment recurrence;
		private bool allDayEvent;
		private string subject;
		private string description;
		private ICReminder reminder;
		private DateTime start;
		private DateTime end;
		private string location;
		private bool newRecord;
		/// <summary>
		/// A new object for each appointment built from scratch; the copy constructor takes the
		/// source's reference, so copies share it.
		/// </summary>
		private object anomolyID;
		/// <summary>
		/// Local change flags. The per-device ids and change and delete flags live in syncInfo.
		/// </summary>
		private SynchroniseRequired dirty;
		private SyncInfo syncInfo;

		public bool Web 
		{
			// The recurrence rule's Web flag counts only while the appointment recurs; the setter
			// touches only the appointment's own flag.
			get{return dirty.Web || (Recurs ? recurrenceRule.Web : false);}
			set	{dirty.Web = value;}
		}

		public bool All 
		{
			get 
			{
				// Reading this getter has side effects on a Palm calendar: pending Palm flags on
				// the recurrence or reminder move onto syncInfo and are cleared on the children.
				if(calendar != null && Calendar.Type.Equals(ICCalendar.Types.Palm))
				{
					if((Recurs && recurrenceRule!= null && recurrenceRule.Palm) || (HasReminder && Reminder.Enabled && reminder != null && reminder.Palm))
					{
						syncInfo.Palm = true;
						if(recurrenceRule != null)
						{
							recurrenceRule.Palm = false;							
						}
						if(HasReminder)
						{
							reminder.Palm = false;
						}
					}
				} 				
				// The reminder adds its Database flag to this result, while the recurrence rule,
				// attachments and syncInfo add their All flags.
				return dirty.All | attachments.All | (reminder==null?false:reminder.Database) | (recurrenceRule==null?false:recurrenceRule.All) | syncInfo.All;
			}			
			set
			{	
				// The value also goes to the flag of the calendar's device, so setting All to
				// false clears that device flag too; for other calendar types only dirty changes.
				dirty.All = value;
				if(calendar != null)
				{
					if(Calendar.Type.Equals(ICCalendar.Types.Palm))
					{
						syncInfo.Palm = value;
					}
					else if(Calendar.Type.Equals(ICCalendar.Types.Outlook))
					{
						syncInfo.Outlook = value;
					}
				}
			}
		}

		public bool Database 
		{
			get 
			{				
				if(calendar != null && Calendar.Type.Equals(ICCalendar.Types.Palm))
				{
					if((Recurs && recurrenceRule!= null && recurrenceRule.Palm) || (HasReminder && Reminder.Enabled && reminder != null && reminder.Palm))
					{
						SyncInfo.Palm = true;
						if(recurrenceRule != null)
						{
							recurrenceRule.Palm = false;
						}
						if(HasReminder)
						{
							reminder.Palm = false;
						}
					}
				} 
				return dirty.Database | attachments.Database | (reminder==null?false:reminder.Database) | (recurrenceRule==null?false:recurrenceRule.Database) | syncInfo.Database;
			}			
			set
			{	
				// Unlike All, this leaves the syncInfo device flags alone, so Organizer, Calendar
				// and Reminder changes mark only the database.
				dirty.Database = value;
			}
		}

		public bool Copied
		{
			get	{return copied;}
		}
		public bool NewRecord
		{
			set {newRecord = value;}
			get {return newRecord;}
		}

		public SyncInfo SyncInfo
		{
			set{syncInfo = value;}
			get{return syncInfo;}
		}

		public Invitee Organizer
		{
			get	{
				return organizer;
			}
			set	{
				if(organizer != value)
				{
					organizer = value;
					Database = true;
				}
			}
		}

		public string Description
		{
			get	{return description;}
			set	{
				if(description != value)
				{
					description = value;
					All = true;
				}
			}
		}
		
		public int Sequence
		{
			get	{return sequence;}
			set {sequence = value;}
		}

		public int Duration
		{
			get	{
				// The cast truncates: a span of 90 minutes 40 seconds gives 90.
				int duration = (int) (EndDateTime-StartDateTime).TotalMinutes;
				return duration;
			}
		}

		public string Location
		{
			get	{return location;}
			set	{
				if(location != value)
				{
					location = value;
					All = true;
				}
			}
		}

		public string Status
		{
			get	{return status;}
			set {status = value;}
		}

		public Guid ID
		{
			get	{return id;}
			set {id = value;}
		}
		
		public string UID
		{
			get	{	return uid;}
			set {uid = value;}
		}

		public object AnomolyID
		{
			get	{return anomolyID;}
		}

		public bool HasReminder
		{
			get {return (reminder != null);}
		}

		public ICTimeZone TZ
		{
			get {return tz;}
			set {tz = value;}
		}

		public ICRecurrence RecurrenceRule
		{
			set	{
				if(recurrenceRule != value)
				{
					recurrenceRule = value;
					All = true;
				}
			}
			get	{return recurrenceRule;}
		}

		public Attachments Attachments 
		{
			get {return attachments;}
		}

		public ICCalendar Calendar
		{
			get	{return calendar;}
			set {
				if(calendar != value)
				{
					calendar = value;
					Database = true;
				}
			}
		}

		public ICReminder Reminder
		{
			set	{
				if(reminder != value)
				{
					reminder = value;
					Database = true;
				}
			}
			get {
				if(reminder == null)
				{
					// Lazy creation means this getter never returns null, and after any read
					// HasReminder is true.
					reminder = new ICReminder(this);
				}
				return reminder;}
		}

		public ICAppointment Recurrence
		{
			get	{return recurrence;}
		}

		public Guid CopyOf
		{
			set	{copyOf = value;}
			get	{return copyOf;}
		}

		public bool HalfHourOrLess
		{
			get {
				// The comparison is inclusive and also holds for zero or negative spans, for
				// example when end is before start.
				return (EndDateTime - StartDateTime <= new TimeSpan(0,0,30,0));
			}
		}
		
		public DateTime RecurrenceId
		{
			get	{return recurrenceId;}
			set	{
				if(recurrenceId != value)
				{
					recurrenceId = value;
					All = true;
				}
			}
		}

		public bool AllDayEvent
		{
			get	{return allDayEvent;}
			set	{
				if(allDayEvent != value)
				{
					allDayEvent = value;
					// This runs before All is raised, so any start or end adjustment made there is
					// part of the same change.
					SetReasonableStartAndEndTimes();					
					All = true;
				}
			}
		}

		public string Subject
		{
			get	{return subject;}
			set	{
				if(subject != value)
				{
					subject = value;					
					All = true;
				}
			}
		}

		public DateTime StartDate
		{
			get	{return start.Date;}
		}
		public TimeSpan StartTime
		{
			get
			{
				if(AllDayEvent)
				{
					return TimeSpan.Zero;
				}
				else
				{
					return start.TimeOfDay;
				}
			}
		}
		
		public DateTime StartDateTime
		{
			get	{return start;}
			set	{
				if(start != value)
				{
					start = value;
					All = true;
				}
			}
		}
		public DateTime ApparentEndDateTime
		{
			get
			{
				// For example, a one-day event on day D has EndDateTime at midnight of D+1, and
				// this returns midnight of D.
				if(allDayEvent)//noted end stored as next day midnight
				{
					return EndDateTime.AddDays(-1);
				}
				else
				{
					return EndDateTime;
				}
			}
			set
			{
				if(AllDayEvent)
				{ 
					// The start moves back to the new end's date at midnight so that start never
					// lies after the apparent end.
					if(value.Date < StartDateTime.Date)
					{
						StartDateTime = value.Date; // move the start back to first of day
					}
					// The stored end is one day after value and keeps value's time of day; setting
					// midnight of D stores midnight of D+1.
					EndDateTime = value.AddDays(1);
				}
				else
				{
					EndDateTime = value;
				}
			}
		}
		public DateTime EndDateTime
		{
			get {return end;}
			set {
				if(end != value)
				{
					end = value;
					
					All = true;
				}
			}
		}

		public DateTime ApparentEndDate
		{
			get
			{				
				if(allDayEvent)//noted end stored as next day midnight
				{
					return EndDate.AddDays(-1);
				}
				else
				{
					return EndDate;
				}
			}
			
		}
		public DateTime EndDate
		{
			get	{return end.Date;}
		}
		public TimeSpan EndTime
		{
			get
			{
				if(AllDayEvent)
				{
					return TimeSpan.Zero;
				}
				else
				{
					return end.TimeOfDay;
				}
			}
		}
		
		/// <summary>
		/// Builds an empty all-day appointment with no calendar and both times at
		/// DateTime.MinValue.
		/// </summary>
		public ICAppointment() : this ("",DateTime.MinValue, DateTime.MinValue,true, null )
		{
		}
				
		public ICAppointment(string _subject, DateTime _start, DateTime _end, bool _allday,ICCalendar _calendar) 
		{
			start = _start;
			end = _end;
			allDayEvent = _allday;
			
			// Only a timed appointment whose end is not after its start is adjusted, and this
			// happens before calendar, subject and the flag objects are set.
			if(_allday == false && _end <= _start)//bad date times
			{
				SetReasonableStartAndEndTimes();
			}
			
			calendar = _calendar;
			subject = _subject;
			// syncInfo and dirty must exist before the All setter runs on the last line; that
			// setter also raises the Palm or Outlook flag for such a calendar.
			syncInfo = new SyncInfo(SyncInfo.SyncType.None);
			dirty = new SynchroniseRequired();
			attachments = new Attachments();

			recurrenceRule = new ICRecurrence();
			reminder = new ICReminder(this);
			anomolyID = new object();
			recurrenceId = DateTime.MinValue;
			id = Guid.Empty;
			copyOf = Guid.Empty;
			// The copy constructor does not copy uid. CreateRecurrenceCopy and CreateLinkedCopy
			// copy it back, and CreateAnomolousCopy keeps the new one.
			uid = Guid.NewGuid().ToString(); //new Uid for each new appointment
			newRecord = false;
			sequence = 0;
			status = "";
			description = "";
			location = "";
			organizer = null;
			recurrence = null;

			// Without a calendar or a calendar zone, tz stays null and ToICal writes floating
			// times.
			if(calendar != null && calendar.TZ != null)
			{
				tz = calendar.TZ;//init to our calendar's timezone
			}
			else
			{
				tz = null;
			}
			
			// A freshly built appointment therefore counts as changed everywhere until something
			// clears All.
			All = true;
		}

		public ICAppointment(ICCalendar _calendar) : this("",DateTime.MinValue, DateTime.MinValue,true, _calendar )
		{
		}

		public ICAppointment(ICAppointment appointment, ICCalendar _calendar) : this(appointment)
		{
			// The calendar field is replaced directly, so Database is not raised and tz still
			// comes from the source.
			calendar = _calendar;
		}

		/* this makes a copy of an appointment */
		public ICAppointment(ICAppointment appointment) :
			this(appointment.Subject, appointment.StartDateTime, appointment.EndDateTime, appointment.AllDayEvent, appointment.Calendar)
		{	
			// Fields not passed through the chained constructor are copied here. id, syncInfo and
			// the dirty flags stay freshly initialised.
			description = appointment.Description;
			sequence = appointment.sequence;
			tz = appointment.tz;
			organizer = appointment.Organizer;
			status = appointment.status;
			recurrenceId = appointment.RecurrenceId;
			recurrence = appointment.Recurrence;	
			anomolyID = appointment.anomolyID;

			// Reading Reminder on the source creates one there if it had none, so this branch
			// always runs and the copy always gets its own reminder.
			if(appointment.Reminder != null)
			{
				reminder = new ICReminder(appointment.Reminder, this);
			}

			// Each attachment is rebuilt from its file Uri, so the copy's list is separate from
			// the source's.
			foreach(Attachment a in appointment.Attachments)
			{				
				Attachments.Add(new Attachment(a.File));
			}

			if(appointment.recurrenceRule != null)
			{
				// The copy gets its own rule object built from the source's rule.
				recurrenceRule = new ICRecurrence(appointment.RecurrenceRule);
			}
			
			copied = true;
		}

		/// <summary>
		/// Start, end, subject, all-day and description are written straight to the fields, so the
		/// AllDayEvent setter's time adjustment is not run. Sequence, TZ and Status change without
		/// raising any flag.
		/// </summary>
		public void Update(ICAppointmentBean appt)
		{
			if(start != appt.StartDateTime)
			{
				start = appt.StartDateTime;
				All = true;
			}
			if(end != appt.EndDateTime)
			{
				end = appt.EndDateTime;
				All = true;
			}
			if(subject != appt.Subject)
			{
				subject = appt.Subject;
				All = true;
			}
			if(allDayEvent != appt.AllDayEvent)
			{
				allDayEvent = appt.AllDayEvent;
				All = true;
			}
			if(description != appt.Description)
			{
				description = appt.Description;
				All = true;
			}
			if(Sequence != appt.Sequence)
			{
				Sequence = appt.Sequence;
			}
			if(TZ != appt.TZ)
			{
				TZ = appt.TZ;
			}
			// A null organizer on the incoming bean never clears the local one.
			if(appt.Organizer != null)
			{
				if(Organizer == null || !Organizer.Equals(appt.Organizer))
				{
					Organizer = appt.Organizer;
				}
			}
			if(Status != appt.Status)
			{
				Status = appt.Status;
			}
			// A reminder is added or updated only when the incoming bean has one; a local reminder
			// is kept when it has none.
			if(appt.HasReminder)
			{
				if(!HasReminder)
				{
					reminder = new ICReminder(appt.Reminder, this);
				}
				else
				{
					Reminder.Update(appt.Reminder);
				}

			}
			// The list is rebuilt when the incoming one is non-empty or the counts differ. Two
			// empty lists leave it alone, and an empty incoming list against two local files
			// clears them.
			if(appt.Attachments.Count > 0 || appt.Attachments.Count != this.Attachments.Count)
			{
				this.Attachments.RemoveAll();
				
				foreach(Attachment a in appt.Attachments)
				{				
					Attachments.Add(new Attachment(a.File));
				}		
				All = true;
			}
			if(appt.RecurrenceRule == null && recurrenceRule != null)
			{
				recurrenceRule = null;
				All = true;
			}
			else if(appt.RecurrenceRule != null && recurrenceRule == null)
			{						
				// The setter stores the incoming rule object itself, so both beans then share one
				// rule.
				RecurrenceRule = appt.RecurrenceRule;
				All = true;
			}
			else if(appt.RecurrenceRule != null && recurrenceRule != null)
			{				
				// When both sides have rules, the local rule is updated in place rather than
				// replaced.
				recurrenceRule.Update(appt.RecurrenceRule);				
			}
		}

		public ICAppointment CreateRecurrenceCopy(DateTime date)
		{
			ICAppointment copy = new ICAppointment(this);			
			
			// The instance points back at this appointment and keeps its uid, which makes
			// IsRecurrence true.
			copy.recurrence = this;			
			copy.uid = uid;
			copy.RecurrenceRule = new ICRecurrence();
			// The same reminder object is assigned, so the instance and the recurring appointment
			// share it.
			copy.Reminder = Reminder;
			
			// This takes the year, month and day from date and the hour, minute and second from
			// this start; milliseconds are dropped.
			DateTime startdatetime = new DateTime(date.Year, date.Month, date.Day, StartDateTime.Hour,StartDateTime.Minute,StartDateTime.Second);
			copy.StartDateTime = startdatetime;
			// The duration is kept: a 9:30 to 10:15 appointment copied to date D becomes 9:30 to
			// 10:15 on D.
			copy.EndDateTime = startdatetime.Add(EndDateTime-StartDateTime);
			
			
			return copy;
		}

		public ICAppointment CreateAnomolousCopy()
		{
			ICAppointment copy = new ICAppointment(this);	
					
			copy.recurrence = null;
		
			// recurrenceId becomes midnight of the start date, so IsAnomoly turns true unless that
			// date is DateTime.MinValue's.
			copy.recurrenceId = StartDate;
			
			return copy;			
		}

		public ICAppointment CreateLinkedCopy(ICCalendar cal)
		{
			
			ICAppointment copy = new ICAppointment(this);

			// The copy is built before this check, and a null Calendar fails here as well.
			if(Calendar.ID == Guid.Empty) 
			{
				throw new ApplicationException("The appointment that this is a copy of MUST have a valid ID");
			}
	
			// The copy stays on this appointment's calendar, as the copy constructor set it, and
			// records that calendar's ID in copyOf.
			copy.copyOf = Calendar.ID;
			copy.uid = uid;			
						
			return copy;
		}

		public void AddExemption(DateTime onDay)
		{
			// This needs a non-null recurrence rule.
			recurrenceRule.AddExemption(onDay);
			All = true;
		}

		public void AppendAttachments(string[] array)
		{
			foreach(string item in array)
			{
				AppendAttachment(item);	
			}
		}

		public void AppendAttachment(string item)
		{			
			foreach(Attachment a in attachments)
			{
				// Files are matched by their Uri string form, so the same path given twice is
				// added once. The Uri constructor throws for strings it cannot parse as absolute.
				if(a.File.ToString() == new Uri(item).ToString())//URI path is absolute and hence may be a different object than the other appointments				
					return;
			}
			// Adding an attachment here raises no change flag.
			attachments.Add(new Attachment(new Uri(item)));				
		}


		public bool Recurs
		{			
			get{return (recurrenceRule!=null && recurrenceRule.Recurs);}
		}
		public bool IsRecurrence
		{
			get {return recurrence != null;}
		}
		public bool IsAnomoly
		{
			// Only values later than DateTime.MinValue count, which matches the default set in the
			// constructor.
			get {return recurrenceId > DateTime.MinValue;}
		}
		public string ToICal()
		{
			StringBuilder iCal = new StringBuilder();
			ToICal(iCal);
			return iCal.ToString();
		}
		public void ToICal(StringBuilder iCal)
		{
			
			// Properties are written one per line, each ending in CRLF as iCalendar requires.
			iCal.Append("BEGIN:VEVENT\r\n");			
			iCal.AppendFormat("UID:{0}\r\n", UID);
			
			if(AllDayEvent)
			{				
				iCal.AppendFormat("DTSTART;VALUE=DATE:{0}\r\n", StartDateTime.ToString("yyyyMMdd"));
				// For an all-day event the stored end is already the next day, which fits the
				// exclusive DTEND of a date value: an event on day D writes D and D+1.
				iCal.AppendFormat("DTEND;VALUE=DATE:{0}\r\n", EndDateTime.Date.ToString("yyyyMMdd"));							
			}
			else
			{
				DateTime dtstart;
				DateTime dtend;
				
				// The time is converted from the local zone to this appointment's zone, and it is
				// labelled with TZ's TZID below.
				if(TZ != null && ICTimeZone.Local != null)
				{
					dtstart = TZ.ToLocalTime(StartDateTime, ICTimeZone.Local);
					dtend = TZ.ToLocalTime(EndDateTime, ICTimeZone.Local);
				}
				else
				{
					dtstart = StartDateTime;
					dtend = EndDateTime;
				}
				
				iCal.Append("DTSTART");			
				// A zone other than GMT is named through the TZID parameter; GMT is shown by the
				// trailing Z instead, and with no zone the time is written without either.
				if(TZ != null && !TZ.IsGMT())
				{
					iCal.AppendFormat(";TZID={0}", TZ.LicLoc);
				}
				iCal.AppendFormat(":{0}", dtstart.ToString("yyyyMMdd'T'HHmmss"));
				if(TZ != null && TZ.IsGMT())
				{
					iCal.Append("Z");
				}
				iCal.Append("\r\n");
				iCal.Append("DTEND");			
				if(TZ != null && !TZ.IsGMT())
				{
					iCal.AppendFormat(";TZID={0}", TZ.LicLoc);
				}
				iCal.AppendFormat(":{0}", dtend.ToString("yyyyMMdd'T'HHmmss"));
				if(TZ != null && TZ.IsGMT())
				{
					iCal.Append("Z");
				}
				iCal.Append("\r\n");
			}
						
			// SUMMARY is always written, even for an empty subject; Description, Location,
			// Organizer and Status are left out when empty.
			iCal.AppendFormat("SUMMARY:{0}\r\n", ICalUtil.Quote(Subject));
			iCal.AppendFormat("SEQUENCE:{0}\r\n", Sequence);

			if(RecurrenceId > DateTime.MinValue)
			{
				// The recurrence id carries no TZID or Z, whatever the appointment's zone.
				iCal.AppendFormat("RECURRENCE-ID:{0}\r\n", RecurrenceId.ToString("yyyyMMdd'T'HHmmss"));
			}

			if(Description != null && Description.Length > 0)
			{
				iCal.AppendFormat("DESCRIPTION:{0}\r\n", ICalUtil.Quote(Description));
			}

			if(Location != null && Location.Length > 0)
			{
				iCal.AppendFormat("LOCATION:{0}\r\n", ICalUtil.Quote(Location));
			}

			// An organizer is written only with an email; the CN parameter is added only when a
			// name is present.
			if(Organizer != null && Organizer.Email.Length > 0)
			{
				if(Organizer.Name.Length > 0)
				{			
					iCal.AppendFormat("ORGANIZER;CN={0}:MAILTO:{1}\r\n", ICalUtil.Quote(Organizer.Name), Organizer.Email);
				}
				else
				{
					iCal.AppendFormat("ORGANIZER:MAILTO:{0}\r\n", Organizer.Email);
				}				
			}

			if(Status != null && Status.Length > 0)
			{
				iCal.AppendFormat("STATUS:{0}\r\n", Status);
			}

			foreach(Attachment a in Attachments)
			{
				string file = a.File.ToString();				
				iCal.AppendFormat("ATTACH:{0}\r\n", file);
			}

			if(recurrenceRule != null)
			{							
				// The rule writes itself using this appointment's start.
				recurrenceRule.ToICal(iCal, StartDateTime);
			}
			
			// A reminder that exists but is disabled is not written.
			if(HasReminder && Reminder.Enabled)
			{			
				Reminder.ToICal(iCal);
			}

			iCal.Append("END:VEVENT\r\n");
		}
	
		public bool Save()
		{					
			// Saving is delegated to the shared DAO instance, and its result is returned
			// unchanged.
			return CalendarDAO.Instance.Save(this);			
		}

		#region member functions for Synchroniser
		public DateTime GetModified()
		{
			// Always reports DateTime.MinValue as the modification time.
			return DateTime.MinValue;
		}
		/// <summary>
		/// Only Palm and Outlook hold ids; any other device name throws.
		/// </summary>
		public void SetID(SyncInfo.DeviceName device, string id)
		{
			if(device.Equals(SyncInfo.DeviceName.Palm))
			{
				syncInfo.PalmID = id;
			}
			else if(device.Equals(SyncInfo.DeviceName.Outlook))
			{
				syncInfo.OutlookID = id;
			}
			else
			{
				throw new Exception(" unknown device name passed ");
			}
		}
		public string GetID(SyncInfo.DeviceName device)
		{
			if(device.Equals(SyncInfo.DeviceName.Palm))
			{
				return syncInfo.PalmID;
			}
			else if(device.Equals(SyncInfo.DeviceName.Outlook))
			{
				return syncInfo.OutlookID;
			}
			else
			{
				throw new Exception(" unknown device name passed ");
			}
		}

		public bool IsDeleted(SyncInfo.DeviceName device)
		{
			if(device.Equals(SyncInfo.DeviceName.Outlook))
			{
				return syncInfo.OutlookDeleted;
			}
			// Any device other than Outlook reads the Palm delete flag.
			return syncInfo.PalmDeleted;
		}
		public void SetDeleted(SyncInfo.DeviceName device, bool flag)
		{
			if(device.Equals(SyncInfo.DeviceName.Outlook))
			{
				// A device other than Outlook or Palm is ignored.
				syncInfo.OutlookDeleted = flag;
			}
			else if(device.Equals(SyncInfo.DeviceName.Palm))
			{
				syncInfo.PalmDeleted = flag;
			}
		}

		public void Import(IData data)
		{			
			// The cast throws if data is not a DateBookRec.
			DateBookRec dateBookRecord = (DateBookRec)data;			
			Import(dateBookRecord);
		}

		public void Import(DateBookRec data)
		{
			Log.WriteLine(LogLevel.DEBUGGING,"Entered Import palm data");
			// AllDayEvent is set first so that the ApparentEndDateTime setter below already sees
			// the new flag and stores an all-day end one day later.
			AllDayEvent = data.IsEventNotTimed;
			StartDateTime = data.StartTime;
			ApparentEndDateTime = data.EndTime;
			Subject = data.Description;
			Description = data.Notes;
			
			if(data.IsAlarmSet == true)
			{
				// The reminder is built in full, assigned through the setter, and then its own All
				// flag is cleared, so imported alarm settings do not count as a local reminder
				// change.
				ICReminder tempReminder = new ICReminder(this);
				tempReminder.Enabled = data.IsAlarmSet;
				tempReminder.DisplayIntervalUnits = PalmConvert.PalmAlarmTime2DisplayTime(data.AlarmAdvanceUnits);
				tempReminder.DisplayInterval = data.AlarmAdvanceTime;
				tempReminder.DisplayMessage = true;
				//need to link ICReminder to appointment so that on Update for equals() on an apppointment we can do it correctly
				tempReminder.Owner = this;
				Reminder = tempReminder;
				Reminder.Dirty.All = false;

			}
			else
			{
				// After this, reading Reminder creates a new default reminder.
				Reminder = null;
			}
				
			if(data.IsEventRepeatable == true)
			{
				// For repeat types other than weekly and monthly-by-day, days stays an empty list
				// and is still passed to SetDays.
				ArrayList days = new ArrayList();
				ICRecurrence.Freq recurrFreq = PalmConvert.RepeatType2Freq(data.RepeatType);
				if(data.RepeatType.Equals(PDStandardLib.EPDRepeatType.epdRepeatMonthlyByDay) ) //well this means get the first day from *, 2nd friday from *
				{
					//gets the days of week for the repeat events
					DayOfWeek dayOfWeek = PalmConvert.PalmDay2DayOfWeek(data.RepeatDay);					
					//get days spec for the repeat frequency ie month =1; other test values include -1(last of the month)
					int modifier = PalmConvert.WeekIndex2DaySpecModifier(data.WeekIndexForMonthlyRepeatByDay);
					// A monthly-by-day repeat is a single day spec made of a weekday and a
					// week-of-month modifier.
					ICDaySpec daySpec = new ICDaySpec(dayOfWeek,modifier);
					days.Add(daySpec);
				}
				else if(data.RepeatType.Equals(PDStandardLib.EPDRepeatType.epdRepeatWeekly) )
				{
					days = PalmConvert.DaysMask2Days(data.DaysMaskForWeeklyRepeat);
				}
			
				ICRecurrence tempICRecurrence = new ICRecurrence(recurrFreq, (int)data.RepeatFrequency);
				if(days != null)
				{
					tempICRecurrence.SetDays(days);
				}
				tempICRecurrence.EndingOn = data.RepeatEndDate;
				tempICRecurrence.Exemptions = ICRecurrence.Exemption.ExemptionList(data.GetExceptionDates());
				// As with the reminder, the rule is assigned through the setter, which raises All
				// on the appointment, and then the rule's own All flag is cleared.
				RecurrenceRule = tempICRecurrence;			
				RecurrenceRule.Dirty.All = false;
			}
			else
			{
				RecurrenceRule = null;
			}
			// syncInfo is updated last, after the setters above have raised the change flags.
			syncInfo.Import(data);
		}

		public void Export(IAdapter adapter)
		{			
			Log.WriteLine(LogLevel.DEBUGGING,"Entered Export palm data");
			DateBookRec data = new DateBookRec();
			data.IsEventNotTimed = AllDayEvent;
			// ApparentEndDateTime takes back the extra day stored for an all-day event, so the
			// handheld receives the last day itself.
			data.EndTime = PalmConvert.CheckTime(ApparentEndDateTime);
			data.StartTime = PalmConvert.CheckTime(StartDateTime);
			data.Description = Subject;
			data.Notes = Description;
			data.IsDirty = false;
			data.IsDeleted = false;
			
			if(HasReminder)
			{
				// Without a reminder, the alarm fields keep the new record's defaults.
				data.AlarmAdvanceUnits = PalmConvert.DisplayTime2PalmAlarmTime(Reminder.DisplayIntervalUnits);

				//start is a fixed spot so -1 months doesn't equal 30 days before start - it may equal -28,-29  or -31 
				if(Reminder.DisplayIntervalUnits.Equals(ICDisplayIntervalUnits.Months))
				{
					data.AlarmAdvanceTime = PalmConvert.Months2Days(-1 * Reminder.DisplayInterval, StartDateTime);
				}
				else if(Reminder.DisplayIntervalUnits.Equals(ICDisplayIntervalUnits.Weeks))
				{
					// The handheld has no week unit: weeks go as days.
					data.AlarmAdvanceTime = 7 * Reminder.DisplayInterval;
				}
				else
				{
					data.AlarmAdvanceTime = Reminder.DisplayInterval;
				}
				data.IsAlarmSet = Reminder.Enabled;
			}		
	
			data.IsEventRepeatable = Recurs;	
			
			if(Recurs)
			{
				if(RecurrenceRule.Exemptions.Count > 0)
				{
					ArrayList exceptionDates = PalmConvert.GetExemptionDates(RecurrenceRule.Exemptions);
					data.SetExceptionDates(exceptionDates);
				}

				// When a weekly rule has no days, the start's weekday is written into this
				// appointment's rule; Equals does the same, so both see identical days.
				if(RecurrenceRule.Frequency.Equals(ICRecurrence.Freq.Weekly))
				{
					if(RecurrenceRule.Days == null) //add current day
					{ 
						ICDaySpec daySpec = new ICDaySpec(StartDate.DayOfWeek);
						RecurrenceRule.Days = new ICDaySpec[]{daySpec};
					}
				}

				if(RecurrenceRule.IsDaySpecMonthly() == false)
				{
					// The weekly mask is filled for every repeat type except the day-spec monthly
					// one.
					data.DaysMaskForWeeklyRepeat = PalmConvert.DaySpec2WeekMask(RecurrenceRule.Days);
				}
				data.RepeatEndDate = PalmRepeatEndDate();
				
				data.RepeatFrequency = (short) RecurrenceRule.Interval;
				data.RepeatType = PalmConvert.Freq2RepeatType(RecurrenceRule.Frequency, RecurrenceRule);
				
				if(data.RepeatType.Equals(PDStandardLib.EPDRepeatType.epdRepeatMonthlyByDay))
				{
					if(RecurrenceRule.Days != null && RecurrenceRule.Days.Length > 1)
					{						
						string text = "Cannot have more than one ICDaySpec specified for palm " +
								" MonthByDay event the event will only occur on first week specified ";
						Log.WriteLine(LogLevel.IMPORTANT_INFO, text);
					}
					PDStandardLib.EPDDayIndex repeatDay;
					PDStandardLib.EPDWeekIndex daySpecMonthModifier;
					// Only the first day spec is converted, and this needs Days to hold at least
					// one entry.
					PalmConvert.ConvertDaySpec4MonthlyByDay(RecurrenceRule.Days[0], out repeatDay, out daySpecMonthModifier);
					
					data.RepeatDay = repeatDay; //the day of the week to be displayed on the cal
					data.WeekIndexForMonthlyRepeatByDay = daySpecMonthModifier;
				}
				else if(data.RepeatType.Equals(PDStandardLib.EPDRepeatType.epdRepeatMonthlyByDate)) 
				{
					if(RecurrenceRule.MonthDays != null && RecurrenceRule.MonthDays.Length > 0)
					{
						if(RecurrenceRule.MonthDays.Length > 1)
						{		
							string text = " only the first day in the recurrence rule can be mapped to palm  ";
							Log.WriteLine(LogLevel.IMPORTANT_INFO,text);
						}
						// For a MonthDate repeat the record's start and end are shifted by the same
						// number of days as its repeat end (PalmRepeatEndDate), so the first occurrence
						// lands on the rule's first month day while the duration and span are kept.
						int diff = PalmConvert.DayDifference(data.StartTime, RecurrenceRule.MonthDays[0]);
					
						data.StartTime = data.StartTime.AddDays(diff);
						data.EndTime = data.EndTime.AddDays(diff);
						
						Log.WriteLine(LogLevel.DEBUGGING, " startdate is " + data.StartTime.ToString());
						Log.WriteLine(LogLevel.DEBUGGING, " enddate is " + data.RepeatEndDate.ToString());
					}
					
				}
				else if(data.RepeatType.Equals(PDStandardLib.EPDRepeatType.epdRepeatYearly)) 
				{
					if( (RecurrenceRule.Months != null && RecurrenceRule.Months.Length > 0) //January yearly set day to for instance Aug 2
						|| ( RecurrenceRule.MonthDays!= null && RecurrenceRule.MonthDays.Length > 0 ) // Apr2 yearly set day to for instance Aug 2
						|| ( RecurrenceRule.Days!= null && RecurrenceRule.Days.Length > 0 ) ) //Tuesday yearly set day to for instance Aug 2
					{
						string text = " Yearly events that occur on days other than the one for which the appointment was created cannot be mapped to Palm ";
						Log.WriteLine(LogLevel.IMPORTANT_INFO,text);
					}
				} 							
			}

			//unique id set by the adapter after write rec has been called
			//if this is the first time any sync has taken place - palm wont know about the 
			//sync id and will get a new unique id - this is taken care of in clear sync color
			//and on delete rec
			//otherwise we are setting the unique id the palm is expecting
			//change on the pilot side is surpassed by on the other desktop side
			if(!syncInfo.PalmID.Equals("nothing") && !newRecord) 
			{
				data.UniqueId = syncInfo.PalmID;
			}
			// The adapter writes the record and returns the id it now goes by, which may differ
			// from the one sent.
			string id = adapter.WriteRec(data);

			//now update the syncinfo
			syncInfo.PalmID = id;
			// The Palm flag is cleared because the handheld now matches, and Database is raised so
			// the new id gets saved.
			syncInfo.Palm = false;
			syncInfo.Database = true;
		}

		/// <summary>
		/// The repeat end date of the handheld record Export writes: from Duration or EndingOn (MinValue for
		/// none), shifted for a MonthDate repeat as the record's start is.
		/// </summary>
		private DateTime PalmRepeatEndDate()
		{
			DateTime repeatEndDate = DateTime.MinValue;
			if(RecurrenceRule.Duration > 0)
			{
				// A count-based Duration takes precedence over an EndingOn date.
				repeatEndDate = PalmConvert.GetEndDate(StartDateTime,RecurrenceRule.Frequency, RecurrenceRule.Duration);
			}
			else if(RecurrenceRule.EndingOn > DateTime.MinValue)
			{
				repeatEndDate = PalmConvert.CheckTime(RecurrenceRule.EndingOn);
			}
			if(repeatEndDate > DateTime.MinValue
				&& PalmConvert.Freq2RepeatType(RecurrenceRule.Frequency, RecurrenceRule).Equals(PDStandardLib.EPDRepeatType.epdRepeatMonthlyByDate)
				&& RecurrenceRule.MonthDays != null && RecurrenceRule.MonthDays.Length > 0)
			{
				// The shift is taken from CheckTime of the start, the same value Export writes as
				// the record start, so the end moves by exactly the days the start moves.
				repeatEndDate = repeatEndDate.AddDays(PalmConvert.DayDifference(PalmConvert.CheckTime(StartDateTime), RecurrenceRule.MonthDays[0]));
			}
			return repeatEndDate;
		}

		public bool Equals(IData data)
		{
			DateBookRec dateBookRecord = (DateBookRec) data;
			return Equals(dateBookRecord);
		}

		public bool Equals(DateBookRec dateBookRecord)
		{	
			Log.WriteLine(LogLevel.DEBUGGING, "Entered Equals");
			// Checks stop at the first mismatch, starting with the subject against the record's
			// description.
			if(!dateBookRecord.Description.Equals(Subject))
			{
				return false;
			}

			if(dateBookRecord.EndTime != ApparentEndDateTime)
			{
				return false;
			}

			if(dateBookRecord.IsEventNotTimed != AllDayEvent)
			{
				return false;
			}
				
			// Notes are compared only when the record has none and the local description is
			// non-empty, which always counts as a mismatch.
			if(dateBookRecord.Notes == null && !Description.Equals(""))
			{
				if(!Description.Equals(dateBookRecord.Notes))
				{
					return false; 
				}	
			}

			if(dateBookRecord.StartTime != StartDateTime)
			{
				return false;
			}
			
			
			// A record id of "0" matches only when no Palm id has been stored, shown by "nothing";
			// any other id must equal the stored Palm id.
			if( dateBookRecord.UniqueId != "0")
			{
				if(dateBookRecord.UniqueId != syncInfo.PalmID)
				{
					return false;
				}
			}
			else
			{
				if( !SyncInfo.PalmID.Equals("nothing"))
				{	
					return false;
				}
			}

			if(HasReminder)
			{
				if(dateBookRecord.IsAlarmSet != Reminder.Enabled)
				{
					return false;
				}
				if(dateBookRecord.IsAlarmSet == true)
				{
					//start is a fixed spot so -1 months doesn't equal 30 days before start - it may equal -28,-29  or -31 
					int trueReminderTimeInDaysBeforeStart = Reminder.DisplayInterval;
					if(Reminder.DisplayIntervalUnits == ICDisplayIntervalUnits.Months)
					{
						// Months are turned into days counted back from this start, as Export
						// does, so a one-month alarm gives 28 to 31 days depending on the start.
						trueReminderTimeInDaysBeforeStart = PalmConvert.Months2Days(-1 * trueReminderTimeInDaysBeforeStart, StartDateTime);
					}
					if(dateBookRecord.AlarmAdvanceTime != trueReminderTimeInDaysBeforeStart)
					{
						return false;
					}
					if(dateBookRecord.AlarmAdvanceUnits != PalmConvert.DisplayTime2PalmAlarmTime(Reminder.DisplayIntervalUnits))
					{	
						return false;
					}

				}
			}
			if(dateBookRecord.IsEventRepeatable != Recurs)
			{
				return false;
			}
			if(Recurs)
			{
				if(dateBookRecord.RepeatFrequency !=  (short) RecurrenceRule.Interval)
				{
					return false;
				}
				// The record's end date is compared with the end date Export writes.
				if(dateBookRecord.RepeatEndDate != PalmRepeatEndDate())
				{
					return false;
				}
				if(dateBookRecord.RepeatType != PalmConvert.Freq2RepeatType(RecurrenceRule.Frequency, RecurrenceRule))
				{
					return false;
				}
				if(RecurrenceRule.Frequency == ICRecurrence.Freq.Weekly) 
				{
					if(RecurrenceRule.Days == null)
					{
						ICDaySpec daySpec = new ICDaySpec(StartDate.DayOfWeek);
						RecurrenceRule.Days = new ICDaySpec[]{daySpec};							
					}

					if(dateBookRecord.DaysMaskForWeeklyRepeat != PalmConvert.DaySpec2WeekMask(RecurrenceRule.Days))
					{
						return false;
					}
				}
				if(RecurrenceRule.Frequency == ICRecurrence.Freq.Monthly && dateBookRecord.RepeatType == PDStandardLib.EPDRepeatType.epdRepeatMonthlyByDay) 
				{
					//either of days and daysmask may or will be empty
					//the palm - days are the deadly ones
					//attempt to convert DaySpec to Palm coordinates - the others probably wont convert
					PDStandardLib.EPDDayIndex repeatDay;
					PDStandardLib.EPDWeekIndex  daySpecMonthModifier;
					// This reads Days[0] only for a MonthDay repeat, which, as in Export, must hold
					// at least one day spec.
					PalmConvert.ConvertDaySpec4MonthlyByDay(RecurrenceRule.Days[0],out repeatDay, out daySpecMonthModifier);
						
					if( dateBookRecord.WeekIndexForMonthlyRepeatByDay != daySpecMonthModifier)
					{					
						return false;
					}
					if( dateBookRecord.RepeatDay != repeatDay) 
					{	
						return false;
					}
				}
				//compare Exemption Dates 
				
				DateTime[] Exempts = dateBookRecord.GetExceptionDates();

				// Counts must match first; then each local exemption must appear among the
				// record's dates. With local a and b against record a and c, b is not found and
				// the result is false.
				if(RecurrenceRule.Exemptions.Count != Exempts.Length) 
				{					
					return false;
				}
				
				if(RecurrenceRule.Exemptions.Count > 0)
				{
					bool foundexempt = false;
					foreach(DateTime toCheck in RecurrenceRule.Exemptions)
					{					
						foundexempt = false;
						foreach(DateTime toBeCompared in Exempts)					
						{
							if(toBeCompared == toCheck)
							{
								foundexempt = true;
							}
						}
						if(!foundexempt)
						{
							return false;
						}
					}
				}
			}			
			//reminder should be taken account of earlier
			return true;
		}
		#endregion member functions for Synchroniser

		private void dirty_SynchroniseChanged(object sender, SynchroniseChangedEventArgs e)
		{}
	}
}
