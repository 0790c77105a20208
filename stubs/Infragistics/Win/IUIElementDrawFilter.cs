// Stand-in for the component library's draw-filter interface (Infragistics.Win.IUIElementDrawFilter), in its
// smallest form: what the toolbar manager's DrawFilter takes. The toolbar stand-in draws through WinForms
// and does not call it.
namespace Infragistics.Win
{
	public interface IUIElementDrawFilter
	{
	}
}
