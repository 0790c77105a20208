/*
 * Contract for objects that carry a settable marked flag.
 */
namespace Renrero.Shared.GroupsBar
{
	public interface IMarkable
	{
		bool Marked { get; set; }
	}
}
