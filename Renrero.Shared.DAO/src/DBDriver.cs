using System;

// DAO namespace - data access object - common logic across all entities
namespace Renrero.Shared.DAO 
{
	/// <summary>
	/// Implements the IDriver for implementation against TurboDB
	/// </summary>
	public class DBDriver : TurboDBDriver
	{
		/// <summary>Standard test database</summary>
		public const string TestDB = @"c:\tests\calendarTest.tdbd";
		static IDriver instance;
		static string database;

		// Static constructor
		static DBDriver()
		{
			// The driver is created lazily on the first Instance read, so Database can still be
			// redirected until then.
			instance = null;
			// Default database in the application data folder
			database = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\Renrero\calendars.tdbd"; 
		}
		/// <summary>
		/// Constructor for the current database file
		/// </summary>
		protected DBDriver() : base(database)
		{}

		/// <summary>Retrieval and update of the database file, which can only change before the instance is created</summary>
		static public string Database
		{
			set
			{ 
			    // Once the driver exists its file is fixed, and later assignments are silently
			    // ignored rather than reopening a different database.
			    if( instance == null )
				{
					database = value;
				}
			}
			get
			{
				return database;
			}
		}

		/// <summary>Simple accessor for singleton instance</summary>
		static public IDriver Instance
		{ 
		    get{ if( instance == null ) 
					{ Renrero.Shared.Diagnostics.Log.WriteLine(Renrero.Shared.Diagnostics.LogLevel.Trace,"Creating a new IDriver Instance"); 
					// The check and the creation are not locked, so two threads reading Instance
					// together could each build a driver.
					instance = new DBDriver();
					
					}
			    return instance;
			}
		}
	}
}
