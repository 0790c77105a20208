using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;

namespace Renrero.Shared.CalendarAgent.Filters
{
	/// <summary>
	/// Summary description for ColorMaps.
	/// </summary>
	public class ColorMaps : ArrayList
	{
		/// <summary>
		/// Image Colour
		/// </summary>
		private Color colour;
		/// <summary>Black to colour conversion</summary>
		public Color Colour { get { return colour; } set { colour = value; CreateMap(); } }
		/// <summary>Array as ColorMap[]</summary>
		public ColorMap[] Array { get { return (ColorMap[])ToArray(typeof(ColorMap)); } }
		/// <summary>
		/// Constructor just sets up the colour map for the imageattributes
		/// </summary>
		public ColorMaps(Color _colour)
		{
			// Every colour change rebuilds all 256 entries.
			colour = _colour;
			CreateMap();
		}
		/// <summary>
		/// create colour map for image
		/// </summary>
		private void CreateMap()
		{
			// ok, clear
			Clear();

			for ( int n=0; n<256; n++)
			{
				// create color map
				ColorMap map = new ColorMap();
				// Each entry maps one grey level, where red, green and blue equal n.
				map.OldColor = Color.FromArgb(n,n,n);

				// anything between above will be gradient
				int r,g,b;
				if ( n < 221 )
				{
					// Greys 0 to 220 scale linearly from black to the colour, e.g. with R=110,
					// n=110 gives R=55.
					r = (int)((float)colour.R/220 * (float)n);
					g = (int)((float)colour.G/220 * (float)n);
					b = (int)((float)colour.B/220 * (float)n);
				}
					// anything above fades towards white
				else
				{
					// Greys 221 to 254 blend from the colour towards white over 36 steps; values
					// above 255 are clamped to 255 below.
					r =(colour.R) + (int)((256f-colour.R)/36 * (float)(n-220));
					g =(colour.G) + (int)((256f-colour.G)/36 * (float)(n-220));
					b =(colour.B) + (int)((256f-colour.B)/36 * (float)(n-220));
				}

				// add unless is color key
				if ( n != 255 )
					map.NewColor = Color.FromArgb(r<256?r:255,g<256?g:255,b<256?b:255);

				// add to list
				Add(map);
			}
		}

	}
}
