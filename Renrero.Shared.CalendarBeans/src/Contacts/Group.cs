/*
 * A named contact group stores its members as email strings rather than Contact objects and adds
 * each address at most once. Contacts, strings or another group's emails can be added, and
 * membership is checked and removed by email. Read fills only the id and name; GroupDAO attaches
 * the members afterward from the link table. Membership changes leave the Database flag alone,
 * since GroupDAO rewrites every link on each save.
 */
using System;
using System.Data;
using Renrero.Shared.CalendarBeans.DAO;
using Renrero.Shared.Diagnostics;
using Renrero.Shared.BaseLayer;
using Renrero.Shared.CalendarBeans.Dirty;

namespace Renrero.Shared.CalendarBeans.Contacts
{
	public class Group : DirtyableObject, IGroup
	{
		/// <summary>
		/// The default name of a group
		/// </summary>
		public const string defaultDisplayname = "New Group";
		private string name;
		private Guid id;
		private System.Collections.ArrayList emailList;
		private bool expanded;

		public Guid ID
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				if( name != value )
				{
					name = value;
					// A rename marks the group row for saving; changes to the member list do not.
					Database = true;
				}
			}
		}

		public System.Collections.ArrayList EmailList
		{
			get
			{
				return emailList;
			}
		}

		public bool Expanded
		{
			get
			{
				return expanded;
			}
			set
			{
				if( expanded != value )
				{
					expanded = value;
					All = true;
				}
			}
		}

		public System.Collections.ICollection Items
		{
			get
			{
				return emailList;
			}
		}

		public string Title
		{
			get 
			{
				return Name;
			}
		}

		public Group( string _name )
		{
			id = Guid.Empty;
			name = _name;
			emailList = new System.Collections.ArrayList();
			expanded = false;
		}

		public Group() : this( defaultDisplayname )
		{
		}
			
		#region Dirtyable Methods
		public override bool Read(DataRow row)
		{
			try
			{
				id = (Guid)row["grid"];
				name = (string)row["grp"];
				All = false;
				return true;
			}
			catch( Exception e )
			{
				Log.WriteLine(LogLevel.CRITICAL, "Error reading Contact Group: " + e.Message );
			}
			return false;
		}
		#endregion

		public override string ToString()
		{
			return id.ToString() + " " + name;
		}

		/// <summary>
		/// Adds an item to this group.  Item can be either a contact or
		/// an email address.  Does nothing if item is not a Contact or a string
		/// </summary>
		public void Add( object item )
		{
			if( item is string )
			{
				// A string is taken as an email address, and any type other than string or Contact
				// is ignored.
				AddContact( (string) item );
			}
			else if ( item is Contact )
			{
				AddContact((Contact)item);
			}
		}

		public void AddGroup(Group g)
		{
			foreach( string c in g.Items )
			{
				AddContact(c);
			}
		}

		internal void AddContact(Contact c)
		{
			AddContact(c.Email);
		}

		internal void AddContact(string email)
		{
			if( !emailList.Contains( email ) )
			{
				emailList.Add( email );
			}
		}

		public void RemoveContact( Contact c )
		{
			emailList.Remove( c.Email );
		}

		public void Remove( object item )
		{
			if( item is Contact )
			{
				RemoveContact( (Contact) item );
			}
		}

		public bool Contains( Contact c )
		{
			return emailList.Contains( c.Email );
		}

		internal void ReplaceContact( Contact old, Contact c)
		{
			if( Contains(old) )
			{
				RemoveContact( old );
				// The new contact goes to the end rather than the old one's position, only when
				// the old one was a member, and not twice if already present.
				AddContact( c );
			}
		}
	}
}
