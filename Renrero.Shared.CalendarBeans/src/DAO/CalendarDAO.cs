/*
 * Maps groups, calendars and appointments to database tables through one shared instance. Every
 * statement goes through Command, which binds the values as typed parameters named p0, p1, … and
 * stores an empty Guid or DateTime.MinValue as NULL. Select and Execute log a failure and return
 * an empty table or false, so callers see errors only through those results. Loading works from
 * the top down: LoadAll reads each Calendar row, Load reads that calendar's Event rows, and the
 * appointment Read pulls in each event's exemption, attachment and attendee rows, raising progress
 * events along the way. Saving replaces rather than updates: each Save deletes the rows stored
 * under an id and inserts them again, and the appointment Save clears its change flags only when
 * every insert reports success.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Text.RegularExpressions;
using FenviRia.TurboDB;
using Renrero.Shared.DAO;
using Renrero.Shared.Diagnostics;
using Renrero.Shared.CalendarBeans.Appointments;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.Groups;
using Renrero.Shared.CalendarBeans.Recurrence;
using Renrero.Shared.CalendarBeans.Reminders;
using Renrero.Synchronize;

namespace Renrero.Shared.CalendarBeans.DAO
{
	/// <summary>
	/// Loads, saves and deletes groups, calendars and appointments (with their recurrence exemptions,
	/// attachments, invitees and reminders) in the calendar database. Values go into the SQL as parameters.
	/// </summary>
	public class CalendarDAO : Dao
	{
		/// <summary>
		/// Progress callbacks for long loads; each event argument carries a position counted from 1
		/// and the total row count, for example 3 of 10.
		/// </summary>
		public delegate void OnCalendarLoaded(object sender, CalendarLoadedEventArgs e);
		public delegate void OnAppointmentLoaded(object sender, AppointmentLoadedEventArgs e);
		public delegate void OnInviteeLoaded(object sender, InviteeLoadedEventArgs e);

		/// <summary>
		/// These events are static, so one subscription hears every load made through the shared
		/// instance.
		/// </summary>
		public static event OnCalendarLoaded CalendarLoaded;
		public static event OnAppointmentLoaded AppointmentLoaded;
		public static event OnInviteeLoaded InviteeLoaded;

		/// <summary>
		/// Created on first use and reused afterwards; TimeZoneDAO also runs its queries through
		/// this instance.
		/// </summary>
		private static CalendarDAO instance;

		public static CalendarDAO Instance
		{
			get
			{
				if (instance == null)
					instance = new CalendarDAO();
				return instance;
			}
		}

		/// <summary>
		/// The base class receives DBDriver.Instance, and Command casts that driver's connection to
		/// TurboDBConnection.
		/// </summary>
		protected CalendarDAO() : base(DBDriver.Instance)
		{
		}

		#region Statements
		/// <summary>
		/// The i-th value is bound to the parameter p + i, so the order of values must match the
		/// :pN numbering in the SQL text.
		/// </summary>
		private TurboDBCommand Command(string sql, object[] values)
		{
			TurboDBCommand cmd = new TurboDBCommand(sql, (TurboDBConnection)Driver.Connection);
			for (int i = 0; i < values.Length; i++)
			{
				object v = values[i];
				// The parameter type is chosen from the value's runtime type; int and short bind
				// as Integer, and anything else binds as String, including null and long (for
				// example, the NULL time zone id in Save).
				TurboDBType type = v is Guid ? TurboDBType.Guid : v is DateTime ? TurboDBType.DateTime : v is bool ? TurboDBType.Boolean
					: v is int || v is short ? TurboDBType.Integer : TurboDBType.String;
				// No date and no id are stored as NULL.
				if (v is Guid && (Guid)v == Guid.Empty || v is DateTime && (DateTime)v == DateTime.MinValue)
					v = null;
				cmd.Parameters.Add("p" + i, type).Value = v;
			}
			return cmd;
		}

		/// <summary>The rows the query gives, with the values bound to :p0, :p1, ...; no rows when it fails.</summary>
		internal DataTable Select(string sql, params object[] values)
		{
			// Callers cannot tell a failed query from one that returned no rows; both come back as
			// an empty table, with the failure only logged.
			DataTable table = new DataTable();
			try
			{
				new TurboDBDataAdapter(Command(sql, values)).Fill(table);
			}
			catch (Exception e)
			{
				Log.WriteLine(LogLevel.Warning, "{0}: {1}", sql, e.Message);
			}
			return table;
		}

		/// <summary>
		/// Returns true whenever ExecuteNonQuery does not throw, whatever the number of rows
		/// affected, so deleting an id that does not exist still counts as success.
		/// </summary>
		private bool Execute(string sql, params object[] values)
		{
			try
			{
				Command(sql, values).ExecuteNonQuery();
				return true;
			}
			catch (Exception e)
			{
				Log.WriteLine(LogLevel.Warning, "{0}: {1}", sql, e.Message);
				return false;
			}
		}
		#endregion

		#region Groups
		/// <summary>The stored groups; on an empty database the two a first run fills: the program's own and a personal one.</summary>
		public ICGroups LoadGroups()
		{
			ICGroups groups = new ICGroups();
			// Groups come back in listorder; listorder goes through Convert.ToInt16, so any
			// numeric column type will do.
			foreach (DataRow row in Select("SELECT * FROM CalGroup ORDER BY listorder").Rows)
				groups.Add(new ICGroup((Guid)row["grid"], (string)row["grp"], (bool)row["checked"], (bool)row["expanded"], Convert.ToInt16(row["listorder"])));
			// The two default groups exist only in memory until Save(ICGroup) writes them.
			if (groups.Count == 0)
			{
				groups.Add(new ICGroup("eventSherpa"));
				groups.Add(new ICGroup("My Calendars"));
			}
			return groups;
		}

		public bool Save(ICGroup group)
		{
			// The && skips the insert when the delete fails; if the insert fails after the delete,
			// no row is left for this group id.
			return Execute("DELETE FROM CalGroup WHERE grid = :p0", group.ID)
				&& Execute("INSERT INTO CalGroup ( grid, grp, expanded, checked, listorder ) VALUES ( :p0, :p1, :p2, :p3, :p4 )",
					group.ID, group.Title, group.Expanded, group.Checked, group.ListOrder);
		}

		public bool DeleteGroups()
		{
			// After this, LoadGroups finds an empty table and returns the two defaults again.
			return Execute("DELETE FROM CalGroup");
		}
		#endregion

		#region Calendars
		public void LoadAll(ICCalendars calendars)
		{
			DataTable rows = Select("SELECT * FROM Calendar ORDER BY listorder");
			for (int i = 0; i < rows.Rows.Count; i++)
			{
				// The name given here is a placeholder that Read overwrites from the row.
				ICCalendar calendar = new ICCalendar(ICCalendar.defaultCalendarName);
				Read(calendar, rows.Rows[i]);
				// Passing false leaves out appointments flagged as deleted on a device.
				Load(calendar, false);
				calendar.All = false;
				calendars.Add(calendar);
				if (CalendarLoaded != null)
					CalendarLoaded(this, new CalendarLoadedEventArgs(i + 1, rows.Rows.Count));
			}
		}

		private void Read(ICCalendar calendar, DataRow row)
		{
			// The direct casts need non-NULL values in these columns; only lastpublished, grp and
			// licloc are tested first and fall back to no date, no group or no zone.
			calendar.ID = (Guid)row["calid"];
			calendar.Name = (string)row["name"];
			calendar.Description = (string)row["description"];
			calendar.SubscribedLocation = (string)row["context"];
			calendar.AuthenticationUsername = (string)row["username"];
			calendar.AuthenticationPassword = (string)row["passwd"];
			calendar.Type = (ICCalendar.Types)Convert.ToInt32(row["caltype"]);
			calendar.Published = (bool)row["published"];
			calendar.PublishedName = (string)row["publishedname"];
			calendar.PublishedLocation = (string)row["publishedloc"];
			calendar.AutoPublish = (bool)row["autopublish"];
			calendar.LastPublished = row["lastpublished"] is DateTime ? (DateTime)row["lastpublished"] : DateTime.MinValue;
			calendar.Secure = (bool)row["secure"];
			calendar.Method = (string)row["method"];
			// A negative red marks a calendar with no colour, which matches the -1 that Save
			// stores for Color.Empty; green and blue are then not read.
			short red = Convert.ToInt16(row["red"]);
			calendar.Colour = red < 0 ? Color.Empty : Color.FromArgb(red, Convert.ToInt16(row["green"]), Convert.ToInt16(row["blue"]));
			calendar.GroupId = row["grp"] is Guid ? (Guid)row["grp"] : Guid.Empty;
			calendar.TZ = Zone(row["licloc"]);
			calendar.Checked = (bool)row["checked"];
			calendar.ListOrder = Convert.ToInt16(row["listorder"]);
			calendar.ShareSubscribed = (bool)row["shareSubscribed"];
			calendar.Web = (bool)row["web"];
			calendar.Database = false;
		}

		/// <summary>
		/// The llid may come back as int or long; anything else, such as DBNull, means no zone. The
		/// location name found under that id is then resolved through TimeZoneDAO.
		/// </summary>
		private ICTimeZone Zone(object llid)
		{
			if (!(llid is long || llid is int))
				return null;
			DataTable rows = Select("SELECT licloc FROM Licloc WHERE llid = :p0", Convert.ToInt32(llid));
			return rows.Rows.Count == 0 ? null : (ICTimeZone)TimeZoneDAO.Instance.Load((string)rows.Rows[0]["licloc"]);
		}

		/// <summary>Fills the calendar with its stored appointments; all takes in those deleted on a device too.</summary>
		public bool Load(ICCalendar calendar, bool all)
		{
			// Clearing first keeps a repeated load from adding every appointment a second time.
			calendar.Appointments.Clear();
			// The all flag only decides whether the two deleted-flag conditions are added to the
			// query.
			DataTable rows = Select("SELECT * FROM Event WHERE calendar = :p0" + (all ? "" : " AND palmdeleted = False AND outlookdeleted = False"), calendar.ID);
			for (int i = 0; i < rows.Rows.Count; i++)
			{
				ICAppointment appointment = new ICAppointment(calendar);
				Read(appointment, rows.Rows[i]);
				calendar.Appointments.Add(appointment);
				if (AppointmentLoaded != null)
					AppointmentLoaded(this, new AppointmentLoadedEventArgs(i + 1, rows.Rows.Count));
			}
			return true;
		}

		/// <summary>Stores the calendar and those of its appointments that changed.</summary>
		public bool Save(ICCalendarBean bean)
		{
			// Only an ICCalendar is accepted; any other ICCalendarBean makes this cast throw.
			ICCalendar calendar = (ICCalendar)bean;
			// The id is set before anything is written, so the Calendar row and the appointments
			// saved below refer to the same id.
			if (calendar.ID == Guid.Empty)
				calendar.ID = Guid.NewGuid();
			Color colour = calendar.Colour;
			// Values follow the placeholder order: an empty colour stores red as -1, ispalm is
			// derived from the type, and a missing zone stores NULL.
			bool saved = Execute("DELETE FROM Calendar WHERE calid = :p0", calendar.ID)
				&& Execute("INSERT INTO Calendar ( calid, name, description, context, username, passwd, published, publishedname, publishedloc, autopublish,"
					+ " lastpublished, secure, method, red, green, blue, caltype, ispalm, grp, licloc, web, checked, listorder, shareSubscribed )"
					+ " VALUES ( :p0, :p1, :p2, :p3, :p4, :p5, :p6, :p7, :p8, :p9, :p10, :p11, :p12, :p13, :p14, :p15, :p16, :p17, :p18, :p19, :p20, :p21, :p22, :p23 )",
					calendar.ID, calendar.Name, calendar.Description, calendar.SubscribedLocation, calendar.AuthenticationUsername, calendar.AuthenticationPassword,
					calendar.Published, calendar.PublishedName, calendar.PublishedLocation, calendar.AutoPublish, calendar.LastPublished, calendar.Secure,
					calendar.Method, colour.IsEmpty ? -1 : colour.R, (int)colour.G, (int)colour.B, (int)calendar.Type, calendar.Type == ICCalendar.Types.Palm,
					calendar.GroupId, calendar.TZ == null ? null : (object)calendar.TZ.ID, calendar.Web, calendar.Checked, (int)calendar.ListOrder, calendar.ShareSubscribed);
			// Only appointments that changed, or whose invitee lists have changed or deleted
			// entries, are rewritten. The &= keeps saving the rest after a failure but marks the
			// whole save as failed.
			foreach (ICAppointment appointment in calendar.Appointments)
				if (appointment.Database || appointment.Invitees.DirtyDatabaseChildren.Count > 0 || appointment.Invitees.DeletedDatabaseChildren.Count > 0)
					saved &= Save(appointment);
			if (saved)
				calendar.Database = false;
			return saved;
		}

		/// <summary>
		/// The statements that save the calendar in a batch. The calendar is written here with parameters, so
		/// nothing is left for the batch.
		/// </summary>
		public string InsertString(ICCalendar calendar)
		{
			// The calendar is written at once, and the empty string makes SaveBatchJob(string)
			// skip the batch because of its length check.
			Save(calendar);
			return "";
		}

		public void SaveBatchJob(string sql)
		{
			if (sql.Length > 0)
				SaveBatchJob(false, sql);
		}

		public bool Delete(ICCalendarBean bean)
		{
			ICCalendar calendar = (ICCalendar)bean;
			// The Calendar row is deleted only when every appointment row of the calendar was
			// removed first.
			return DeleteCalendarsAppointments(calendar) && Execute("DELETE FROM Calendar WHERE calid = :p0", calendar.ID);
		}

		public bool DeleteCalendarsAppointments(ICCalendar calendar)
		{
			bool deleted = true;
			// Child rows are removed before Event rows because these subqueries find them through
			// Event; if Event went first, the children would no longer match.
			foreach (string table in new string[] { "EventException", "Attachment", "EventAttendee", "AlarmAttendee" })
				deleted &= Execute("DELETE FROM " + table + " WHERE event IN ( SELECT evid FROM Event WHERE calendar = :p0 )", calendar.ID);
			return deleted && Execute("DELETE FROM Event WHERE calendar = :p0", calendar.ID);
		}

		/// <summary>Fills the calendar with the stored Palm calendar's settings; its ID stays empty when there is none.</summary>
		public void GetPalmCalendar(ICCalendar calendar)
		{
			// When several calendars have this type, only the first row returned is read.
			DataTable rows = Select("SELECT * FROM Calendar WHERE caltype = :p0", (int)ICCalendar.Types.Palm);
			if (rows.Rows.Count > 0)
				Read(calendar, rows.Rows[0]);
		}
		#endregion

		#region Appointments
		private void Read(ICAppointment a, DataRow row)
		{
			a.ID = (Guid)row["evid"];
			a.AllDayEvent = (bool)row["allday"];
			a.StartDateTime = (DateTime)row["start"];
			// A NULL end falls back to the start, which gives a zero-length appointment.
			a.EndDateTime = row["end"] is DateTime ? (DateTime)row["end"] : a.StartDateTime;
			a.Subject = (string)row["summary"];
			a.Description = (string)row["description"];
			a.Sequence = Convert.ToInt32(row["sequence"]);
			a.Status = (string)row["status"];
			a.UID = (string)row["uid"];
			a.RecurrenceId = row["recurrenceId"] is DateTime ? (DateTime)row["recurrenceId"] : DateTime.MinValue;
			a.CopyOf = row["copyof"] is Guid ? (Guid)row["copyof"] : Guid.Empty;
			a.TZ = Zone(row["licloc"]);
			// The recurrence rule is built from the same Event row, then given the stored
			// exemptions by their ids.
			ICRecurrence rule = new ICRecurrence(row);
			foreach (DataRow exemption in Select("SELECT * FROM EventException WHERE event = :p0", a.ID).Rows)
				rule.AddExemption((Guid)exemption["exid"], (DateTime)exemption["exdate"]);
			rule.Dirty.All = false;
			a.RecurrenceRule = rule;
			foreach (DataRow attachment in Select("SELECT * FROM Attachment WHERE event = :p0", a.ID).Rows)
				a.Attachments.Add(new Attachment(attachment));
			// The organizer column holds the atid of one EventAttendee row; that row becomes the
			// Organizer rather than an invitee, which mirrors how Save appends the organizer to
			// the attendee rows.
			object organizer = row["organizer"];
			DataTable invitees = Select("SELECT * FROM EventAttendee WHERE event = :p0", a.ID);
			for (int i = 0; i < invitees.Rows.Count; i++)
			{
				Invitee invitee = new Invitee();
				// Rows that Invitee.Read rejects are skipped without a progress event, but the
				// total still counts them.
				if (!invitee.Read(invitees.Rows[i]))
					continue;
				if (organizer is Guid && invitee.ID == (Guid)organizer)
					a.Organizer = invitee;
				else
					a.Invitees.Add(invitee);
				if (InviteeLoaded != null)
					InviteeLoaded(this, new InviteeLoadedEventArgs(i + 1, invitees.Rows.Count));
			}
			ICReminder reminder = new ICReminder(a);
			reminder.Load(row);
			a.Reminder = reminder;
			SyncInfo sync = new SyncInfo(row);
			sync.Palm = (bool)row["palm"];
			sync.Outlook = (bool)row["outlook"];
			sync.OutlookExpress = (bool)row["outlookExpress"];
			sync.Database = false;
			a.SyncInfo = sync;
			a.Web = (bool)row["web"];
			// Loading goes through the same property setters that edits use, so the flags are
			// reset at the end and the appointment reads as unchanged.
			Clean(a);
		}

		/// <summary>
		/// Resets the change flags of the appointment and its invitees, attachments, recurrence
		/// rule, reminder and sync info; it runs after a read and after a fully successful save.
		/// </summary>
		private static void Clean(ICAppointment a)
		{
			a.Database = false;
			a.Invitees.CommitDeleted();
			foreach (Invitee invitee in a.Invitees)
				invitee.Database = false;
			foreach (Attachment attachment in a.Attachments)
				attachment.Database = false;
			a.Attachments.Database = false;
			if (a.RecurrenceRule != null)
				a.RecurrenceRule.Dirty.Database = false;
			a.Reminder.Database = false;
			a.SyncInfo.Database = false;
		}

		/// <summary>Stores the appointment with its exemptions, attachments, invitees and reminder contacts.</summary>
		public bool Save(ICAppointment a)
		{
			if (a.ID == Guid.Empty)
				a.ID = Guid.NewGuid();
			// Every stored row of the appointment is removed first, and this result is not part of
			// saved; the inserts below then write the current state.
			Delete(a);
			// A missing rule or reminder is replaced by a new default one, so their columns still
			// receive values.
			ICRecurrence rule = a.RecurrenceRule ?? new ICRecurrence();
			ICReminder reminder = a.HasReminder ? a.Reminder : new ICReminder(a);
			SyncInfo sync = a.SyncInfo;
			// The organizer needs an id before the Event insert, which stores it; with no
			// organizer, Guid.Empty goes in and Command turns it into NULL.
			if (a.Organizer != null && a.Organizer.ID == Guid.Empty)
				a.Organizer.ID = Guid.NewGuid();
			bool saved = Execute("INSERT INTO Event ( evid, summary, start, end, allday, sequence, description, status, uid, recurrenceId, freq, interval, count, until,"
				+ " byday, bymonth, bymonthday, calendar, organizer, licloc, copyof, al_minutes, al_IntervalUnits, al_desc, al_summary, al_soundfile, al_sound,"
				+ " al_display, al_email, al_enabled, al_dismissed, al_snoozed, al_snoozeInterval, al_snoozeIntervalUnits, al_snoozeTime, palmid, outlookid,"
				+ " outlookmodified, palmdeleted, outlookdeleted, web, palm, outlook, outlookExpress ) VALUES ( :p0, :p1, :p2, :p3, :p4, :p5, :p6, :p7, :p8, :p9,"
				+ " :p10, :p11, :p12, :p13, :p14, :p15, :p16, :p17, :p18, :p19, :p20, :p21, :p22, :p23, :p24, :p25, :p26, :p27, :p28, :p29, :p30, :p31, :p32,"
				+ " :p33, :p34, :p35, :p36, :p37, :p38, :p39, :p40, :p41, :p42, :p43 )",
				a.ID, a.Subject, a.StartDateTime, a.EndDateTime, a.AllDayEvent, a.Sequence, a.Description, a.Status, a.UID, a.RecurrenceId,
				rule.FreqString(), rule.Interval, rule.Duration, rule.EndingOn, rule.ByDayString(), rule.ByMonthString(), rule.ByMonthDayString(),
				a.Calendar.ID, a.Organizer == null ? Guid.Empty : a.Organizer.ID, a.TZ == null ? null : (object)a.TZ.ID, a.CopyOf,
				reminder.DisplayInterval, reminder.DisplayIntervalUnits.ToString(), reminder.Description, reminder.Summary, reminder.SoundFile, reminder.PlaySound,
				reminder.DisplayMessage, reminder.SendEmail, reminder.Enabled, reminder.DismissedDate, reminder.Snoozed, reminder.SnoozeInterval,
				reminder.SnoozeIntervalUnits.ToString(), reminder.SnoozeTime, sync.PalmID, sync.OutlookID, sync.OutlookLastModified, sync.PalmDeleted,
				sync.OutlookDeleted, a.Web, sync.Palm, sync.Outlook, sync.OutlookExpress);
			// Exemptions, attachments and invitees without an id get a new Guid here, which is
			// kept on the object for later saves.
			foreach (ICRecurrence.Exemption exemption in rule.Exemptions)
			{
				if (exemption.ID == Guid.Empty)
					exemption.ID = Guid.NewGuid();
				saved &= Execute("INSERT INTO EventException ( exid, exdate, event ) VALUES ( :p0, :p1, :p2 )", exemption.ID, exemption.Date, a.ID);
			}
			foreach (Attachment attachment in a.Attachments)
			{
				if (attachment.ID == Guid.Empty)
					attachment.ID = Guid.NewGuid();
				saved &= Execute("INSERT INTO Attachment ( atchid, file, hash, modified, event ) VALUES ( :p0, :p1, :p2, :p3, :p4 )",
					attachment.ID, attachment.File.ToString(), attachment.Hash, attachment.ModifiedDate, a.ID);
			}
			// The organizer is added to a copy of the list, so a.Invitees itself is not changed.
			ArrayList invitees = new ArrayList(a.Invitees);
			if (a.Organizer != null)
				invitees.Add(a.Organizer);
			foreach (Invitee invitee in invitees)
			{
				if (invitee.ID == Guid.Empty)
					invitee.ID = Guid.NewGuid();
				saved &= Execute("INSERT INTO EventAttendee ( atid, status, attendee, event ) VALUES ( :p0, :p1, :p2, :p3 )",
					invitee.ID, invitee.Status.ToString(), invitee.Email, a.ID);
			}
			// Reminder contacts get a fresh id on every save because the previous rows were
			// deleted above.
			if (a.HasReminder)
				foreach (Invitee contact in a.Reminder.SendTo)
					saved &= Execute("INSERT INTO AlarmAttendee ( atid, attendee, event ) VALUES ( :p0, :p1, :p2 )", Guid.NewGuid(), contact.Email, a.ID);
			if (saved)
				Clean(a);
			return saved;
		}

		public bool Delete(ICAppointmentBean bean)
		{
			ICAppointment a = (ICAppointment)bean;
			// Child rows are removed before the Event row, and the Event row only when all of them
			// succeeded.
			bool deleted = true;
			foreach (string table in new string[] { "EventException", "Attachment", "EventAttendee", "AlarmAttendee" })
				deleted &= Execute("DELETE FROM " + table + " WHERE event = :p0", a.ID);
			return deleted && Execute("DELETE FROM Event WHERE evid = :p0", a.ID);
		}

		public bool Delete(ICRecurrence.Exemption exemption)
		{
			return Execute("DELETE FROM EventException WHERE exid = :p0", exemption.ID);
		}

		public bool Delete(Attachment attachment)
		{
			return Execute("DELETE FROM Attachment WHERE atchid = :p0", attachment.ID);
		}

		/// <summary>Fills the appointment with the stored one of this id.</summary>
		public void GetAppointment(Guid id, ICAppointment appointment)
		{
			DataTable rows = Select("SELECT * FROM Event WHERE evid = :p0", id);
			if (rows.Rows.Count > 0)
				Read(appointment, rows.Rows[0]);
		}

		/// <summary>The calendar's appointment that the device knows by this id; null when there is none.</summary>
		public object GetAppointment(ICCalendar calendar, string syncid, SyncDevice device)
		{
			// The id column is named by the device, while the sync id itself is bound as a string
			// parameter.
			DataTable rows = Select("SELECT * FROM Event WHERE calendar = :p0 AND " + device.Idcol + " = :p1", calendar.ID, syncid);
			if (rows.Rows.Count == 0)
				return null;
			ICAppointment appointment = new ICAppointment(calendar);
			Read(appointment, rows.Rows[0]);
			return appointment;
		}

		/// <summary>Fills the list with its calendar's appointments that changed, or were deleted, for the device.</summary>
		public void LoadModified(ICAppointments appointments, SyncDevice device)
		{
			// Only rows that the device marks as changed or deleted are read into the list.
			foreach (DataRow row in Select("SELECT * FROM Event WHERE calendar = :p0 AND ( " + device.Dirtycol + " = True OR " + device.Deletedcol + " = True )", appointments.Calendar.ID).Rows)
			{
				ICAppointment appointment = new ICAppointment(appointments.Calendar);
				Read(appointment, row);
				appointments.Add(appointment);
			}
		}

		/// <summary>Fills the reminder's list of people to e-mail.</summary>
		public void GetAlarmContacts(ICReminder reminder)
		{
			// The reminder's owner must be an ICAppointment; its id selects the stored contacts.
			ICAppointment owner = (ICAppointment)reminder.Owner;
			foreach (DataRow row in Select("SELECT attendee FROM AlarmAttendee WHERE event = :p0", owner.ID).Rows)
				reminder.SendTo.Add(new Invitee((string)row["attendee"]));
		}

		/// <summary>An iCalendar duration such as PT15M, -P1D or P1W2DT3H as a span of time.</summary>
		public static TimeSpan ParseDuration(string duration)
		{
			// An optional sign, weeks, days, then T with hours, minutes and seconds; every part is
			// optional, so "P" or "PT" alone gives zero.
			Match m = Regex.Match(duration.Trim(), @"^([+-])?P(?:(\d+)W)?(?:(\d+)D)?(?:T(?:(\d+)H)?(?:(\d+)M)?(?:(\d+)S)?)?$", RegexOptions.IgnoreCase);
			if (!m.Success)
				throw new FormatException("Not an iCalendar duration: " + duration);
			Func<int, int> part = i => m.Groups[i].Success ? int.Parse(m.Groups[i].Value) : 0;
			// Weeks count as 7 days: "P1W2DT3H" gives 9 days and 3 hours, and "-P1D" gives one day
			// negated. Digits too large for an int make int.Parse throw.
			TimeSpan span = new TimeSpan(part(2) * 7 + part(3), part(4), part(5), part(6));
			return m.Groups[1].Value == "-" ? span.Negate() : span;
		}
		#endregion
	}
}
