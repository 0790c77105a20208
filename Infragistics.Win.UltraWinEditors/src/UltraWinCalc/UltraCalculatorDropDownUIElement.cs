using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors.UltraWinCalc;

namespace Infragistics.Win.UltraWinEditors.UltraWinCalc
{
    /// <summary>
    /// Custom Value based <see cref="UIElement"/>.
    /// </summary>
    public class UltraCalculatorDropDownUIElement : EditorWithTextDropDownControlUIElementBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UltraCalculatorDropDownUIElement"/> class.
        /// </summary>
        /// <param name="control"><see cref="UltraCalculatorDropDown"/> instance.</param>
        public UltraCalculatorDropDownUIElement(UltraCalculatorDropDown control)
            : base(control)
        {
        }
    }
}
