// Stand-in for the component library's popup menu tool (Infragistics.Win.UltraWinToolbars.PopupMenuTool): a
// menu of tools, dropped down from a menu bar or menu, or shown alone as a context menu.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	public class PopupMenuTool : ToolBase
	{
		private ToolsCollection tools;
		private PopupMenuSettings settings = new PopupMenuSettings();

		public PopupMenuTool(string key) : base(key)
		{
			tools = new ToolsCollection(this);
		}

		public ToolsCollection Tools { get { return tools; } }

		public PopupMenuSettings Settings { get { return settings; } }

		/// <summary>Shows the menu at the mouse pointer.</summary>
		public void ShowPopup()
		{
			ShowPopup(Cursor.Position);
		}

		/// <summary>Shows the menu at a point on the screen.</summary>
		public void ShowPopup(Point screenLocation)
		{
			UltraToolbarsManager manager = Manager;
			if (manager != null)
				manager.ShowPopup((PopupMenuTool)Root, screenLocation);
		}
	}

	/// <summary>The look of a popup menu: accepted, not drawn.</summary>
	public class PopupMenuSettings
	{
		public Appearance HotTrackAppearance { get; set; }
		public Appearance IconAreaAppearance { get; set; }
		public DefaultableBoolean IsSideStripVisible { get; set; }
	}
}
