/*
 * Supplies toolbar button bitmaps, loading them from embedded resources named after the button key
 * and picking one for each button state. The constructor loads every image once, and Image then
 * maps the integer value of a state to one of the cached bitmaps. Standard style keeps off, over
 * and down images. State style adds an on set, which is checked first whenever bit 8 is set.
 */
using Infragistics.Win;
using System.Drawing;
using System.Drawing.Text;

namespace SynoNor
{
	public class ButtonFilter
	{
		public enum Styles
		{
			Standard,
			State
		}
		/// <summary>
		/// Used to build the resource names; changing it after construction does not reload the
		/// images.
		/// </summary>
		private string key;
		private Styles style;
		private Bitmap off, over, click, on, onover, onclick;
		public string Key
		{
			get { return key; }
			set { key = value; }
		}
		public Styles Style
		{
			get { return style; }
		}
		public ButtonFilter( string _key, Styles _style )
		{
			key = _key;
			style = _style;
			LoadImages();
		}
		/// <summary>
		/// The three spacer keys load only the off image and return early, so their other bitmaps
		/// stay null.
		/// </summary>
		private void LoadImages()
		{
			if ( Key == "SpacerLeft" )
			{
				off = new Bitmap( System.Reflection.Assembly.GetAssembly( typeof( ButtonFilter ) ).GetManifestResourceStream( "SynoNor.Images.Toolbar.SpacerLeft.bmp" ) );
				return;
			}
			if ( Key == "SpacerLeft2" )
			{
				off = new Bitmap( System.Reflection.Assembly.GetAssembly( typeof( ButtonFilter ) ).GetManifestResourceStream( "SynoNor.Images.Toolbar.SpacerLeft2.bmp" ) );
				return;
			}
			if ( Key == "SpacerRight" )
			{
				off = new Bitmap( System.Reflection.Assembly.GetAssembly( typeof( ButtonFilter ) ).GetManifestResourceStream( "SynoNor.Images.Toolbar.SpacerRight.bmp" ) );
				return;
			}
			// Resource names are built from the key. For example, key "Save" reads
			// "SynoNor.Images.Toolbar.Save.Off.bmp", ".Over.bmp" and ".Down.bmp".
			off = new Bitmap( System.Reflection.Assembly.GetAssembly( typeof( ButtonFilter ) ).GetManifestResourceStream( "SynoNor.Images.Toolbar." + Key + ".Off.bmp" ) );
			over = new Bitmap( System.Reflection.Assembly.GetAssembly( typeof( ButtonFilter ) ).GetManifestResourceStream( "SynoNor.Images.Toolbar." + Key + ".Over.bmp" ) );
			click = new Bitmap( System.Reflection.Assembly.GetAssembly( typeof( ButtonFilter ) ).GetManifestResourceStream( "SynoNor.Images.Toolbar." + Key + ".Down.bmp" ) );
			if ( style == Styles.State )
			{
				on = new Bitmap( System.Reflection.Assembly.GetAssembly( typeof( ButtonFilter ) ).GetManifestResourceStream( "SynoNor.Images.Toolbar." + Key + ".On.bmp" ) );
				onover = new Bitmap( System.Reflection.Assembly.GetAssembly( typeof( ButtonFilter ) ).GetManifestResourceStream( "SynoNor.Images.Toolbar." + Key + ".OnOver.bmp" ) );
				// Reuses the Down resource, so a pressed State button looks the same whether it is
				// on or off.
				onclick = new Bitmap( System.Reflection.Assembly.GetAssembly( typeof( ButtonFilter ) ).GetManifestResourceStream( "SynoNor.Images.Toolbar." + Key + ".Down.bmp" ) );
			}
		}
		public Bitmap Image( UIElementButtonState state )
		{
			// Example: flags 10 (8|2) in State style returns onover, while flags 3 returns click
			// in either style because bit 8 is clear.
			int flags = ( int )state;
			bool stateOn = ( flags & 8 ) == 8;
			if ( style == Styles.State )
			{
				if ( ( flags & 3 ) == 3 && stateOn )
					return onclick;
				if ( ( flags & 2 ) == 2 && stateOn )
					return onover;
				if ( stateOn )
					return on;
			}
			// Both low bits must be set for click; bit 2 alone gives over, and bit 1 alone or
			// neither bit gives off.
			if ( ( flags & 3 ) == 3 )
				return click;
			if ( ( flags & 2 ) == 2 )
				return over;
			return off;
		}
	}
}
