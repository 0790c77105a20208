// Stand-in for the component library's toolbar dock area (Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea):
// a strip docked to one side of the manager's container; the top one holds the toolbars.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	public enum DockedPosition
	{
		Top,
		Bottom,
		Left,
		Right
	}

	public class UltraToolbarsDockArea : Control
	{
		private DockedPosition dockedPosition;
		private UltraToolbarsManager toolbarsManager;

		public UltraToolbarsDockArea()
		{
			Dock = DockStyle.Top;
		}

		public DockedPosition DockedPosition
		{
			get { return dockedPosition; }
			set
			{
				dockedPosition = value;
				Dock = value == DockedPosition.Top ? DockStyle.Top : value == DockedPosition.Bottom ? DockStyle.Bottom
					: value == DockedPosition.Left ? DockStyle.Left : DockStyle.Right;
			}
		}

		public UltraToolbarsManager ToolbarsManager
		{
			get { return toolbarsManager; }
			set
			{
				toolbarsManager = value;
				if (value != null)
					value.AddDockArea(this);
			}
		}
	}
}
