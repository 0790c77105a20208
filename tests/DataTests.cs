/*
 * Exercises the calendar database through its driver. Each test builds a new database file in a
 * temp folder of its own, opens a TurboDBDriver on it, runs SQL and checks the values, column
 * types and schema versions that come back. The tests cover creating, writing, reopening and
 * deleting, upgrading a version 1 schema to version 3, and refusing a newer version. They also run
 * a batch job queued through a Dao subclass and ThreadManager, and use the provider's own
 * commands, parameters, errors and table locks. The batch test sets the static DBDriver.Database,
 * so the shared DBDriver.Instance and BatchDao both use that file.
 */
using System;
using System.Data;
using System.IO;
using FenviRia.TurboDB;
using Renrero.Shared.DAO;
using Renrero.Shared.Threading;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The calendar database through Renrero.Shared.DAO's driver (FenviRia.TurboDB's provider on the engine stand-in), in temp folders.
    /// </summary>
    public class DataTests
    {
        static string NewDatabase()
        {
            // The folder name carries a GUID in "N" form (32 hex digits, no hyphens), so repeated
            // or parallel runs never share a file. The folder is created here because only the
            // file name inside it is returned.
            string dir = Path.Combine(Path.GetTempPath(), "dataTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, "calendars.tdbd");
        }

        static short Version(IDriver driver)
        {
            // The first row of Version holds the schema version. The cast unboxes, so it works
            // only while the column comes back as a boxed Int16; any other type throws
            // InvalidCastException.
            return (short)driver.Select("SELECT * FROM Version").Rows[0]["version"];
        }

        /// <summary>
        /// This subclass lets the test call SaveBatchJob with DBDriver.Instance as its driver, so
        /// DBDriver.Database has to be set before one is constructed.
        /// </summary>
        class BatchDao : Dao
        {
            public BatchDao() : base(DBDriver.Instance) { }
            public void Save(string sql) { SaveBatchJob(false, sql); }
        }

        [Fact]
        public void CreatesWritesReadsAndReopens()
        {
            string db = NewDatabase();
            // Opening a path where no file exists is expected to create the file at version 3,
            // with the time zone rows already in Licloc.
            TurboDBDriver driver = new TurboDBDriver(db);
            Assert.True(File.Exists(db));
            Assert.Equal(3, Version(driver));
            Assert.Equal(3, driver.Select("SELECT * FROM Licloc WHERE licloc = \"US/Eastern\" OR licloc = \"GMT\" OR licloc = \"Japan\"").Rows.Count);

            Guid id = Guid.NewGuid(), group = Guid.NewGuid();
            DateTime published = new DateTime(2026, 12, 13, 12, 14, 21);
            string memo = new string('m', 5000) + " \"end\"";
            Assert.Equal(1, driver.ExecuteCommand(string.Format(
                "INSERT INTO Calendar ( calid, name, description, published, lastpublished, red, caltype, grp, checked, listorder ) " +
                "VALUES ( {0}, \"{1}\", \"{2}\", True, {3}, 12, 3, {4}, False, 2 )",
                Dao.Quote(id), Dao.Quote("Ann's \"work\" calendar", 128), Dao.Quote(memo), Dao.DbDateTimeString(published), Dao.Quote(group))));

            // Here the id is matched as the lower-case GUID in braces inside a quoted literal. The
            // other statements build the same literal with Dao.Quote(id).
            DataRow row = driver.Select("SELECT * FROM Calendar WHERE calid = \"{" + id.ToString().ToLower() + "}\"").Rows[0];
            Assert.Equal(id, row["calid"]);
            Assert.Equal(group, row["grp"]);
            // Quote turned the name's double quotes into single ones, so it can sit inside the
            // double-quoted SQL literal. The batch test shows that the length argument also cuts:
            // Quote("O\"Brien", 5) gives "O'Bri".
            Assert.Equal("Ann's 'work' calendar", row["name"]);
            Assert.Equal(Dao.Quote(memo), row["description"]);
            Assert.Equal(true, row["published"]);
            Assert.Equal(false, row["checked"]);
            // autopublish was not in the insert, so it reads back as DBNull rather than a default.
            Assert.Equal(DBNull.Value, row["autopublish"]);
            Assert.Equal(published, row["lastpublished"]);
            // The expected values are boxed as short, byte and short because Assert.Equal on
            // object also compares types, so this pins each column's .NET type.
            Assert.Equal((short)12, row["red"]);
            Assert.Equal((byte)3, row["caltype"]);
            Assert.Equal((short)2, row["listorder"]);

            Assert.Equal(1, driver.ExecuteCommand("UPDATE Calendar SET name = \"Home\", lastpublished = null WHERE calid = " + Dao.Quote(id)));
            // LoadTable reads the whole table. Rows[0] is this event only because it is the single
            // row.
            Assert.Equal(DBNull.Value, driver.LoadTable("Calendar").Rows[0]["lastpublished"]);
            driver.ExecuteCommand("INSERT INTO CalGroup ( grid, grp ) VALUES ( " + Dao.Quote(group) + ", \"Family\" )");
            driver.Dispose();

            driver = new TurboDBDriver(db);
            Assert.Equal(3, Version(driver));
            Assert.Equal("Home", driver.LoadTable("Calendar").Rows[0]["name"]);
            Assert.Equal("Family", driver.Select("SELECT grp FROM CalGroup WHERE grid = " + Dao.Quote(group)).Rows[0]["grp"]);
            Assert.Equal(1, driver.ExecuteCommand("DELETE FROM Calendar WHERE calid = " + Dao.Quote(id)));
            // LoadTables returns a DataSet whose tables are looked up by name.
            Assert.Empty(driver.LoadTables("Calendar").Tables["Calendar"].Rows);
            driver.Dispose();
        }

        [Fact]
        public void UpgradesAnOlderDatabase()
        {
            string db = NewDatabase();
            DatabaseCreator.CreateDatabase(db);
            new CalendarDbCreator().CreateTables(db);
            // The second argument, null, opens the file without upgrading it, as the version 1
            // assertion shows.
            TurboDBDriver old = new TurboDBDriver(db, null);
            Assert.Equal(1, Version(old));
            Assert.Equal(-1, old.ExecuteCommand("UPDATE Calendar SET listorder = 1"));
            old.Dispose();

            TurboDBDriver driver = new TurboDBDriver(db);
            Assert.Equal(3, Version(driver));
            // After the upgrade the new columns accept updates. The result is 0 because the tables
            // are still empty.
            Assert.Equal(0, driver.ExecuteCommand("UPDATE Calendar SET listorder = 1, shareSubscribed = True"));
            Assert.Equal(0, driver.ExecuteCommand("UPDATE CalGroup SET listorder = 1"));
            DateTime dismissed = new DateTime(2027, 1, 2, 3, 4, 5);
            // {1} appears twice, so start and al_dismissed get the same time.
            driver.ExecuteCommand(string.Format("INSERT INTO Event ( evid, summary, start, description, uid, freq, al_dismissed ) " +
                "VALUES ( {0}, \"Dentist\", {1}, \"\", \"uid\", \"WEEKLY\", {1} )", Dao.Quote(Guid.NewGuid()), Dao.DbDateTimeString(dismissed)));
            DataRow row = driver.Select("SELECT * FROM Event").Rows[0];
            Assert.Equal(dismissed, row["al_dismissed"]);
            Assert.Equal("WEEKLY", row["freq"]);
            driver.ExecuteCommand("UPDATE Version SET version = 4");
            driver.Dispose();
            // Opening a file whose version is newer than the driver knows throws IOException
            // instead of being used.
            Assert.Throws<IOException>(() => new TurboDBDriver(db));
        }

        [Fact]
        public void BatchJobIsDoneAfterWaitUntilEmpty()
        {
            DBDriver.Database = NewDatabase();
            string email = Guid.NewGuid() + "@contact.example";
            // SaveBatchJob queues the SQL rather than running it at once. Without WaitUntilEmpty
            // the select below could run before the insert and find no row.
            new BatchDao().Save(string.Format("INSERT INTO Contact ( fname, lname, email, importFrom, deleted ) VALUES ( \"{0}\", \"\", \"{1}\", \"\", False ); ",
                Dao.Quote("O\"Brien", 5), email));
            ThreadManager.WaitUntilEmpty();
            DataRow row = DBDriver.Instance.Select("SELECT * FROM Contact WHERE email = \"" + email + "\"").Rows[0];
            Assert.Equal("O'Bri", row["fname"]);
            Assert.Equal(false, row["deleted"]);
        }

        [Fact]
        public void ProviderTakesParametersAndReportsEngineErrors()
        {
            TurboDBDriver driver = new TurboDBDriver(NewDatabase());
            // The cast reaches the provider's own connection, so commands can be built without the
            // driver.
            TurboDBConnection connection = (TurboDBConnection)driver.Connection;
            Guid id = Guid.NewGuid();
            DateTime at = new DateTime(2026, 3, 29, 1, 0, 0);
            TurboDBCommand insert = new TurboDBCommand("INSERT INTO Attachment ( atchid, file, modified, event ) VALUES ( :id, :file, :at, :event )", connection);
            insert.Parameters.Add("id", TurboDBType.Guid).Value = id;
            insert.Parameters.Add("file", TurboDBType.Memo).Value = "it's \"here\"";
            insert.Parameters.Add("at", TurboDBType.DateTime).Value = at;
            insert.Parameters.Add("event", TurboDBType.Guid).Value = id;
            Assert.Equal(1, insert.ExecuteNonQuery());

            TurboDBDataReader reader = new TurboDBCommand("SELECT file, modified, atchid, COUNT(*) AS n FROM Attachment WHERE event = " + Dao.Quote(id), connection).ExecuteReader();
            Assert.True(reader.Read());
            Assert.Equal("it's \"here\"", reader.GetString(0));
            Assert.Equal(at, reader.GetDateTime(1));
            Assert.Equal(id, reader.GetGuid(2));
            Assert.Equal(1, reader[3]);
            Assert.False(reader.Read());
            reader.Close();

            // The provider itself throws TurboDBException carrying the engine's message. The
            // driver, by contrast, returns -1 or null and keeps the message in LastError.
            TurboDBException e = Assert.Throws<TurboDBException>(() => new TurboDBCommand("SELECT nosuch FROM Attachment", connection).ExecuteNonQuery());
            Assert.Contains("no such column: nosuch", e.Message);
            Assert.Equal(-1, driver.ExecuteCommand("INSERT INTO Nowhere VALUES ( 1 )"));
            Assert.Contains("no such table: Nowhere", driver.LastError);
            Assert.Null(driver.LoadTable("Nowhere"));
            Assert.Contains("Table Nowhere not found", driver.LastError);
            // a table another lock holds is refused, not taken as locked
            driver.LockTables(false, "Attachment");
            // The first lock succeeds. Asking again for the same table from the same driver
            // throws, so UnlockTables must come before another lock.
            Assert.Throws<IOException>(() => driver.LockTables(false, "Attachment"));
            driver.UnlockTables();
            driver.Dispose();
        }
    }
}
