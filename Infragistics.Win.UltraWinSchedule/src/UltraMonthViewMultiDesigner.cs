#region Using directives

using System.Windows.Forms.Design;

#endregion Using directives

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Designer for the <see cref="UltraMonthViewMulti"/> control that restricts the sizable edges according to its resize mode.
	/// </summary>
	public class UltraMonthViewMultiDesigner : UltraControlDesigner
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="UltraMonthViewMultiDesigner"/> class.
		/// </summary>
		public UltraMonthViewMultiDesigner()
		{
		}

		#endregion Constructor

		#region SelectionRules

		/// <summary>
		/// Returns the selection rules for the control. The left and top edges cannot be sized in the default resize mode.
		/// </summary>
		public override System.Windows.Forms.Design.SelectionRules SelectionRules
		{
			get
			{
				// The cast yields null when the designer is attached to some other control, in
				// which case the base rules are returned unchanged.
				UltraMonthViewMulti monthViewMulti = this.Control as UltraMonthViewMulti;
				// In the default resize mode the control grows from its top-left corner, so only
				// the right and bottom edges stay draggable; the flags are cleared with AND-NOT so
				// any other base rules survive.
				if( monthViewMulti != null && monthViewMulti.ResizeMode == ResizeMode.Default )
					return base.SelectionRules
						& ~System.Windows.Forms.Design.SelectionRules.LeftSizeable
						& ~System.Windows.Forms.Design.SelectionRules.TopSizeable;

				return base.SelectionRules;
			}
		}

		#endregion SelectionRules
	}
}
