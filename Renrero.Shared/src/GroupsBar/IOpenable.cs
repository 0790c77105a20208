/*
 * Contract for selectable objects that also carry a settable open flag.
 */
namespace Renrero.Shared.GroupsBar
{
	public interface IOpenable : ISelectable
	{
		bool Open { get; set; }
	}
}
