/*
 * Holds the global sound switch, which starts off and Sound.Play checks.
 */
using System;

namespace Tetris
{
	[Serializable]
	public class Options
	{
		public static bool SoundOn = false;
		
		public Options()
		{
		}
	}
}
