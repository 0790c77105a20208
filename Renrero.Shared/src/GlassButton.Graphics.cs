using System.Drawing;
using System.Drawing.Imaging;

namespace Renrero.Shared
{
    public partial class GlassButton
	{
        /// <summary>
        /// Places the 12 x 24 end caps at both edges and sets up the image attributes: the normal
        /// look draws the strips as they are, the disabled look draws them grey and faded.
        /// </summary>
		protected virtual void InitializeGraphics()
        {
			rcLeft = new Rectangle(0, 0, ilEnds.ImageSize.Width, ilEnds.ImageSize.Height);
			rcRight = new Rectangle(Width - ilEnds.ImageSize.Width, 0, ilEnds.ImageSize.Width, ilEnds.ImageSize.Height);

			cmNormal = new ColorMatrix();
			iaNormal = new ImageAttributes();
			iaNormal.SetColorMatrix(cmNormal);

			cmDisabled = new ColorMatrix(new float[][] {
				new float[] {0.3f, 0.3f, 0.3f, 0, 0},
				new float[] {0.59f, 0.59f, 0.59f, 0, 0},
				new float[] {0.11f, 0.11f, 0.11f, 0, 0},
				new float[] {0, 0, 0, 0.5f, 0},
				new float[] {0, 0, 0, 0, 1}});
			iaDisabled = new ImageAttributes();
			iaDisabled.SetColorMatrix(cmDisabled);
		}
	}
}
