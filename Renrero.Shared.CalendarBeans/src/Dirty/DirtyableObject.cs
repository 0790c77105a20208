using System;
using System.Data;

namespace Renrero.Shared.CalendarBeans.Dirty
{
	/// <summary>
	/// The "database" and "all" properties processed by a Dirtyable Collection
	/// </summary>
	public abstract class DirtyableObject
	{
		/// <summary>
		/// Starts dirty, so a newly made object is written on the next save until Read or a save
		/// clears the flag.
		/// </summary>
		private bool database = true;

		public DirtyableObject()
		{
			database = true;
		}

		/// <summary>
		/// Read the information from the database.  This should set Database = false, and All = false if
		/// applicable
		/// </summary>
		public abstract bool Read(DataRow row);

		public virtual bool Database
		{
			get
			{
				return database;
			}
			set
			{
				database = value;
			}
		}

		/// <summary>
		/// This object implements the All flag explicitly rather than getting it from the default (Database in the 
		/// DirtyableObject class).  
		/// </summary>
		public virtual bool All
		{
			// Subclasses that track more than the database flag override this; reading it here
			// always throws, while setting it only sets Database.
			get
			{
				throw new ArgumentException("Should not test for All on DirtyableObject");
			}

			set
			{
				Database = value;
			}
		}
	}
}
