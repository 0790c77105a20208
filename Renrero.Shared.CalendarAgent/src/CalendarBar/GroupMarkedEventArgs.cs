/*
 * Carries a calendar group and the marked state it was given, both fixed at construction and only
 * readable afterwards.
 */
using System;

namespace Renrero.Shared.CalendarAgent.CalendarBar
{
	/// <summary>
	/// Summary description for GroupMarkedEventArgs.
	/// </summary>
	public class GroupMarkedEventArgs : System.EventArgs
	{
		private CalendarGroup group;
		private bool marked;
		
		// Properties
		public CalendarGroup Group
		{
			get {return this.group;}
		}
		public bool Marked
		{
			get {return marked;}
		}
		
		public GroupMarkedEventArgs(CalendarGroup _group, bool _marked)
		{
			group = _group;
			marked = _marked;
		}
	}
}
