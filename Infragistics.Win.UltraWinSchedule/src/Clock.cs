namespace Infragistics.Win.UltraWinSchedule
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Implementation of the Clock functions
	/// </summary>
	internal class Clock
	{
		private static Color color_am_face			= SystemColors.Window;
		private static Color color_am_hands			= SystemColors.WindowText;
		private static Color color_am_face_selected	= SystemColors.Highlight;
		private static Color color_am_hands_selected= SystemColors.HighlightText;

		/// <summary>
		/// Returns a Bitmap image of a clock for the specified time value
		/// </summary>
		public static System.Drawing.Image GetClockImage(System.DateTime time, AppearanceData appearance)
		{
			Color	colorAmFace  = color_am_face;
			Color	colorAmHands = color_am_hands;

            // Use the HasPropertyBeenSet to check for the set colors.
            //
			if (appearance.HasPropertyBeenSet(AppearancePropFlags.BackColor))
				colorAmFace	= appearance.BackColor;
			if (appearance.HasPropertyBeenSet(AppearancePropFlags.ForeColor))
				colorAmHands = appearance.ForeColor;
            

			return Clock.GetClockImage(time, colorAmFace, colorAmHands);
		}

		/// <summary>
		/// Returns a Bitmap image of a clock for the specified time value
		/// </summary>
		public static System.Drawing.Image GetClockImage(System.DateTime time)
		{
			const int DEFAULT_SIZE = 16;
			return GetClockImage( time, DEFAULT_SIZE, color_am_face, color_am_hands );
		}

		/// <summary>
		/// Returns a Bitmap image of a clock for the specified time value
		/// and whether it is in a "selected" state
		/// </summary>
		public static System.Drawing.Image GetClockImage(System.DateTime time, bool selected)
		{
			const int DEFAULT_SIZE = 16;
			return GetClockImage( time, DEFAULT_SIZE, selected );			
		}

		/// <summary>
		/// Returns a Bitmap image of a clock for the specified time value
		/// </summary>
		public static System.Drawing.Image GetClockImage(System.DateTime time, Color colorAmFace, Color colorAmHands)
		{
			const int DEFAULT_SIZE = 16;
			return GetClockImage( time, DEFAULT_SIZE, colorAmFace, colorAmHands  );
		}

		/// <summary>
		/// Returns a Bitmap image of a clock for the specified time value
		/// 
		/// </summary>
		public static System.Drawing.Image GetClockImage(System.DateTime time, int size, bool selected)
		{
			if ( selected )
				return GetClockImage( time, size, color_am_face_selected, color_am_hands_selected );
			
			return GetClockImage( time, size, color_am_face, color_am_hands );
		}

		/// <summary>
		/// Returns a Bitmap image of a clock for the specified time value
		/// 
		/// </summary>
		public static System.Drawing.Image GetClockImage(System.DateTime time, int size, 
			Color colorAmFace, Color colorAmHands)
		{
			// Integer division: sizes below 32 give a multiplier of 1, 32 gives 2, 48 gives 3.
			double radiusMultiplier = System.Math.Max( size / 16, 1 );

			Bitmap bitmap = new Bitmap( size, size );

			SolidBrush brush = null;
			Pen pen = null;
			Graphics graphics = Graphics.FromImage(bitmap);
			// For an even size the radius is pulled in by half a pixel, e.g. 16 gives 7.5 and 15
			// gives 7.5, so the ellipse fits inside the bitmap.
			double radius = size/2.0 - (size+1)%2 /2.0;

			// Afternoon times swap face and hand colors, so AM and PM clocks look inverted.
			if (time.Hour < 12) 
			{
				brush = new SolidBrush(colorAmFace);
				pen = new Pen(colorAmHands);
			} 
			else 
			{
				brush = new SolidBrush(colorAmHands);
				pen = new Pen(colorAmFace);
			}

			graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
			graphics.FillEllipse(brush,0,0, (int)(radius*2), (int)(radius*2));

            {
				// This pen does not get disposed
				graphics.DrawEllipse( new Pen( colorAmHands, 1 ), 0,0, (int)(radius*2), (int)(radius*2));
				
			}

			int cX = (int)radius,cY=(int)radius;
			// Marks and hands use a radius one pixel smaller so they stay inside the drawn
			// outline.
			radius-=1;
			double ratio;

            //
			// Outside


			for (int i=1;i<=12;i++)
			{
				// i/6 of pi puts the twelve marks 30 degrees apart; sine gives x and cosine gives
				// y, so zero points up.
				ratio = i/6.0;

				int hCos = (int)(radius*Math.Sin(ratio*Math.PI)),
					hSin = (int)(radius*Math.Cos(ratio*Math.PI));

				// With a multiplier of 2 or more each mark is a short line; at the default size it
				// is a single pixel.
				if (radiusMultiplier>1.5) 
				{
					int hX1 = (int)((radius-radiusMultiplier)*Math.Sin(ratio*Math.PI)) ,
						hY1 = (int)((radius-radiusMultiplier)*Math.Cos(ratio*Math.PI));

					graphics.DrawLine(pen, 
						cX+hX1, cY-hY1, 
						cX+hCos,cY-hSin);
				} 
				else 
				{
					bitmap.SetPixel(cX+hCos, cY-hSin, pen.Color);
				}
			}

			// Minutes
			ratio = time.Minute/30.0;
			// At small sizes the hand origin is moved one pixel down and right.
			if (radiusMultiplier<1.5)
			{
				cX = ++cX;
				cY = ++cY;
			}

			int mX = (int)(radius*Math.Sin(ratio*Math.PI)),
				mY = (int)(radius*Math.Cos(ratio*Math.PI));
			graphics.DrawLine(pen,cX,cY,cX+mX,cY-mY);

			// Hours
			ratio = time.Hour/6.0;
			int hX = (int)(radius*0.7*Math.Sin(ratio*Math.PI)),
				hY = (int)(radius*0.7*Math.Cos(ratio*Math.PI));

			graphics.DrawLine(pen,cX,cY,cX+hX,cY-hY);
			// The graphics, brush and pen are released before returning; the caller owns the
			// returned bitmap.
			graphics.Dispose();
			brush.Dispose();
			pen.Dispose();

			return bitmap;
		}
	}
}
