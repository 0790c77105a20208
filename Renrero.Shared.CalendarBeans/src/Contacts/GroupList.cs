using System.Collections;
using Renrero.Shared.CalendarBeans.Contacts;
using Renrero.Shared.CalendarBeans.Dirty;

namespace Renrero.Shared.CalendarBeans.Contacts
{
	/// <summary>
	/// Groups with deletion tracking; GroupDAO deletes removed groups and rewrites every link on
	/// each save.
	/// </summary>
	public class GroupList : DirtyableCollection
	{
		IList groups;

		public GroupList() : base()
		{
			groups = new ArrayList();
		}

		internal override IList Children
		{
			get
			{
				return groups;
			}
			set
			{
				groups = value;
			}
		}

		/// <summary>
		/// Only overrides this method so that the user does not have to create
		/// a new object every time the list is modified
		/// </summary>
		public override int Add( object value )
		{
			// The cast makes a non-Group throw before it reaches the list.
			return base.Add( (Group) value );
		}

		/// <summary>
		/// Only overrides this method so that the user does not have to create
		/// a new object every time the list is modified
		/// </summary>
		public override void Insert( int index, object value )
		{
			base.Insert( index, (Group) value );
		}

	}
}
