/*
 * Contract for objects with a settable selected flag, which SelectableLabel reads when it paints.
 */
namespace Renrero.Shared.GroupsBar
{
	public interface ISelectable
	{
		bool Selected { get; set; }
	}
}
