using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Infragistics.Win.UltraWinEditors
{
	/// <summary>
	/// Class representing the designer for the UltraDateTimeEditor.
	/// </summary>
	public class UltraDateTimeEditorDesigner : UltraControlDesigner
	{
		/// <summary>
		/// Retrieves a set of rules concerning the movement capabilities of a component.
		/// </summary>
		public override System.Windows.Forms.Design.SelectionRules SelectionRules
		{
			get 
			{ 
				// For any other control type the base rules are kept unchanged.
				UltraDateTimeEditor dateTimeEditor = this.Control as UltraDateTimeEditor;

				// the height of the editor can't be changed, so we'll disable vertical sizing
				if (dateTimeEditor != null)
					return base.SelectionRules & ~System.Windows.Forms.Design.SelectionRules.TopSizeable & ~System.Windows.Forms.Design.SelectionRules.BottomSizeable;
				else
					return base.SelectionRules;
			}
		}
	}
}
