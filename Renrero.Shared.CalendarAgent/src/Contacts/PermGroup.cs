using Renrero.Shared.GroupsBar;
using Renrero.Shared.CalendarBeans.Contacts;

namespace Renrero.Shared.CalendarAgent.Contacts
{
	/// <summary>
	/// The permanent group of the contacts window (All Contacts), which cannot be removed.
	/// </summary>
	public class PermGroup : GroupsBarGroup
	{
		public PermGroup(Group group) : base(group)
		{
		}
	}
}
