// Stand-in for the component library's toolbar click event (Infragistics.Win.UltraWinToolbars.ToolClickEventArgs):
// names the tool that was clicked (the manager's tool of its Key).
using System;

namespace Infragistics.Win.UltraWinToolbars
{
	public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);

	public class ToolClickEventArgs : EventArgs
	{
		private ToolBase tool;

		public ToolClickEventArgs(ToolBase tool) { this.tool = tool; }

		public ToolBase Tool { get { return tool; } }
	}
}
