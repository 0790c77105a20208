// Stand-in for the component library's state button tool (Infragistics.Win.UltraWinToolbars.StateButtonTool):
// a button that is checked or not; the tools of one option set act as a radio group.
namespace Infragistics.Win.UltraWinToolbars
{
	public enum StateButtonMenuDisplayStyle
	{
		DisplayCheckmark,
		DisplayToolImage
	}

	public class StateButtonTool : ToolBase
	{
		private bool isChecked;

		public StateButtonTool(string key, string optionSetKey) : base(key)
		{
			OptionSetKey = optionSetKey;
		}

		public string OptionSetKey { get; set; }

		public StateButtonMenuDisplayStyle MenuDisplayStyle { get; set; }

		public bool Checked
		{
			get { return (Root as StateButtonTool ?? this).isChecked; }
			set { (Root as StateButtonTool ?? this).SetChecked(value); }
		}

		private void SetChecked(bool value)
		{
			UltraToolbarsManager manager = Manager;
			if (value && manager != null && !string.IsNullOrEmpty(OptionSetKey))
				foreach (ToolBase tool in manager.Tools)
				{
					StateButtonTool other = tool as StateButtonTool;
					if (other != null && other != this && other.OptionSetKey == OptionSetKey)
						other.isChecked = false;
				}
			isChecked = value;
			Changed();
		}
	}
}
