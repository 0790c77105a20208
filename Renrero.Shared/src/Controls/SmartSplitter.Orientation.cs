using System.Drawing;

namespace Renrero.Shared.Controls
{
	public partial class SmartSplitter
	{
		/// <summary>
		/// Picks the background and button images for the current orientation. The button image
		/// gives the bar its thickness; only a vertical bar has a buddy image.
		/// </summary>
		private void SetOrientation()
		{
			if (IsVertical)
			{
				bg = bgVertical;
				openImages = openImagesVertical;
				closedImages = closedImagesVertical;
				buddyImages = buddyImagesVertical;
			}
			else
			{
				bg = bgHorizontal;
				openImages = openImagesHorizontal;
				closedImages = closedImagesHorizontal;
				buddyImages = null;
			}
			resizerRect = new Rectangle(Point.Empty, openImages[(int)ResizerState.Off].Size);
			Size = base.Size;
		}

		/// <summary>
		/// Centres the button along the bar; a vertical bar draws its buddy image at the top.
		/// </summary>
		private void recalcDest()
		{
			if (IsVertical)
			{
				dest = new Point(0, (Height - resizerRect.Height) / 2);
				buddyRect = new Rectangle(Point.Empty, buddyImages[(int)ResizerState.Off].Size);
			}
			else
			{
				dest = new Point((Width - resizerRect.Width) / 2, 0);
				buddyRect = Rectangle.Empty;
			}
		}
	}
}
