using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Provides the design time experience for editing collections.
	/// </summary>
	[DesignTimeVisible]
	public class SubObjectArrayEditorNone : UITypeEditor
	{
        /// <summary>
        /// Returns the editing style of the <see cref="UITypeEditor"/> . 
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that can be used to gain additional context information. </param>
        /// <returns><see cref="UITypeEditorEditStyle.None"/>.</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// None means the property grid shows neither an ellipsis button nor a drop-down, so
			// the collection cannot be edited through this editor.
			return UITypeEditorEditStyle.None;
		}

	}
}
