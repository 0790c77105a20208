/*
 * Saves and loads contact groups and their membership links through a lazily built shared
 * instance. Save builds one batch in a fixed order: deletes for removed groups, then a wipe of
 * every link row, then an INSERT or UPDATE for each flagged group, then fresh links for every
 * group. Loading reads the group rows first and then attaches links to them by group id.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Renrero.Shared.DAO;
using Renrero.Shared.Diagnostics;
using Renrero.Shared.Threading;

namespace Renrero.Shared.CalendarBeans.Contacts
{
	public class GroupDAO : Dao, IDisposable
	{
		public static GroupDAO Instance
		{
			get
			{
				if( instance == null )
				{
					instance = new GroupDAO();
				}
				return instance;
			}
		}
		private static GroupDAO instance = null;

		protected GroupDAO() : base( DBDriver.Instance )
		{
		}

		/// <summary>
		/// Deletes all data, used only for testing.
		/// </summary>
		internal bool DeleteAll()
		{
			// The && stops at the first failure, so the link table is left uncleared if
			// ContactGroup could not be cleared.
			return Driver.ClearTable("ContactGroup")
				&& Driver.ClearTable("ContactGroupLink");
		}

		private string DeleteString(GroupList groups)
		{
			StringBuilder ret = new StringBuilder();
			foreach( Group group in groups.DeletedDatabaseChildren )
			{
				ret.Append( String.Format( 
					"DELETE FROM ContactGroup where grid={0}; ",
					Dao.Quote(group.ID)));
			}
			// The deleted list is emptied as soon as the text is built, so the next Save does not
			// queue those groups again.
			groups.CommitDeleted();
			return ret.ToString();
		}

		private string InsertLinkString(Group group)
		{
			StringBuilder ret = new StringBuilder();
			foreach( string email in group.EmailList )
			{
				ret.Append( String.Format( "INSERT INTO ContactGroupLink ( grp, contact ) VALUES ( {0}, \"{1}\" ); ",
					Dao.Quote(group.ID), Dao.Quote(email) ) );
			}

			return ret.ToString();
		}

		public bool Save(GroupList groups)
		{
			Log.Dump();
			StringBuilder sql = new StringBuilder();

			sql.Append( DeleteString(groups) );
			sql.Append( "DELETE FROM ContactGroupLink; ");
			foreach( Group g in groups )
			{
				if( g.Database )
				{
					if( g.ID == Guid.Empty )
					{
						// A new group gets its id here, before its links are written below, so the
						// link rows carry the same id.
						g.ID = Guid.NewGuid();
						string q = String.Format("INSERT INTO ContactGroup ( grid, grp ) VALUES ( {0}, \"{1}\" );",
							Dao.Quote(g.ID), Dao.Quote(g.Name) 
							);
						sql.Append( q );
					}
					else
					{
						string q = String.Format( "UPDATE ContactGroup SET grp=\"{0}\" WHERE grid={1}; ", 
							Dao.Quote(g.Name), Dao.Quote(g.ID) );
						sql.Append( q );
					}
					g.Database = false;
				}
				sql.Append( InsertLinkString(g) );
			}
			string realSql = sql.ToString();
			SaveBatchJob(false, realSql);
			return true;
		}

		private void LoadAllLinks(GroupList groups)
		{
			Log.Dump();
			DataTable links = Driver.LoadTable("ContactGroupLink");
			if( links == null ) return;

			foreach( DataRow row in links.Rows )
			{
				Guid groupId = (Guid)row["grp"];
				string email = (string) row["contact"];				
				foreach( Group g in groups )
				{
					// A link whose group id matches no loaded group is dropped, and g.Add skips an
					// email already in the group.
					if( g.ID == groupId )
					{
						g.Add(email);
						break;
					}
				}
			}
		}

		public void LoadAll(GroupList groups)
		{
			Log.Dump();
			ThreadManager.WaitUntilEmpty();
			DataTable table = Driver.LoadTable("ContactGroup");
			if( table != null )
			{
				try
				{
					foreach( DataRow row in table.Rows )
					{
						Group g = new Group();
						if( g.Read( row ) )
						{
							groups.Add(g);
						}
					}
					LoadAllLinks( groups );
				}
				catch( Exception e )
				{
					// Groups added before the exception stay in the list.
					Log.WriteLine(LogLevel.CRITICAL, " query failed " + Instance.LastError + " " + e.Message ); 
				}
			}
		}
	}
}
