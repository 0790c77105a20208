// Stand-in for the component library's small-image appearances of a tool (Infragistics.Win.AppearancesSmall).
namespace Infragistics.Win
{
	public class AppearancesSmall
	{
		public Appearance Appearance { get; set; }
		public Appearance AppearanceOnMenu { get; set; }
		public Appearance AppearanceOnToolbar { get; set; }
	}
}
