// Stand-in for the component library's toolbar tool base (Infragistics.Win.UltraWinToolbars.ToolBase).
// A tool in the manager's Tools is the root of its Key; a tool of the same Key in a toolbar or popup menu is an
// instance of it: its SharedProps are the root's, its InstanceProps its own.
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinToolbars
{
	public abstract class ToolBase
	{
		private string key;
		private SharedProps sharedProps;
		private InstanceProps instanceProps = new InstanceProps();
		internal ToolsCollection container;

		protected ToolBase(string key)
		{
			this.key = key;
			sharedProps = new SharedProps(this);
		}

		public string Key { get { return key; } }

		public SharedProps SharedProps { get { return Root.sharedProps; } }

		public InstanceProps InstanceProps { get { return instanceProps; } }

		internal UltraToolbarsManager Manager { get { return container == null ? null : container.Manager; } }

		/// <summary>The manager's tool of this Key, or this tool while it has none.</summary>
		internal ToolBase Root
		{
			get
			{
				UltraToolbarsManager manager = Manager;
				ToolBase root = manager == null ? null : manager.Tools.Find(key);
				return root ?? this;
			}
		}

		internal void Changed()
		{
			UltraToolbarsManager manager = Manager;
			if (manager != null)
				manager.Sync();
		}
	}

	/// <summary>What all the instances of a tool share.</summary>
	public class SharedProps
	{
		private ToolBase tool;
		private string caption;
		private bool enabled = true, visible = true;
		private Shortcut shortcut;
		private AppearancesSmall appearancesSmall = new AppearancesSmall();
		private AppearancesLarge appearancesLarge = new AppearancesLarge();

		internal SharedProps(ToolBase tool) { this.tool = tool; }

		public string Caption { get { return caption; } set { caption = value; tool.Changed(); } }
		public bool Enabled { get { return enabled; } set { enabled = value; tool.Changed(); } }
		public bool Visible { get { return visible; } set { visible = value; tool.Changed(); } }
		public Shortcut Shortcut { get { return shortcut; } set { shortcut = value; tool.Changed(); } }
		public string Category { get; set; }
		public object Tag { get; set; }
		public AppearancesSmall AppearancesSmall { get { return appearancesSmall; } }
		public AppearancesLarge AppearancesLarge { get { return appearancesLarge; } }

		internal Image SmallImage(bool onMenu)
		{
			Appearance a = (onMenu ? appearancesSmall.AppearanceOnMenu : appearancesSmall.AppearanceOnToolbar) ?? appearancesSmall.Appearance;
			return a == null ? null : a.Image as Image;
		}

		internal Image LargeImage()
		{
			Appearance a = appearancesLarge.Appearance;
			return a == null ? null : a.Image as Image;
		}
	}

	/// <summary>What belongs to one instance of a tool on a toolbar or menu.</summary>
	public class InstanceProps
	{
		public bool IsFirstInGroup { get; set; }
	}
}
