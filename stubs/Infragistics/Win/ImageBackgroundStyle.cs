// Stand-in for the component library's background-image layout (Infragistics.Win.ImageBackgroundStyle).
namespace Infragistics.Win
{
	public enum ImageBackgroundStyle
	{
		Stretched
	}
}
