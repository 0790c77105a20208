// Stand-in for the component library's toolbar (Infragistics.Win.UltraWinToolbars.UltraToolbar): a row of tools
// in the top dock area, shown as a MenuStrip when it is the main menu bar, else as a ToolStrip.
using System.Drawing;

namespace Infragistics.Win.UltraWinToolbars
{
	public enum ToolDisplayStyle
	{
		Default,
		TextOnlyAlways
	}

	public class UltraToolbar
	{
		private ToolsCollection tools;
		private ToolbarSettings settings = new ToolbarSettings();
		private bool visible = true;
		internal UltraToolbarsManager manager;

		public UltraToolbar(string key)
		{
			tools = new ToolsCollection(this);
		}

		public ToolsCollection Tools { get { return tools; } }
		public ToolbarSettings Settings { get { return settings; } }
		public string Text { get; set; }
		public bool IsMainMenuBar { get; set; }
		public int DockedRow { get; set; }
		public int DockedColumn { get; set; }
		public Point FloatingLocation { get; set; }
		public Size FloatingSize { get; set; }

		public bool Visible
		{
			get { return visible; }
			set
			{
				visible = value;
				if (manager != null)
					manager.Rebuild();
			}
		}
	}

	/// <summary>The settings of one toolbar, or of them all (the manager's ToolbarSettings). Only
	/// ToolDisplayStyle acts; the rest is look and customizing, accepted.</summary>
	public class ToolbarSettings
	{
		public ToolDisplayStyle ToolDisplayStyle { get; set; }
		public DefaultableBoolean FillEntireRow { get; set; }
		public DefaultableBoolean AllowCustomize { get; set; }
		public DefaultableBoolean AllowDockBottom { get; set; }
		public DefaultableBoolean AllowDockLeft { get; set; }
		public DefaultableBoolean AllowDockRight { get; set; }
		public DefaultableBoolean AllowFloating { get; set; }
		public Appearance Appearance { get; set; }
		public Appearance DockedAppearance { get; set; }
		public Appearance EditAppearance { get; set; }
		public Appearance FloatingAppearance { get; set; }
		public Appearance HotTrackAppearance { get; set; }
		public Appearance PressedAppearance { get; set; }
		public Appearance ToolAppearance { get; set; }
	}
}
