/*
 * Holds a fixed colour together with the contrasting colour to draw over it, and a selected flag
 * that callers can change.
 */
using System.Drawing;

namespace Renrero.Shared.CalendarBeans
{
	public class ColourInfo
	{
		private Color colour;
		private bool  useBlackComplement;
		private bool  selected = false;

		public Color Colour 
		{
			get { return colour; }
		}

		public Color Complement 
		{
			get
			{
				return (useBlackComplement) ? Color.Black : Color.White;
			}
		}

		public bool Selected 
		{
			get { return selected; }
			set { selected = value; }
		}

		/// <summary>
		/// This form always gives a black complement; pass false to the two-argument constructor to
		/// get white.
		/// </summary>
		public ColourInfo (Color _colour)
		{
			colour = _colour;
			useBlackComplement = true;
		}

		public ColourInfo(Color _colour, bool _useBlackComplement)
		{
			colour = _colour;
			useBlackComplement = _useBlackComplement;
		}
		
	}
}
