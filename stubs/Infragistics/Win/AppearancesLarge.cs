// Stand-in for the component library's large-image appearances of a tool (Infragistics.Win.AppearancesLarge).
namespace Infragistics.Win
{
	public class AppearancesLarge
	{
		public Appearance Appearance { get; set; }
	}
}
