/*
 * Loads and saves contacts in the Contact table through one shared instance, built lazily and
 * dropped by Dispose. Loading waits for queued work, then reads every row into a table keyed by
 * email and skips rows marked deleted. Saving turns each contact that has the Database flag and a
 * displayable email into an INSERT or UPDATE. The statements are joined into one batch, and the
 * flags are cleared as the text is built.
 */
using System;
using System.Data;
using System.Collections;
using System.Text;
using System.Data.SqlClient;
using Renrero.Shared.DAO;
using Renrero.Shared.Diagnostics;
using Renrero.Shared.Threading;

namespace Renrero.Shared.CalendarBeans.Contacts
{
	public class ContactDAO : Dao, IDisposable
	{
		public static ContactDAO Instance
		{
			get
			{
				if( instance == null )
				{
					Log.WriteLine(LogLevel.MINOR, "Creating new ContactDAO instance"); 
					instance = new ContactDAO();
				}
				return instance;
			}
		}

		private static ContactDAO instance = null;		

		protected ContactDAO() : base( DBDriver.Instance )
		{
		}

		public virtual bool Load( Hashtable contacts )
		{
			return Load( contacts, "SELECT * FROM Contact" );
		}

		protected virtual bool Load ( Hashtable contacts, string query )
		{
			// Returns false when the table is empty as well as when the query fails. Saves still
			// queued are waited for, so they are read back.
			ThreadManager.WaitUntilEmpty();
			DataTable results = Driver.Select(query);
			if( results != null && results.Rows.Count > 0 )
			{
				foreach( DataRow row in results.Rows )
				{
					string importFrom = Dao.Unquote( (string) row["importFrom"] );
					Contact c;
					// An empty importFrom column means a plain contact, and any other value gives
					// an ImportedContact; Read overwrites the generated email from the
					// constructor.
					if( importFrom == "" ) c = new Contact();
					else c = new ImportedContact();

					// Contacts stored as deleted stay out of the list.
					if( c.Read(row) && !c.Deleted )
					{
						// Rows sharing an email collapse to one entry, and the last row read wins.
						contacts[c.Email] = c;
					}
				}
				return true;
			}

			return false;
		}

		private string InsertString(Contact c)
		{
			return InsertString(c, false);
		}

		private string InsertString(Contact c, bool insertAll)
		{
			StringBuilder ret = new StringBuilder();
			
			if( c.Database == true )
			{
				Log.WriteLine(c.Email + " Is Dirty -- Saving" );
				// Contacts never saved, or all of them when insertAll is set, are inserted; the
				// rest are updated by email, the only key used.
				if( insertAll || !c.Saved )
				{
					string sql = "INSERT INTO Contact ( fname, lname, email, importFrom, deleted )" +
						"VALUES ( \"{0}\", \"{1}\", \"{2}\", \"{3}\", {4} ); ";
					string q = String.Format( sql, Dao.Quote( c.FirstName, 127 ),
												 Dao.Quote( c.LastName, 127 ), 
												 Dao.Quote( c.Email, 255 ),
												 Dao.Quote( c.ImportedFrom, 127 ),
												 c.Deleted
												);					
					ret.Append(q);
				}
				else
				{
					string sql = "UPDATE Contact SET fname=\"{0}\", lname=\"{1}\", importFrom=\"{2}\", deleted={3} WHERE email=\"{4}\"; ";
					string q = String.Format( sql, Dao.Quote( c.FirstName, 127 ),
						Dao.Quote( c.LastName, 127 ), 
						Dao.Quote( c.ImportedFrom, 127 ),
						c.Deleted, 
						Dao.Quote( c.Email ) );
					ret.Append(q);
				}

				// The flags are cleared as soon as the text is built, before the batch runs.
				c.Saved = true;
				c.Database = false;
			}
			return ret.ToString();
		}


		public bool Save( System.Collections.ICollection contacts )
		{
			StringBuilder ret = new StringBuilder();
			foreach( Contact c in contacts )
			{
				// Contacts are skipped if their address is generated (starts with '@') or has no
				// '@' followed later by a '.'.
				if( c.IsEmailDisplayable )
				{
					ret.Append( InsertString( c ) );
				}
			}
			string sql = ret.ToString();
			if( sql.Length > 0 ) SaveBatchJob(false, sql);
			return true;
		}

		internal bool DeleteAll()
		{
			string q = String.Format(  "DELETE FROM Contact " );
			ThreadManager.WaitUntilEmpty();
			// Failure needs both no affected rows and a non-empty LastError, so clearing an
			// already empty table still returns true.
			if( Driver.ExecuteCommand(q) < 1 && Driver.LastError.Length > 0 )
			{
				Log.WriteLine( LogLevel.CRITICAL, "Error executing query. {0}", Driver.LastError);
				Log.WriteLine( LogLevel.CRITICAL, "Query that failed was: {0}", q);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Cleans up the DAO, clears out the singleton instance...
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
			instance = null;
		}
	}
}
