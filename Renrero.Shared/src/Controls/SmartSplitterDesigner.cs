/*
 * Hides properties from the design-time property grid for SmartSplitter, which names this class in
 * its Designer attribute.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

namespace Renrero.Shared.Controls
{
	/// <summary>
	/// Designer for the SmartSplitter, hides properties that don't apply to it.
	/// </summary>
	public class SmartSplitterDesigner:ControlDesigner
	{
		public SmartSplitterDesigner()
		{
			
		}

		
		protected override void PostFilterProperties(IDictionary Properties)
		{
			// Removes each listed name, including the SmartSplitter-specific ExtraPosition and
			// Open, so they do not appear in the designer.
			Properties.Remove("AllowDrop");
			Properties.Remove("BackColor");
			Properties.Remove("BackgroundImage");
			Properties.Remove("ContextMenu");
			Properties.Remove("FlatStyle");
			Properties.Remove("ForeColor");
			Properties.Remove("Image");
			Properties.Remove("ImageAlign");
			Properties.Remove("ImageIndex");
			Properties.Remove("ImageList");
			Properties.Remove("ExtraPosition");
			Properties.Remove("Cursor");
			Properties.Remove("Open");
			Properties.Remove("TextAlign");


		}

		/// <summary>
		/// Empty override, so nothing is added or removed before filtering.
		/// </summary>
		protected override void PreFilterProperties (IDictionary properties)
		{
		}

	}
}
