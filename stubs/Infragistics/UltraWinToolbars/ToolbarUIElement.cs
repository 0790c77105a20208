// Stand-in for the component library's toolbar element (Infragistics.Win.UltraWinToolbars.ToolbarUIElement):
// the type a draw filter tests elements for. The toolbars here are WinForms strips, so no element of it is made.
namespace Infragistics.Win.UltraWinToolbars
{
	public class ToolbarUIElement : UIElement
	{
		public ToolbarUIElement(UIElement parent) : base(parent)
		{
		}
	}
}
