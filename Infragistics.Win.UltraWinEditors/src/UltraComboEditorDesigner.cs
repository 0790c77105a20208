using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using Infragistics.Shared;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Microsoft.Win32;

using Microsoft.Win32.SafeHandles;



using System.Runtime.InteropServices;




namespace Infragistics.Win.UltraWinEditors
{
	#region UltraComboEditorDesigner

	/// <summary>
	/// An object that directs the actions of a UltraComboEditor designer.
	/// </summary>
	/// <remarks>
	/// <p class="body">
	/// A designer directs the behavior of a UltraComboEditor at design time, in a visual designer such as 
	/// Microsoft Visual Studio. In particular, the designer provides the object that responds to gestures 
	/// such as dragging a UltraComboEditor onto a form. The designer also provides the code that directs 
	/// interactive behavior such as resizing and moving UltraComboEditor objects.
	/// </p>
	/// </remarks>
	public class UltraComboEditorDesigner : UltraControlDesigner
	{

		/// <summary>
		/// Initializes a new <see cref="UltraComboEditorDesigner"/>
		/// </summary>
		public UltraComboEditorDesigner()
		{
		}

		/// <summary>
		/// Returns the selection rules that indicate the movement capabilities of a component.
		/// </summary>
		public override System.Windows.Forms.Design.SelectionRules SelectionRules
		{
			get
			{
				
				// The designer may be attached to a control that is not an UltraComboEditor, so
				// the cast can yield null and the base rules then apply unchanged.
				UltraComboEditor editor = this.Control as UltraComboEditor;

				if ( null != editor &&
					editor.AutoSize == true )
					// remove the top and bottom sizing flags so the consumer cannot 
					// resize the control vertically
					return base.SelectionRules & ~SelectionRules.TopSizeable & ~SelectionRules.BottomSizeable;

				// Without AutoSize, all of the base sizing and moving rules are kept.
				return base.SelectionRules;
			}
		}
	}

	#endregion UltraComboEditorDesigner

}
