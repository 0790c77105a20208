using System;
using Renrero.Shared.CalendarBeans.Groups;

namespace Renrero.Shared.CalendarAgent.Calendars
{
	/// <summary>
	/// Carries the group that was added to or removed from the calendar info.
	/// </summary>
	public class GroupEventArgs : EventArgs
	{
		private ICGroup group;
		public ICGroup Group
		{
			get {return group;}
		}

		public GroupEventArgs(ICGroup _group)
		{
			group = _group;
		}
	}
}
