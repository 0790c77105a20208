// Stand-in for the component library's button tool (Infragistics.Win.UltraWinToolbars.ButtonTool): a menu item
// or toolbar button that raises the manager's ToolClick.
namespace Infragistics.Win.UltraWinToolbars
{
	public class ButtonTool : ToolBase
	{
		public ButtonTool(string key) : base(key) { }
	}
}
