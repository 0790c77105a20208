/*
 * Template for creating and versioning a database file. CreateTables opens its own driver, runs
 * the subclass's TableCreationMethods, creates the Version table at version 1, and disposes the
 * driver whether or not creation succeeded. CheckVersion reads the stored version and passes it to
 * UpdateFromVersion, where -1 means the database cannot be used.
 */
namespace Renrero.Shared.DAO
{
    using System;
    using System.Data;
    using System.IO;
    using Renrero.Shared.Diagnostics;

    public abstract class DatabaseCreator
    {
        /// <summary>
        /// Set only by Connect, and used by the creation methods.
        /// </summary>
        protected TurboDBDriver m_driver;

        protected DatabaseCreator()
        {
        }

        public static bool CreateDatabase(string database)
        {
            return TurboDBDriver.CreateDatabase(database);
        }

        public static void DeleteDatabase(string database)
        {
            File.Delete(database);
        }

        protected void Dispose()
        {
            if (this.m_driver != null)
            {
                this.m_driver.Dispose();
            }
        }

        /// <summary>
        /// Reads the first Version row. A missing table (Select returns null), an empty table, or a
        /// value that is not a short all give 0.
        /// </summary>
        protected static short DatabaseVersion(TurboDBDriver driver)
        {
            short version = 0;
            DataTable table = driver.Select("SELECT * FROM Version");
            if (((table != null) && (table.Rows.Count > 0)) && (table.Rows[0]["version"] is short))
            {
                version = (short) table.Rows[0]["version"];
            }
            return version;
        }

        public bool CheckVersion(TurboDBDriver driver)
        {
            return (this.UpdateFromVersion(driver, DatabaseVersion(driver)) != -1);
        }

        public bool CreateTables(string database)
        {
            if (!this.Connect(database))
            {
                return false;
            }
            try
            {
                this.TableCreationMethods();
                this.CreateVersionTable();
            }
            catch (Exception exception)
            {
                Log.WriteLine(LogLevel.Error, "Error creating tables, {0}", new object[] { exception.Message });
                return false;
            }
            finally
            {
                this.Dispose();
            }
            return true;
        }

        protected bool Connect(string database)
        {
            try
            {
                // The null creator stops this driver from creating tables or checking the version
                // itself, so building the tables does not re-enter a creator. A failed open throws
                // from the constructor and leaves m_driver unchanged.
                this.m_driver = new TurboDBDriver(database, null);
            }
            catch
            {
            }
            return (this.m_driver != null);
        }

        protected void CreateVersionTable()
        {
            if (this.m_driver != null)
            {
                string command = "CREATE TABLE Version (   vid\t\t    AUTOINC,                 version\t    SMALLINT  NOT NULL,      updated\t    TIMESTAMP NOT NULL\t   )";
                this.m_driver.ExecuteCommand(command);
                SetDatabaseVersion(this.m_driver, 1);
            }
        }

        protected static bool SetDatabaseVersion(TurboDBDriver driver, short version)
        {
            // Clears the table before inserting, so Version holds a single row. Returns true
            // unless the command reports -1.
            string command = string.Format("DELETE FROM Version; INSERT INTO Version ( version, updated ) VALUES ( {0}, {1} );", version, Dao.DbDateTimeString(DateTime.Now));
            return (driver.ExecuteCommand(command) != -1);
        }

        protected abstract void TableCreationMethods();

        /// <summary>
        /// By default any stored version is accepted as current; subclasses return -1 for versions
        /// they cannot upgrade.
        /// </summary>
        protected virtual short UpdateFromVersion(TurboDBDriver driver, short version)
        {
            return version;
        }
    }
}
