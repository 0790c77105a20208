// Stand-in for the component library's toolbar tool base (Infragistics.Win.UltraWinToolbars.ToolBase):
// a tool found by its Key, with the properties all its instances share.
using System;

namespace Infragistics.Win.UltraWinToolbars
{
	public abstract class ToolBase
	{
		private string key;
		private SharedProps sharedProps;

		protected ToolBase(string key)
		{
			this.key = key;
			sharedProps = new SharedProps(this);
		}

		public string Key { get { return key; } }

		public SharedProps SharedProps { get { return sharedProps; } }
	}

	public class SharedProps
	{
		private ToolBase tool;
		private string caption;
		private bool enabled = true, visible = true;

		internal SharedProps(ToolBase tool) { this.tool = tool; }

		public string Caption { get { return caption; } set { caption = value; } }
		public bool Enabled { get { return enabled; } set { enabled = value; } }
		public bool Visible { get { return visible; } set { visible = value; } }
	}
}
