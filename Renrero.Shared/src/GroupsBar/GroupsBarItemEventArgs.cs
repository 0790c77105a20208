/*
 * Event data types for the groups bar: a marked/unmarked flag for any item, and selection details
 * for items and for groups. Each selection type has a one-argument constructor for a plain
 * selection and a three-argument constructor that also carries a show-menu flag and a click point.
 */
using System;
using Renrero.Shared.BaseLayer;

namespace Renrero.Shared.GroupsBar
{
	public class GroupsBarItemMarkedEventArgs : System.EventArgs
	{
		private object item;
		public object Item { get {return this.item;} }
		private bool marked;
		public bool Marked { get {return this.marked;} }

		/// <summary>
		/// Item is typed as object, so any kind of bar entry can be reported.
		/// </summary>
		public GroupsBarItemMarkedEventArgs(object _item, bool _marked)
		{
			this.item = _item;
			this.marked = _marked;
		}
	}

	/// <summary>
	/// ShowMenu is false and Click is empty unless the three-argument constructor is used.
	/// </summary>
	public class GroupsBarItemSelectedEventArgs
	{
		private GroupsBarGroupItem item;
		public GroupsBarGroupItem Item { get {return this.item;} }
		private bool showmenu;
		public bool ShowMenu {get {return this.showmenu;}}
		private System.Drawing.Point click;
		public System.Drawing.Point Click {get {return this.click;}}

		public GroupsBarItemSelectedEventArgs(GroupsBarGroupItem _item)
		{
			this.item = _item;
		}

		public GroupsBarItemSelectedEventArgs(GroupsBarGroupItem _item, bool _showmenu, System.Drawing.Point _click)
		{
			this.item = _item;
			this.showmenu = _showmenu;
			this.click = _click;
		}
	}

	/// <summary>
	/// ShowMenu stays false and Where stays Point.Empty unless the three-argument constructor is
	/// used.
	/// </summary>
	public class GroupSelectedEventArgs : System.EventArgs
	{
		private GroupsBarGroup group;
		public GroupsBarGroup Group {get {return this.group;}}
		private bool showmenu=false;
		public bool ShowMenu {get{return this.showmenu;}}
		private System.Drawing.Point where;
		/// <summary>
		/// When filled in by a right press on the group label, this is a screen coordinate.
		/// </summary>
		public System.Drawing.Point Where { get { return this.where; } }

		public GroupSelectedEventArgs(GroupsBarGroup _group)
		{
			this.group = _group;
		}

		public GroupSelectedEventArgs(GroupsBarGroup _group, bool _showmenu, System.Drawing.Point _where)
		{
			this.group = _group;
			this.showmenu = _showmenu;
			this.where = _where;
		}
	}
}
