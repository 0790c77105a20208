// Stand-in for the component library's check editor (Infragistics.Win.UltraWinEditors.UltraCheckEditor): a
// WinForms CheckBox; the appearance is accepted and left to WinForms.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
	public class UltraCheckEditor : CheckBox
	{
		public Infragistics.Win.Appearance Appearance { get; set; }
	}
}
