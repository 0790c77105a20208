/*
 * A static wrapper over Win32 user32 and gdi32 calls for reading display information. The short
 * fields are capability indices for GetDeviceCaps. ColourDepth combines the imports: it gets the
 * desktop window's device context, asks that context for bits per pixel, then releases it.
 */
using System;
using System.Runtime.InteropServices ;

namespace Renrero.Shared.Utilities
{
	/// <summary>
	/// A simple wrapper for the windows static user methods
	/// </summary>
  public class User32
	{
		/// <summary>
		/// Capability indices passed as GetDeviceCaps' funct argument; ColourDepth uses BITSPIXEL.
		/// </summary>
		public static short DRIVERVERSION = 0; 
		public static short TECHNOLOGY = 2; 
		public static short HORZSIZE = 4; 
		public static short VERTSIZE = 6; 
		public static short HORZRES = 8; 
		public static short VERTRES = 10; 
		public static short BITSPIXEL = 12; 
		public static short PLANES = 14; 
		public static short NUMBRUSHES = 16; 
		public static short NUMPENS = 18; 
		public static short NUMMARKERS =20; 
		public static short NUMFONTS = 22; 
		public static short NUMCOLORS = 24; 
		public static short PDEVICESIZE = 26; 
		public static short CURVECAPS = 28; 
		public static short LINECAPS = 30; 
		public static short POLYGONALCAPS = 32; 
		public static short TEXTCAPS = 34; 
		public static short CLIPCAPS = 36; 
		public static short RASTERCAPS = 38; 
		public static short ASPECTX = 40; 
		public static short ASPECTY = 42; 
		public static short ASPECTXY = 44;

		[DllImport("user32.dll", EntryPoint = "GetDesktopWindow")]
		public static extern IntPtr GetDesktopWindow();
		[DllImport("user32.dll", EntryPoint ="GetDC")]
		public static extern IntPtr GetDC(IntPtr ptr);
		[DllImport("user32.dll", EntryPoint ="GetSystemMetrics")]
		public static extern int GetSystemMetrics(int abc);
		[DllImport("user32.dll", EntryPoint ="GetWindowDC")]
		public static extern IntPtr GetWindowDC(int ptr);
		[DllImport("user32.dll", EntryPoint ="ReleaseDC")]
		public static extern IntPtr ReleaseDC(IntPtr hWnd, IntPtr hDc);
		/// <summary>
		/// Takes the device context as an int, so callers convert the IntPtr handle with ToInt32
		/// first.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint="GetDeviceCaps")]
		public static extern short GetDeviceCaps([In] [MarshalAs(UnmanagedType.U4)]int hDc, [In] [MarshalAs(UnmanagedType.U2)]short funct);

		/// <summary>
		/// The private constructor stops instances; every member is static.
		/// </summary>
		private User32()
		{
		}

		public static short ColourDepth
		{
			get
			{
				// Each read gets a new device context for the desktop window and releases it
				// before returning, so no context is held between reads.
				IntPtr hDC = User32.GetDC(User32.GetDesktopWindow());
				short colourDepth = User32.GetDeviceCaps(hDC.ToInt32 (), User32.BITSPIXEL);
				// The desktop window handle is fetched again so ReleaseDC gets the same window the
				// context was obtained for.
				User32.ReleaseDC(User32.GetDesktopWindow(), hDC);
				return colourDepth;
			}
		}
	}
}
