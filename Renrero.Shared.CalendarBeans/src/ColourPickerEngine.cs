/*
 * Hands out distinct display colours from one fixed, ordered palette that every caller shares,
 * tracking which entries are in use through each entry's Selected flag. GetColour and
 * GetAvailableColours read those flags, while ReserveColour, ReleaseColour and Reset change them,
 * so a caller picks a colour and then reserves it. Picking alone does not mark a colour as used.
 * Once every entry is reserved, both pickers clear all flags and start again from the top.
 * ColorComplement looks up the colour stored alongside a palette entry.
 */
using System.Drawing;
using System.Collections;

namespace Renrero.Shared.CalendarBeans
{
	public class ColourPickerEngine
	{
		private static ColourPickerEngine instance;

		/// <summary>
		/// The palette is built on first access, and its reservation flags are shared by every
		/// caller of this instance.
		/// </summary>
		public static ColourPickerEngine Instance
		{
			get 
			{
				if (instance == null)
				{
					instance = new ColourPickerEngine();
				}
				return instance;
			}
		}

		/// <summary>
		/// The entries are ColourInfo objects, not Color values. Their list order is the order in
		/// which free colours are offered.
		/// </summary>
		ArrayList colours = new ArrayList();
		/// <summary>
		/// Entries are added in preference order, and GetColour returns the earliest free one.
		/// Inserting or moving a line here changes which colour new items receive first.
		/// </summary>
		private ColourPickerEngine()
		{
			colours.Add( new ColourInfo(Color.FromArgb(255, 51, 51)) );			
			colours.Add( new ColourInfo(Color.FromArgb(0, 204, 51)) );
			colours.Add( new ColourInfo(Color.FromArgb(255, 153, 0)) );
			colours.Add( new ColourInfo(Color.FromArgb(0, 153, 255)) );
			colours.Add( new ColourInfo(Color.FromArgb(255, 230, 0)) );
			colours.Add( new ColourInfo(Color.FromArgb(204, 102, 255)) );
			colours.Add( new ColourInfo(Color.FromArgb(102, 190, 118)) );
			colours.Add( new ColourInfo(Color.FromArgb(255, 54, 0)) );
			colours.Add( new ColourInfo(Color.FromArgb(0, 148, 125), false) );
			colours.Add( new ColourInfo(Color.FromArgb(255, 196, 0)) );	
		
			colours.Add( new ColourInfo(Color.FromArgb(105, 100, 173), false) );									
			colours.Add( new ColourInfo(Color.FromArgb(204, 231, 11)) );
			colours.Add( new ColourInfo(Color.FromArgb(239, 53, 111)) );
			colours.Add( new ColourInfo(Color.FromArgb(0, 89, 76), false) );
			colours.Add( new ColourInfo(Color.FromArgb(187, 140, 195)) );
			colours.Add( new ColourInfo(Color.FromArgb(255, 115, 0)) );
			colours.Add( new ColourInfo(Color.FromArgb(14, 49, 146), false) );		
			colours.Add( new ColourInfo(Color.FromArgb(255, 0, 0)) );
			colours.Add( new ColourInfo(Color.FromArgb(0, 153, 0), false) );
			colours.Add( new ColourInfo(Color.FromArgb(102, 51, 204), false) );
				
			colours.Add( new ColourInfo(Color.FromArgb(75, 182, 157)) );
			colours.Add( new ColourInfo(Color.FromArgb(0, 102, 255), false) );
			colours.Add( new ColourInfo(Color.FromArgb(40, 161, 103)) );						
			colours.Add( new ColourInfo(Color.FromArgb(204, 51, 204)) );
			colours.Add( new ColourInfo(Color.FromArgb(131, 186, 216)) );
			colours.Add( new ColourInfo(Color.FromArgb(250, 78, 50)) );
			colours.Add( new ColourInfo(Color.FromArgb(0, 128, 158), false) );
			colours.Add( new ColourInfo(Color.FromArgb(254, 179, 66)) );
			colours.Add( new ColourInfo(Color.FromArgb(153, 102, 255)) );	
			colours.Add( new ColourInfo(Color.FromArgb(183, 211, 11)) );
			colours.Add( new ColourInfo(Color.FromArgb(240, 2, 127), false) );
			colours.Add( new ColourInfo(Color.FromArgb(113, 198, 173)) );
			colours.Add( new ColourInfo(Color.FromArgb(206, 165, 208)) );
			colours.Add( new ColourInfo(Color.FromArgb(9, 86, 151), false) );
			colours.Add( new ColourInfo(Color.FromArgb(224, 0, 0), false) );
			colours.Add( new ColourInfo(Color.FromArgb(102, 204, 0)) );
			colours.Add( new ColourInfo(Color.FromArgb(102, 51, 255), false) );		
			colours.Add( new ColourInfo(Color.FromArgb(253, 141, 55)) ); 		
			colours.Add( new ColourInfo(Color.FromArgb(103, 198, 221)) );
			colours.Add( new ColourInfo(Color.FromArgb(0, 102, 0), false) );
			colours.Add( new ColourInfo(Color.FromArgb(232, 155, 204)) );
			colours.Add( new ColourInfo(Color.FromArgb(0, 102, 204), false) );
			colours.Add( new ColourInfo(Color.FromArgb(139, 29, 138), false) );
			colours.Add( new ColourInfo(Color.FromArgb(1, 135, 73), false) );
			colours.Add( new ColourInfo(Color.FromArgb(153, 174, 211)) );
			colours.Add( new ColourInfo(Color.FromArgb(254, 88, 21)) );		
			colours.Add( new ColourInfo(Color.FromArgb(88, 131, 192), false) );						
			colours.Add( new ColourInfo(Color.FromArgb(0, 204, 255)) );
			colours.Add( new ColourInfo(Color.FromArgb(107, 1, 125), false) );												 					
			colours.Add( new ColourInfo(Color.FromArgb(0, 160, 198), false) );												 						
			colours.Add( new ColourInfo(Color.FromArgb(253, 167, 105)) );												 												
			colours.Add( new ColourInfo(Color.FromArgb(60, 55, 150), false) );												 						
			colours.Add( new ColourInfo(Color.FromArgb(207, 1, 124), false) );												 						
			colours.Add( new ColourInfo(Color.FromArgb(144, 212, 203)) );
			colours.Add( new ColourInfo(Color.FromArgb(0, 51, 204), false) );
			colours.Add( new ColourInfo(Color.FromArgb(140, 207, 137)) );			
			colours.Add( new ColourInfo(Color.FromArgb(153, 1, 111), false) );												 													
			colours.Add( new ColourInfo(Color.FromArgb(45, 172, 173)) );												 						
			colours.Add( new ColourInfo(Color.FromArgb(204, 0, 51), false) );													
			colours.Add( new ColourInfo(Color.FromArgb(145, 208, 106)) );
			colours.Add( new ColourInfo(Color.FromArgb(251, 182, 209)));
			colours.Add( new ColourInfo(Color.FromArgb(56, 108, 176), false) );
			colours.Add( new ColourInfo(Color.FromArgb(0, 204, 153)) );			
			colours.Add( new ColourInfo(Color.FromArgb(224, 41, 0), false) );													
			colours.Add( new ColourInfo(Color.FromArgb(102, 153, 255)) );
			colours.Add( new ColourInfo(Color.FromArgb(102, 184, 33)) );			
			colours.Add( new ColourInfo(Color.FromArgb(249, 140, 182)) );
			colours.Add( new ColourInfo(Color.FromArgb(1, 106, 131), false) );												 						
			colours.Add( new ColourInfo(Color.FromArgb(190, 186, 218)) );
			colours.Add( new ColourInfo(Color.FromArgb(0, 204, 204)) );
			colours.Add( new ColourInfo(Color.FromArgb(141, 139, 193), false) );																			
			colours.Add( new ColourInfo(Color.FromArgb(252, 103, 54)) );
			colours.Add( new ColourInfo(Color.FromArgb(65, 170, 84)) );
			colours.Add( new ColourInfo(Color.FromArgb(212, 122, 186)) );			
			colours.Add( new ColourInfo(Color.FromArgb(153, 207, 22)) );
			colours.Add( new ColourInfo(Color.FromArgb(51, 51, 255), false ) );
		}

		/// <summary>
		/// Returns the first entry whose Selected flag is false but leaves that flag unchanged. Two
		/// calls with no ReserveColour between them therefore return the same colour. For example,
		/// if only the first two entries are reserved, the result is the third, (255, 153, 0).
		/// </summary>
		public Color GetColour()
		{
			foreach ( ColourInfo info in colours )
			{
				if ( info.Selected == false )
				{
					return info.Colour;
				}
			}

			// Every entry is reserved, so all flags are cleared and the palette starts over. Only
			// the first colour is returned, and it is still left unreserved.
			foreach ( ColourInfo info in colours )
			{
				info.Selected = false;
			}
			return ((ColourInfo)colours[0]).Colour;
		}

		/// <summary>
		/// Matches by ToArgb, so a named colour such as Color.Red finds the (255, 0, 0) entry. A
		/// colour with the same RGB but a different alpha does not match. A colour outside the
		/// palette gets Black.
		/// </summary>
		public Color ColorComplement( Color forColour )
		{
			foreach ( ColourInfo info in colours )
			{
				if ( forColour.ToArgb() == info.Colour.ToArgb() )
				{
					return info.Complement;
				}
			}

			return Color.Black;
		}

		/// <summary>
		/// Builds a new list of Color values, not ColourInfo entries, so callers cannot change the
		/// flags through it.
		/// </summary>
		public ArrayList GetAvailableColours()
		{
			ArrayList available = new ArrayList();
			foreach (ColourInfo info in colours )
			{
				if (info.Selected == false )
				{
					available.Add(info.Colour);
				}
			}

			// An empty result means every colour is reserved. The list is refilled with the whole
			// palette, and as a side effect every reservation is cleared, just as GetColour does.
			if ( available.Count == 0 )
			{
				foreach (ColourInfo info in colours )
				{
					info.Selected = false;
					available.Add(info.Colour);
				}
			}

			return available;
		}
		/// <summary>
		/// Marks the first entry whose ARGB value equals the argument. A colour that is not in the
		/// palette is silently ignored, and reserving an already reserved colour changes nothing.
		/// </summary>
		public void ReserveColour( Color colour )
		{
			foreach ( ColourInfo info in colours )
			{
				if ( info.Colour.ToArgb() == colour.ToArgb() )
				{
					info.Selected = true;
					break;
				}
			}
		}

		/// <summary>
		/// The counterpart of ReserveColour, matched the same way. It frees the colour for
		/// GetColour and GetAvailableColours, and an unknown colour is ignored.
		/// </summary>
		public void  ReleaseColour( Color colour )
		{
			foreach ( ColourInfo info in colours )
			{
				if ( info.Colour.ToArgb() == colour.ToArgb() )
				{
					info.Selected = false;
					break;
				}
			}
		}

		/// <summary>
		/// Clears every reservation, so the next GetColour returns the first palette colour.
		/// </summary>
		public void Reset()
		{
			foreach (ColourInfo info in colours )
			{
				info.Selected = false;
			}
		}

	}
}
