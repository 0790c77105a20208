// Stand-in for the component library's Appearance (Infragistics.Win.Appearance): the colours and images a
// designer gives a toolbar, menu or tool. Only the members the toolbars' callers set; the toolbar stand-in
// draws the tool images and accepts the rest.
using System;
using System.Drawing;

namespace Infragistics.Win
{
	public class Appearance
	{
		public Color BackColor { get; set; }
		public Color BackColor2 { get; set; }
		public Alpha BackColorAlpha { get; set; }
		public object Image { get; set; }
		public Image ImageBackground { get; set; }
		public ImageBackgroundStyle ImageBackgroundStyle { get; set; }
	}
}
