// Stand-in for the component library's three-state setting (Infragistics.Win.DefaultableBoolean).
namespace Infragistics.Win
{
	public enum DefaultableBoolean
	{
		Default,
		True,
		False
	}
}
