using System;
using System.Drawing;

namespace Renrero.Shared.CalendarAgent.ColourPicker
{
	/// <summary>
	/// Carries the colour picked in the drop-down.
	/// </summary>
	public class ColourSelectedEventArgs : EventArgs
	{
		private Color colour;
		public Color Colour
		{
			get {return colour;}
		}

		public ColourSelectedEventArgs(Color _colour)
		{
			colour = _colour;
		}
	}
}
