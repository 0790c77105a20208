using System;
using System.Runtime.InteropServices;

namespace Tetris
{
	internal class Helpers
	{
		[DllImport("winmm.dll", EntryPoint="PlaySound")]
		public static extern bool PlaySound(string szSound, IntPtr hMod, PlaySoundFlags flags);

		[Flags]
		public enum PlaySoundFlags : int
		{
			/// <summary>
			/// Values from the Windows PlaySound API; SND_ALIAS_ID and SND_RESOURCE contain other
			/// bits, so test them with full equality, not a single-bit mask.
			/// </summary>
			SND_SYNC = 0x0000,					// play synchronously (default)
			SND_ASYNC = 0x0001,					// play asynchronously
			SND_NODEFAULT = 0x0002,				// silence (!default) if sound not found
			SND_MEMORY = 0x0004,				// pszSound points to a memory file
			SND_LOOP = 0x0008,					// loop the sound until next sndPlaySound
			SND_NOSTOP = 0x0010,				// don't stop any currently playing sound
			SND_NOWAIT = 0x00002000,			// don't wait if the driver is busy
			SND_ALIAS = 0x00010000,				// name is a registry alias
			SND_ALIAS_ID = 0x00110000,			// alias is a predefined ID
			SND_FILENAME = 0x00020000,			// name is file name
			SND_RESOURCE = 0x00040004,			// name is resource name or atom
		}
	}
}
