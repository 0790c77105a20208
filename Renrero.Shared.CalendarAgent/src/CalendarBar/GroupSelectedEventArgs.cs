/*
 * Describes a selected calendar group, optionally with a request to show its menu at a point; all
 * values are set by a constructor and are read-only.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Renrero.Shared.CalendarAgent.CalendarBar
{
	/// <summary>
	/// Summary description for GroupSelectedEventArgs.
	/// </summary>
	public class GroupSelectedEventArgs : System.EventArgs
	{
		private CalendarGroup group;
		private bool showmenu = false;
		private Point where;

		// Public access
		public CalendarGroup Group
		{
			get {return this.group;}
		}
		public bool ShowMenu
		{
			get {return this.showmenu;}
		}
		public Point Where
		{
			get {return this.where;}
		}
		
		// Constructor
		public GroupSelectedEventArgs(CalendarGroup _group)
		{
			// With this constructor ShowMenu stays false and Where stays at its default,
			// Point.Empty (0, 0).
			this.group = _group;
		}
		public GroupSelectedEventArgs(CalendarGroup _group, bool _showmenu, Point _where)
		{
			this.group = _group;
			this.showmenu = _showmenu;
			this.where = _where;
		}
	}
}
