/*
 * Creates the calendar database schema, seeds timezone data from two embedded text resources, and
 * upgrades older schema versions to version 3. TableCreationMethods creates the calendar tables,
 * then the timezone tables, then fills the timezone tables, because the inserts need those tables
 * to exist. Filling parses tzinfo into Timezone objects collected in tzs. Equal standard or
 * daylight rules are merged into shared entries in zones, and everything is written as one batched
 * command. tzmappings is read afterwards because its lines are resolved against the timezones
 * already in tzs. All SQL goes through the inherited m_driver, which the base class opens before
 * these methods run.
 */
namespace Renrero.Shared.DAO
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using Renrero.Shared.Diagnostics;

    public class CalendarDbCreator : DatabaseCreator
    {
        /// <summary>
        /// Holds every Timezone parsed from tzinfo, in file order. CommitTimezones writes them and
        /// GetLiclocTz searches them, so the list must be complete before the mappings are read.
        /// </summary>
        private ArrayList tzs = new ArrayList();
        /// <summary>
        /// Holds the distinct standard and daylight rules across all timezones. A rule equal to one
        /// already here is not added again; it takes that entry's id instead.
        /// </summary>
        private ArrayList zones = new ArrayList();

        protected override void TableCreationMethods()
        {
            this.CreateCalendarTables();
            this.CreateTimezoneTables();
            this.FillTimezoneTables();
        }

        protected void CreateCalendarTables()
        {
            // ExecuteCommand reports a failure by logging and returning -1 rather than throwing,
            // so the statements after a failed one still run.
            if (this.m_driver != null)
            {
                // New databases are stamped version 1, so UpdateFromVersion adds the listorder and
                // shareSubscribed columns to this table right after creation.
                string command = "CREATE TABLE Calendar (   calid\t    GUID NOT NULL,           name\t\t    VARCHAR(128)  NOT NULL,  description      LONGVARCHAR,             context\t    LONGVARCHAR,             username\t    VARCHAR(32),\t     passwd\t    VARCHAR(32),\t     published        BOOLEAN,                 publishedname    VARCHAR(128),            publishedloc     LONGVARCHAR,             autopublish      BOOLEAN,                 lastpublished    TIMESTAMP,\t             secure           BOOLEAN,                 method\t    VARCHAR(20),             red\t\t    SMALLINT,                green\t    SMALLINT,                blue\t\t    SMALLINT,                caltype\t    BYTE,                    ispalm\t    BOOLEAN,                 grp              GUID,                    licloc           INTEGER,                 web              BOOLEAN,                 checked          BOOLEAN\t\t   )";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE INDEX calIdx ON Calendar (calid)";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE INDEX caltzIdx ON Calendar (licloc)";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE INDEX calnmIdx ON Calendar (name)";
                this.m_driver.ExecuteCommand(command);
                // al_dismissed starts as BOOLEAN here, and VersionTwoToThree, which also runs on
                // every new database, replaces it with a TIMESTAMP column. The freq column accepts
                // only the five listed values.
                command = "CREATE TABLE Event (   evid\t\t    GUID NOT NULL,           summary\t    VARCHAR(255) NOT NULL,   start            TIMESTAMP NOT NULL,      end              TIMESTAMP,               allday           BOOLEAN,                 sequence\t    SMALLINT,                description\t    LONGVARCHAR NOT NULL,    status           VARCHAR(64),             uid\t\t    VARCHAR(255) NOT NULL,   recurrenceId     TIMESTAMP,\t             freq\t\t    ENUM( \"NEVER\", \"DAILY\", \"WEEKLY\", \"MONTHLY\", \"YEARLY\" ),\t     interval\t    SMALLINT,\t\t     count\t    SMALLINT,\t\t     until            TIMESTAMP,\t\t     byday\t    VARCHAR(40),\t     bymonth\t    VARCHAR(40),\t     bymonthday\t    VARCHAR(40),\t     calendar         GUID,                    organizer        GUID,                    licloc           INTEGER,                 copyof           GUID, \t             al_minutes\t    SMALLINT,                al_IntervalUnits VARCHAR(16),\t     al_desc\t    LONGVARCHAR,             al_summary\t    VARCHAR(255),            al_soundfile\t    LONGVARCHAR,             al_sound         BOOLEAN,                 al_display       BOOLEAN,                 al_email         BOOLEAN,                 al_enabled       BOOLEAN,                 al_dismissed     BOOLEAN,                 al_snoozed       BOOLEAN,                 al_snoozeInterval SMALLINT,               al_snoozeIntervalUnits VARCHAR(16),       al_snoozeTime    TIMESTAMP,               palmid           VARCHAR(255),            outlookid\t    VARCHAR(255),            outlookmodified  TIMESTAMP,               palmdeleted\t    BOOLEAN,                 outlookdeleted   BOOLEAN,\t             web              BOOLEAN,                 palm\t\t    BOOLEAN,\t\t     outlook\t    BOOLEAN,\t\t     outlookExpress   BOOLEAN\t\t   )";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE INDEX eventIdx ON Event (evid)";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE INDEX eventcalIdx ON Event (calendar)";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE INDEX eventuidIdx ON Event (uid)";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE INDEX eventpalmIdx ON Event (palmid)";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE INDEX eventolIdx ON Event (outlookid)";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE TABLE EventException (   exid\t\t    GUID NOT NULL,           exdate           TIMESTAMP NOT NULL,      event            GUID NOT NULL          )";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE INDEX eventIdx ON EventException (exid)";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE INDEX eventexIdx ON EventException (event)";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE TABLE Attachment (   atchid\t    GUID NOT NULL,           file\t\t    LONGVARCHAR NOT NULL,    hash\t\t    VARCHAR(255),            modified         TIMESTAMP,               event            GUID NOT NULL          )";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE INDEX atchidIdx ON Attachment (atchid)";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE INDEX attachIdx ON Attachment (event)";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE TABLE EventAttendee (   atid\t\t    GUID NOT NULL,                 status           ENUM(\"NeedsAction\", \"Declined\", \"Accepted\", \"Tentative\", \"Delegated\", \"Pending\" ),   attendee         VARCHAR(255) NOT NULL,                 event            GUID NOT NULL                )";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE INDEX evattidIdx ON EventAttendee (atid)";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE INDEX evattIdx ON EventAttendee (event)";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE TABLE AlarmAttendee (   atid\t\t    GUID NOT NULL,                 attendee         VARCHAR(255) NOT NULL,                 event            GUID NOT NULL                )";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE INDEX eventalarmidIdx ON AlarmAttendee (atid)";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE INDEX eventalarmIdx ON AlarmAttendee (event)";
                this.m_driver.ExecuteCommand(command);
                // VersionOneToTwo adds a listorder column to CalGroup.
                command = "CREATE TABLE CalGroup (   grid \t    GUID NOT NULL,                    grp \t\t    VARCHAR(255) NOT NULL,            expanded         BOOLEAN,\t\t              checked          BOOLEAN\t\t            )";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE INDEX calgrpidIdx ON CalGroup (grid)";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE INDEX calgrpIdx ON CalGroup (grp)";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE TABLE Contact (   fname\t    VARCHAR(127),            lname\t    VARCHAR(127),            email\t    VARCHAR(255) NOT NULL,   importFrom       VARCHAR(127),            deleted          BOOLEAN\t\t   )";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE INDEX contactIdx ON Contact (email)";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE TABLE ContactGroup (   grid \t    GUID NOT NULL,                    grp \t\t    VARCHAR(255) NOT NULL            )";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE INDEX contgrpidIdx ON ContactGroup (grid)";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE TABLE ContactGroupLink (   grp \t\t    GUID NOT NULL,                    contact          VARCHAR(255) NOT NULL            )";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE INDEX contgrplinkIdx ON ContactGroupLink (grp)";
                this.m_driver.ExecuteCommand(command);
            }
        }

        protected void CreateTimezoneTables()
        {
            if (this.m_driver != null)
            {
                // standard and daylight hold Zoneinfo zid values written by GetZoneLink, or NULL
                // for a section the timezone did not have.
                string command = "CREATE TABLE Timezone (   tid\t\t    GUID NOT NULL,           tzid\t\t    VARCHAR(128) NOT NULL,   standard\t    GUID,                    daylight\t    GUID                   )";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE UNIQUE INDEX tzidIdx ON Timezone (tid)";
                this.m_driver.ExecuteCommand(command);
                // The index is unique on the tzid name, so each name in tzinfo can be stored only
                // once.
                command = "CREATE UNIQUE INDEX tztzidIdx ON Timezone (tzid)";
                this.m_driver.ExecuteCommand(command);
                // tz holds the Timezone tid, and llid is filled in by the database. The unique
                // index lets each licloc name point to only one timezone.
                command = "CREATE TABLE Licloc (   llid\t\t    AUTOINC,                 licloc\t    VARCHAR(64) NOT NULL,    tz\t\t    GUID NOT NULL          )";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE UNIQUE INDEX liclocIdx ON Licloc (licloc)";
                this.m_driver.ExecuteCommand(command);
                // Every column is NOT NULL. Zoneinfo fields default to empty strings, 0, and an
                // interval of 1 when the file leaves them out.
                command = "CREATE TABLE Zoneinfo (   zid\t\t    GUID NOT NULL,           name             VARCHAR(10) NOT NULL,    zfrom\t    SMALLINT\tNOT NULL,    zto\t\t    SMALLINT\tNOT NULL,    date\t\t    TIMESTAMP\tNOT NULL,    byday\t    VARCHAR(20)\tNOT NULL,    bymonth\t    VARCHAR(20)\tNOT NULL,    interval\t    SMALLINT\tNOT NULL,    freq\t\t    VARCHAR(20)\tNOT NULL   )";
                this.m_driver.ExecuteCommand(command);
                command = "CREATE UNIQUE INDEX zoneidIdx ON Zoneinfo (zid)";
                this.m_driver.ExecuteCommand(command);
            }
        }

        /// <summary>
        /// Builds one semicolon-separated script and runs it as a single command: a Timezone row
        /// and its Licloc row for each timezone, then one Zoneinfo row per distinct rule. For
        /// example, three timezones that share one standard rule and have three different daylight
        /// rules give 3 + 3 + 4 = 10 INSERT statements.
        /// </summary>
        private void CommitTimezones()
        {
            StringBuilder query = new StringBuilder();
            foreach (Timezone timezone in this.tzs)
            {
                this.InsertTimezone(timezone, query);
                this.InsertLicloc(timezone.id, timezone.licloc, query);
            }
            foreach (Timezone.Zoneinfo info in this.zones)
            {
                this.InsertZoneinfo(info, query);
            }
            this.m_driver.ExecuteCommand(query.ToString());
        }

        /// <summary>
        /// Searches linearly for the first timezone whose licloc matches. When none does, it logs
        /// an error and returns Guid.Empty.
        /// </summary>
        private Guid GetLiclocTz(string licloc)
        {
            foreach (Timezone timezone in this.tzs)
            {
                if (timezone.licloc == licloc)
                {
                    return timezone.id;
                }
            }
            Log.WriteLine(LogLevel.Error, "Could not find licloc");
            return Guid.Empty;
        }

        /// <summary>
        /// Runs at commit time, after AddZoneinfo may have replaced zone.id with the id of an equal
        /// stored rule, so the link names the row that is actually inserted. A zone that is not
        /// valid, meaning its section was missing from the file, gives the bare NULL literal.
        /// </summary>
        private string GetZoneLink(Timezone.Zoneinfo zone)
        {
            if (zone.valid)
            {
                return ("\"{" + zone.id.ToString() + "}\"");
            }
            return "NULL";
        }

        private void InsertLicloc(Guid id, string licloc, StringBuilder query)
        {
            // The tripled braces are format escapes: {{ and }} emit literal braces, so the tz
            // value is the Guid in braces inside double quotes.
            query.AppendFormat("INSERT INTO Licloc ( licloc, tz )   VALUES ( \"{0}\", \"{{{1}}}\" );", licloc, id);
        }

        private void InsertTimezone(Timezone tz, StringBuilder query)
        {
            query.AppendFormat("INSERT INTO Timezone ( tzid, standard, daylight, tid )   VALUES ( \"{0}\", {1}, {2}, \"{{{3}}}\" );", new object[] { tz.tzid, this.GetZoneLink(tz.standard), this.GetZoneLink(tz.daylight), tz.id });
        }

        private void InsertZoneinfo(Timezone.Zoneinfo z, StringBuilder query)
        {
            // date, from, to and interval are inserted unquoted; date already holds
            // DbDateTimeString text or null. The string fields go inside double quotes without
            // passing through Dao.Quote.
            query.AppendFormat("INSERT INTO Zoneinfo ( zid, name, zfrom, zto, date, byday, bymonth, interval, freq )   VALUES ( \"{{{0}}}\", \"{1}\", {2}, {3}, {4}, \"{5}\", \"{6}\", {7}, \"{8}\" );", new object[] { z.id, z.name, z.from, z.to, z.date, z.byday, z.bymonth, z.interval, z.freq });
        }

        /// <summary>
        /// Each line has one leading character, then a key, a '&gt;', and a value. For a line whose
        /// first character is followed by "from&gt;60", the key is "from" and s is "60". tz is the
        /// timezone being built, and zoneinfo is the section receiving rule keys. Lines before the
        /// first tzid, unknown keys, and rule keys that come before the current timezone's standard
        /// or daylight line are all ignored.
        /// </summary>
        private void ParseTZInfo(Stream stream)
        {
            StreamReader reader = new StreamReader(stream);
            string str = reader.ReadLine();
            Timezone tz = null;
            Timezone.Zoneinfo zoneinfo = null;
            while (str != null)
            {
                int index = str.IndexOf('>');
                // A '>' at position 0 or 1 leaves no key, so the line is skipped.
                if (index > 1)
                {
                    string key = str.Substring(1, index - 1);
                    string s = null;
                    // When '>' ends the line, s stays null: the text cases then store null, and
                    // the parsing cases fail inside their try blocks.
                    if ((index + 1) < str.Length)
                    {
                        s = str.Substring(index + 1);
                    }
                    switch (key)
                    {
                        case "tzid":
                            // A new tzid closes the previous timezone, so its sections are
                            // deduplicated and it is added to tzs before the next one starts.
                            if (tz != null)
                            {
                                this.AddTimezone(tz);
                            }
                            tz = new Timezone(s);
                            // Resetting zoneinfo keeps rule keys from landing in the previous
                            // timezone's section until this timezone names standard or daylight.
                            zoneinfo = null;
                            break;

                        case "licloc":
                            if (tz != null)
                            {
                                tz.licloc = s;
                            }
                            break;

                        case "standard":
                            if (tz != null)
                            {
                                // Points at the Zoneinfo the Timezone already owns. Setting valid
                                // marks it for storage, so a timezone without this line keeps a
                                // NULL link.
                                zoneinfo = tz.standard;
                                zoneinfo.valid = true;
                            }
                            break;

                        case "daylight":
                            if (tz != null)
                            {
                                zoneinfo = tz.daylight;
                                zoneinfo.valid = true;
                            }
                            break;

                        case "from":
                            if (zoneinfo != null)
                            {
                                // A value that is missing or not an integer is ignored, leaving
                                // the field at its default of 0 or at an earlier parsed value.
                                try
                                {
                                    zoneinfo.from = int.Parse(s);
                                }
                                catch
                                {
                                }
                            }
                            break;

                        case "to":
                            if (zoneinfo != null)
                            {
                                try
                                {
                                    zoneinfo.to = int.Parse(s);
                                }
                                catch
                                {
                                }
                            }
                            break;

                        case "tzname":
                            if (zoneinfo != null)
                            {
                                zoneinfo.name = s;
                            }
                            break;

                        case "dtstart":
                            if (zoneinfo != null)
                            {
                                try
                                {
                                    // Replaces 'T' with a space and drops the final character
                                    // before parsing. A missing or unparsable value is logged and
                                    // leaves date unchanged.
                                    DateTime datetime = DateTime.Parse(s.Replace('T', ' ').Substring(0, s.Length - 1));
                                    zoneinfo.date = Dao.DbDateTimeString(datetime);
                                }
                                catch (Exception exception)
                                {
                                    Log.WriteLine(LogLevel.Error, "Error parsing datetime, value={0}, error={1}", new object[] { s, exception.Message });
                                }
                            }
                            break;

                        case "byday":
                            if (zoneinfo != null)
                            {
                                zoneinfo.byday = s;
                            }
                            break;

                        case "bymonth":
                            if (zoneinfo != null)
                            {
                                zoneinfo.bymonth = s;
                            }
                            break;

                        case "freq":
                            if (zoneinfo != null)
                            {
                                zoneinfo.freq = s;
                            }
                            break;

                        case "interval":
                            if (zoneinfo != null)
                            {
                                // As with from and to, a bad value is dropped silently, so
                                // interval stays 1 unless an earlier line set it.
                                try
                                {
                                    zoneinfo.interval = int.Parse(s);
                                }
                                catch
                                {
                                }
                            }
                            break;
                    }
                }
                str = reader.ReadLine();
            }
            // The last timezone has no following tzid line to close it, so it is added here.
            if (tz != null)
            {
                this.AddTimezone(tz);
            }
            // The timezones are committed here, so the Timezone and Licloc rows exist before
            // FillTimezoneTables reads the mappings.
            this.CommitTimezones();
            stream.Close();
        }

        /// <summary>
        /// Each line has the form licloc, tab, name, and adds licloc as another name for the
        /// timezone whose own licloc is name. Lines without a tab are skipped, and all inserts run
        /// as one command after the stream is closed.
        /// </summary>
        private void ParseTZMappings(Stream stream)
        {
            StringBuilder query = new StringBuilder();
            StreamReader reader = new StreamReader(stream);
            string str = reader.ReadLine();
            while (str != null)
            {
                int index = str.IndexOf('\t');
                if (index != -1)
                {
                    string licloc = str.Substring(0, index);
                    // Everything after the first tab, including any later tabs, forms the target
                    // name.
                    string targetName = str.Substring(index + 1);
                    // A line whose two names are equal is skipped. Such a row would repeat a
                    // Licloc row already inserted from tzinfo, which the unique licloc index does
                    // not allow.
                    if (targetName != licloc)
                    {
                        this.InsertLicloc(this.GetLiclocTz(targetName), licloc, query);
                    }
                }
                str = reader.ReadLine();
            }
            stream.Close();
            this.m_driver.ExecuteCommand(query.ToString());
        }

        /// <summary>
        /// Only sections marked valid are stored, but the timezone itself is always added to tzs.
        /// </summary>
        private void AddTimezone(Timezone tz)
        {
            if (tz.standard.valid)
            {
                this.AddZoneinfo(tz.standard);
            }
            if (tz.daylight.valid)
            {
                this.AddZoneinfo(tz.daylight);
            }
            this.tzs.Add(tz);
        }

        /// <summary>
        /// Compares with Zoneinfo.Equals, which ignores date, so a matching rule with another start
        /// date reuses the first rule's row and its date. If timezone B's standard rule equals A's
        /// in all seven compared fields, B.standard.id becomes A.standard.id and zones keeps one
        /// entry.
        /// </summary>
        private void AddZoneinfo(Timezone.Zoneinfo z)
        {
            foreach (Timezone.Zoneinfo info in this.zones)
            {
                if (z.Equals(info))
                {
                    z.id = info.id;
                    return;
                }
            }
            this.zones.Add(z);
        }

        /// <summary>
        /// The order matters because ParseTZMappings resolves names against tzs, which ParseTZInfo
        /// fills. A missing resource gives a null stream, and the StreamReader then throws;
        /// CreateTables catches and logs that exception.
        /// </summary>
        protected void FillTimezoneTables()
        {
            if (this.m_driver != null)
            {
                Assembly executingAssembly = Assembly.GetAssembly(typeof(CalendarDbCreator));
                Stream manifestResourceStream = executingAssembly.GetManifestResourceStream("Renrero.Shared.DAO.files.tzinfo.txt");
                this.ParseTZInfo(manifestResourceStream);
                manifestResourceStream = executingAssembly.GetManifestResourceStream("Renrero.Shared.DAO.files.tzmappings.txt");
                this.ParseTZMappings(manifestResourceStream);
            }
        }

        /// <summary>
        /// A fresh database is at version 1 from CreateVersionTable, so it runs both steps and
        /// returns 3. Version 0 (no readable Version row) or any value above 3 returns -1.
        /// CheckVersion reports that as failure, and TurboDBDriver turns it into an IOException.
        /// </summary>
        protected override short UpdateFromVersion(TurboDBDriver driver, short version)
        {
            switch (version)
            {
                case 1:
                    VersionOneToTwo(driver);
                    VersionTwoToThree(driver);
                    return 3;

                case 2:
                    VersionTwoToThree(driver);
                    return 3;

                case 3:
                    return 3;
            }
            return -1;
        }

        /// <summary>
        /// Both new columns are NOT NULL, and the step records version 2 once the ALTER statements
        /// have been issued.
        /// </summary>
        private static bool VersionOneToTwo(TurboDBDriver driver)
        {
            driver.ExecuteCommand("ALTER TABLE Calendar ADD listorder SMALLINT NOT NULL, ADD shareSubscribed BOOLEAN NOT NULL;");
            driver.ExecuteCommand("ALTER TABLE CalGroup ADD listorder SMALLINT NOT NULL;");
            return DatabaseCreator.SetDatabaseVersion(driver, 2);
        }

        /// <summary>
        /// Dropping and re-adding the column changes al_dismissed from BOOLEAN to TIMESTAMP, and
        /// the old values are not carried over.
        /// </summary>
        private static bool VersionTwoToThree(TurboDBDriver driver)
        {
            driver.ExecuteCommand("ALTER TABLE Event DROP al_dismissed;");
            driver.ExecuteCommand("ALTER TABLE Event ADD al_dismissed TIMESTAMP;");
            return DatabaseCreator.SetDatabaseVersion(driver, 3);
        }

        /// <summary>
        /// Represents one tzid block from tzinfo. id is generated per instance and written both as
        /// the Timezone tid and as the Licloc tz value. standard and daylight always exist, and
        /// their valid flag tells whether the file had that section.
        /// </summary>
        internal class Timezone
        {
            public Guid id;
            public string licloc = "";
            public CalendarDbCreator.Timezone.Zoneinfo standard = new CalendarDbCreator.Timezone.Zoneinfo();
            public CalendarDbCreator.Timezone.Zoneinfo daylight = new CalendarDbCreator.Timezone.Zoneinfo();
            public string tzid = "";

            public Timezone(string _tzid)
            {
                this.id = Guid.NewGuid();
                this.tzid = _tzid;
            }

            /// <summary>
            /// Represents one standard or daylight rule. id starts as a fresh Guid, and AddZoneinfo
            /// may replace it with the id of an equal rule already in zones.
            /// </summary>
            public class Zoneinfo
            {
                public string byday = "";
                public string bymonth = "";
                public string date = "";
                public string freq = "";
                public int from = 0;
                public Guid id;
                public int interval = 1;
                public string name = "";
                public int to = 0;
                public bool valid = false;

                public Zoneinfo()
                {
                    this.id = Guid.NewGuid();
                }

                /// <summary>
                /// Two rules are equal when name, from, to, byday, bymonth, interval and freq all
                /// match; date, id and valid are not compared.
                /// </summary>
                public override bool Equals(object obj)
                {
                    if (obj is CalendarDbCreator.Timezone.Zoneinfo)
                    {
                        CalendarDbCreator.Timezone.Zoneinfo info = (CalendarDbCreator.Timezone.Zoneinfo) obj;
                        return ((((((this.name == info.name) && (this.from == info.from)) && (this.to == info.to)) && (this.byday == info.byday)) && (this.bymonth == info.bymonth)) && ((this.interval == info.interval) && (this.freq == info.freq)));
                    }
                    return false;
                }

                public override int GetHashCode()
                {
                    return base.GetHashCode();
                }
            }
        }
    }
}
