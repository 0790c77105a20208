// Stand-in for the component library's transparency setting (Infragistics.Win.Alpha).
namespace Infragistics.Win
{
	public enum Alpha
	{
		Default,
		UseAlphaLevel
	}
}
