using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Shared;
using Infragistics.Win.UltraWinEditors;

namespace Infragistics.Win.UltraWinEditors.UltraWinCalc
{
	/// <summary>
	/// Designer Class for the <see cref="UltraCalculatorDropDown"/> control
	/// </summary>
	public class UltraCalculatorDropDownDesigner : UltraControlDesigner
	{
        /// <summary>
        /// Gets selection rules that indicate the movement capabilities of a component.
        /// </summary>
        /// <returns>A bitwise combination of <see cref="T:System.Windows.Forms.Design.SelectionRules"/> values. The default is <see cref="F:System.Windows.Forms.Design.SelectionRules.All"/>.</returns>
        public override SelectionRules SelectionRules
        {
            get
            {
                UltraCalculatorDropDown control = this.Control as UltraCalculatorDropDown;
                // With AutoSize on, the height is not the designer's to set, so the top and bottom
                // grab handles are removed; width handles and moving stay as the base allows.
                if (control != null && control.AutoSize)
                {
                    return base.SelectionRules & ~SelectionRules.TopSizeable & ~SelectionRules.BottomSizeable;
                }
                // Without AutoSize, or if the designed control is not an UltraCalculatorDropDown,
                // the base rules apply unchanged.
                return base.SelectionRules;
            }
        }
	}
}
