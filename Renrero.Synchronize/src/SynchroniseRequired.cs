/*
 * Holds the targets that still need synchronising as bit flags in one Types value, where 0 means
 * synchronised and each other member owns one bit. The bool properties test or set one bit or a
 * group of bits; All, NonDatabase and NonExternal enumerate Types at run time.
 */
using System;
using System.Data;
using Renrero.Synchronize.ISynchronizeBeans;
using Renrero.Shared.Diagnostics;

namespace Renrero.Synchronize
{
	public class SynchroniseRequired: ISynchroniseRequiredBean
	{
		SynchroniseRequired.Types type = Types.Synchronised;

		private Types Type
		{
			get { return type;}
			set { type = value;}
		}

		public virtual bool Synchronised
		{
			get { return type == Types.Synchronised;}

			set { type = Types.Synchronised;}
		}

		public bool Database
		{
			get { return (type & Types.Database) == Types.Database;}
			set { if (value) type |= Types.Database; else type &= ~Types.Database;}
		}

		public bool Web
		{
			get { return (type & Types.Web) == Types.Web;}
			set { if (value) type |= Types.Web; else type &= ~Types.Web; Log.WriteLine(LogLevel.DEBUG, " In SynchroniseRequired Type is  " + Type);}
		}

		public bool Palm
		{
			get { return (type & Types.Palm) == Types.Palm;}

			set { if (value) type |= Types.Palm; else type &= ~Types.Palm;}
		}

		public bool Outlook
		{
			get { return (type & Types.Outlook) == Types.Outlook;}

			set { if (value) type |= Types.Outlook; else type &= ~Types.Outlook;}
		}

		public bool OutlookExpress
		{
			get { return (type & Types.OutlookExpress) == Types.OutlookExpress;}
			set { if (value) type |= Types.OutlookExpress; else type &= ~Types.OutlookExpress;}
		}

		public bool All
		{
			get
			{
				// Sums every member, 0+1+2+4+8+16 = 31, so All is true only when type is exactly
				// 31.
				int all = 0;
				foreach(int e in Enum.GetValues(typeof(Types)))
				{ 
					all += e;
				}
				return type == (Types) all;
			}
			set
			{
				if (value) 
				{
					foreach(int e in Enum.GetValues(typeof(Types)))
					{ 
						Type |= (Types) e;
					}
				}
				else
				{
					Type = Types.Synchronised;
				}
			}
		}

		public bool NonDatabase
		{
			get
			{
				// With Database clear, type 30 (Web, Palm, Outlook, OutlookExpress) gives true,
				// and 28 gives false because Web is missing.
				if ((type & Synchronize.SynchroniseRequired.Types.Database) == Synchronize.SynchroniseRequired.Types.Database)
					return false;
				// Requires every flag other than Database, which was already rejected above.
				foreach(int e in Enum.GetValues(typeof(Types)))
					if (e != (int) Types.Database && ((int) type & e) != e) return false;
				return true;
			}
			set
			{
				if (value) 
				{
					foreach(int e in Enum.GetValues(typeof(Types)))
					{
						if ((Types) e != Types.Database)
						{
							Type |= (Types) e;
						}
					}
				}
				else
				{
					Type = Types.Database;
				}
			}
		}

		/// <summary>
		/// The external targets; their bits add up to 4+8+16 = 28.
		/// </summary>
		public static Types[] External = {Types.Palm, Types.Outlook, Types.OutlookExpress};

		public bool NonExternal
		{
			get
			{
				// Non-external members are Synchronised, Database and Web; the 0 member always
				// passes the mask test, so this is true whenever bits 1 and 2 are both set, e.g.
				// type 3 or 31.
				foreach(int e in Enum.GetValues(typeof(Types)))
				{
					if (Array.IndexOf(External, (Types) e) < 0 && ((int) type & e) != e) 
						return false;
				}
				return true;				
			}
			set
			{
				foreach(int e in Enum.GetValues(typeof(Types)))
				{
					if (Array.IndexOf(External, (Types) e) < 0)
						{
							if (value)
							{
								Type |= (Types) e;
							}
							else
							{
								Type &= ~ (Types) e;
							}
						}
				}
			}
		}	

		public bool AllExternal
		{
			get
			{
				foreach (Types t in External)
				{
					int e = (int) t;
					if (((int) type & e) != e) 
						return false;
				}
				return true;	
			}
			set
			{
				foreach (Types t in External)
				{
					int e = (int) t;
					if (value)
					{
						Type |= (Types) e;
					}
					else
					{
						Type &= ~ (Types) e;
					}
				}
			}
		}	

		/// <summary>
		/// Each nonzero member is a distinct power of two, so members combine with | and are tested
		/// with &amp; without overlap.
		/// </summary>
		public enum Types
		{
			Synchronised = 0, 
			Database = 1,
			Web = 2,
			Palm = 4,
			Outlook = 8,
			OutlookExpress = 16
		}

		public SynchroniseRequired()
		{
		}

		private SynchroniseRequired(Types _type)
		{
			Type = _type;
		}

		public SynchroniseRequired(DataRow row)
		{
			// Starts from 0 and copies four columns; Database is not read from the row and stays
			// clear, and a DBNull column makes its bool cast throw InvalidCastException.
			type = Types.Synchronised;
			this.All = false;
			this.Web = (bool) row["web"];
			this.Palm = (bool) row["palm"];
			this.Outlook = (bool) row["outlook"];
			this.OutlookExpress = (bool) row["outlookExpress"];
		}
	}

}
