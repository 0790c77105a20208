// Stand-in for the component library's option set (Infragistics.Win.UltraWinToolbars.OptionSet): the state
// buttons whose OptionSetKey is its key, of which one at most is checked.
namespace Infragistics.Win.UltraWinToolbars
{
	public class OptionSet
	{
		internal string key;
		internal UltraToolbarsManager manager;

		public OptionSet(string key)
		{
			this.key = key;
			AllowAllUp = true;
		}

		/// <summary>False: clicking the checked button leaves it checked.</summary>
		public bool AllowAllUp { get; set; }

		public StateButtonTool SelectedTool
		{
			get
			{
				if (manager != null)
					foreach (ToolBase tool in manager.Tools)
					{
						StateButtonTool button = tool as StateButtonTool;
						if (button != null && button.OptionSetKey == key && button.Checked)
							return button;
					}
				return null;
			}
			set
			{
				if (value != null)
					value.Checked = true;
				else if (SelectedTool != null)
					SelectedTool.Checked = false;
			}
		}
	}
}
