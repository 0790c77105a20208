/*
 * Wraps a TurboDB connection. When the file does not exist, the given DatabaseCreator creates it
 * and its tables; after opening, the creator's version check runs and may upgrade the schema
 * through this same driver. ExecuteCommand, Select and ClearTable report failure through a return
 * value and LastError instead of throwing. LockTables begins one transaction that later commands,
 * fills and ClearTable join until UnlockTables or Dispose commits it.
 */
namespace Renrero.Shared.DAO
{
    using System;
    using System.Data;
    using System.IO;
    using Renrero.Shared.Diagnostics;

    public class TurboDBDriver : IDriver
    {
        private const string empty = "";

        /// <summary>
        /// The open lock transaction, or null when no tables are locked.
        /// </summary>
        private System.Data.IDbTransaction locks;
        /// <summary>
        /// Holds the last failure message. ExecuteCommand, Select and ClearTable reset it to empty
        /// before running; LoadTable does not.
        /// </summary>
        private string error;
        private FenviRia.TurboDB.TurboDBConnection connection;
        private DatabaseCreator dbCreator;

        /// <summary>
        /// Uses a CalendarDbCreator, so a missing file becomes a calendar database.
        /// </summary>
        public TurboDBDriver(string database) :
            this(database, new CalendarDbCreator())
        {
        }
        public TurboDBDriver(string database, DatabaseCreator creator)
        {
            this.ClearError();
            this.locks = null;

            dbCreator = creator;
            // Any failed open or rejected version surfaces here as an IOException.
            if (!this.Connect(database))
                throw new IOException("Could not open database " + database);
        }

        ~TurboDBDriver()
        {
            this.Dispose();
        }

        protected bool Connect(string database)
        {
            Log.WriteLine(LogLevel.Debug, "Opening Database {0}, working directory {1}", database, BaseDir());

            // With a null creator, the file is neither created nor version-checked.
            if (!File.Exists(database) && dbCreator != null)
            {
                Console.WriteLine("PLEASE WAIT - Creating database " + database);
                Log.WriteLine(LogLevel.Warning, "Database {0} does not exist, creating", database);
                // Only a backslash counts as a path separator, and everything before the last one
                // is created as the directory.
                int index = database.LastIndexOf('\\');
                if (index != -1)
                {
                    Directory.CreateDirectory(database.Substring(0, index));
                }
                DatabaseCreator.CreateDatabase(database);

                // CreateTables opens and closes its own connection to the new file before this one
                // is opened.
                dbCreator.CreateTables(database);
            }

            this.connection = new FenviRia.TurboDB.TurboDBConnection(database);

            // The connection is not exclusive, so other connections to the same file can be open
            // at the same time.
            this.connection.Exclusive = false;
            this.connection.FlushMode = FenviRia.TurboDB.TurboDBFlushMode.IfForegroundHasStopped;

            Log.WriteLine(LogLevel.Debug, "Opening {0}", database);
            try
            {
                this.connection.Open();
                if (dbCreator != null)
                {
                    // If UpdateFromVersion rejects the stored version, Connect fails.
                    if (!dbCreator.CheckVersion(this))
                        return (false);
                }
            }
            catch (Exception e)
            {
                Log.WriteLine(LogLevel.Error, "Error opening database {0}, Error: {1}", database, e.Message);
                return (false);
            }
            return (true);
        }

        public static string BaseDir()
        {
            AppDomain d = AppDomain.CurrentDomain;
            string baseDir = d.BaseDirectory;

            if (!baseDir.EndsWith("\\"))
            {
                baseDir += "\\";
            }

            return baseDir;
        }

        public static bool CreateDatabase(string database)
        {
            Log.Dump(database);

            try
            {
                FenviRia.TurboDB.TurboDBConnection con = new FenviRia.TurboDB.TurboDBConnection();
                con.DataSource = database;
                con.CreateDatabase();
            }
            catch (Exception e)
            {
                Log.WriteLine(LogLevel.Warning, e.Message);
                return (false);
            }

            return true;
        }

        private void ClearError()
        {
            this.error = "";
        }

        /// <summary>
        /// Commits any open lock transaction before closing. Both fields end up null, so further
        /// calls do nothing.
        /// </summary>
        public virtual void Dispose()
        {
            Log.Dump();

            if (this.locks != null)
            {
                this.UnlockTables();
            }
            if (this.connection != null)
            {
                this.connection.Close();
                this.connection = null;
            }
        }

        /// <summary>
        /// Returns the count ExecuteNonQuery reports, or -1 after an exception; the exception's
        /// message is kept in LastError.
        /// </summary>
        public int ExecuteCommand(string command)
        {
            Log.Dump(command);

            this.ClearError();
            FenviRia.TurboDB.TurboDBCommand cmd = new FenviRia.TurboDB.TurboDBCommand(command, this.connection);
            if (this.locks != null)
            {
                cmd.Transaction = this.locks;
            }
            int count = -1;
            try
            {
                count = cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                this.error = e.Message;
                Log.WriteLine(LogLevel.Warning, this.error);
                count = -1;
            }
            return count;
        }

        private DataTable Fill(FenviRia.TurboDB.TurboDBCommand cmd, DataTable table)
        {
            if (this.locks != null)
                cmd.Transaction = locks;

            FenviRia.TurboDB.TurboDBDataAdapter adapter = new FenviRia.TurboDB.TurboDBDataAdapter(cmd);
            try
            {
                int rows = adapter.Fill(table);
                // An empty result is returned as an empty table; null means an error.
                if (rows < 0)
                    table = null;
            }
            catch (Exception e)
            {
                error = e.Message;
                Log.WriteLine(LogLevel.Warning, error);
                table = null;
            }

            return table;
        }

        /// <summary>
        /// Calling again while locked adds tables to the same transaction. read selects a read
        /// lock; otherwise a write lock is taken.
        /// </summary>
        public void LockTables(bool read, params string[] tables)
        {
            if (this.locks == null)
            {
                this.locks = this.connection.BeginTransaction();
            }

            foreach (string tableName in tables)
            {
                // A lock that fails is logged and thrown, so the caller does not go on unprotected;
                // the tables locked before it stay locked until UnlockTables.
                if (!((FenviRia.TurboDB.TurboDBTransaction) this.locks).LockTable(tableName, read ? FenviRia.TurboDB.TurboDBLockType.Read : FenviRia.TurboDB.TurboDBLockType.Write))
                {
                    Log.WriteLine(LogLevel.Error, "Failed to lock table {0}", tableName);
                    throw new IOException("Failed to lock table " + tableName);
                }
            }
        }

        /// <summary>
        /// TableDirect reads the whole table by name, and the DataTable carries that name so it can
        /// be found by name in a DataSet.
        /// </summary>
        public System.Data.DataTable LoadTable(string tableName)
        {
            Log.Dump(tableName);

            FenviRia.TurboDB.TurboDBCommand cmd = new FenviRia.TurboDB.TurboDBCommand(tableName, this.connection);
            cmd.CommandType = CommandType.TableDirect;
            return (this.Fill(cmd, new DataTable(tableName)));
        }

        public System.Data.DataSet LoadTables(params string[] tableNames)
        {
            DataSet dataSet = new DataSet();
            // A table that fails to load is logged and left out, so the DataSet can hold fewer
            // tables than were asked for.
            foreach (string tableName in tableNames)
            {
                DataTable table = this.LoadTable(tableName);
                if (table != null)
                {
                    dataSet.Tables.Add(table);
                    continue;
                }
                Log.WriteLine(LogLevel.Error, "Could not load table {0}", tableName);
            }
            return dataSet;
        }

        public string LastError
        {
            get
            {
                return this.error;
            }
        }

        public System.Data.DataTable Select(string selectCommand)
        {
            Log.Dump(selectCommand);

            this.ClearError();
            FenviRia.TurboDB.TurboDBCommand cmd = new FenviRia.TurboDB.TurboDBCommand(selectCommand, this.connection);
            // Returns an empty table when nothing matches, and null on error.
            return this.Fill(cmd, new DataTable());
        }

        public System.Data.IDbConnection Connection
        {
            get
            {
                return this.connection;
            }
        }

        /// <summary>
        /// Joins the lock transaction, as ExecuteCommand does.
        /// </summary>
        public bool ClearTable(string tableName)
        {
            Log.Dump(tableName);

            this.ClearError();
            string command = string.Format("DELETE FROM {0}", tableName);
            FenviRia.TurboDB.TurboDBCommand cmd = new FenviRia.TurboDB.TurboDBCommand(command, this.connection);
            if (this.locks != null)
                cmd.Transaction = this.locks;
            bool flag = false;
            try
            {
                // Deleting zero rows still counts as success.
                if (cmd.ExecuteNonQuery() >= 0)
                {
                    flag = true;
                }
            }
            catch (Exception exception)
            {
                this.error = exception.Message;
                Log.WriteLine(LogLevel.Warning, this.error);
            }
            return flag;
        }

        /// <summary>
        /// Commits the lock transaction, releasing every table locked through LockTables. Without
        /// locks, it only logs.
        /// </summary>
        public void UnlockTables()
        {
            if (this.locks == null)
            {
                Log.WriteLine(LogLevel.Error, "Attempted to unlock tables when no tables were locked");
            }
            else
            {
                this.locks.Commit();
                this.locks.Dispose();
                this.locks = null;
            }
        }
    }
}
