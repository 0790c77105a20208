// Stand-in for the component library's toolbar and menu manager (Infragistics.Win.UltraWinToolbars.UltraToolbarsManager).
using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinToolbars
{
	public class UltraToolbarsManager : Component
	{
		public event ToolClickEventHandler ToolClick;

		public UltraToolbarsManager() { }

		public UltraToolbarsManager(IContainer container) { container.Add(this); }

		protected virtual void OnToolClick(ToolClickEventArgs e)
		{
			if (ToolClick != null)
				ToolClick(this, e);
		}
	}
}
