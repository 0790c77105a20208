using System;

namespace Tetris
{
	public class Sound
	{
		public const string FastDrop	= @"sounds\FastDrop.wav";
		public const string MoveDown	= @"sounds\MoveDown.wav";
		public const string EraseLine = @"sounds\EraseLine.wav";
		public const string NewBlock	= @"sounds\NewBlock.wav";
		public const string GameOver	= @"sounds\GameOver.wav";

		/// <summary>
		/// Play sound if sound is turned on
		/// </summary>
		/// <param name="strFileName">The filepath of the sound to play</param>
		public static void Play( string strFileName )
		{
			// Does nothing while sound is off, so callers need no check of their own.
			if ( Options.SoundOn )
			{
				// Asynchronous so the game does not wait; NODEFAULT keeps silent instead of a
				// system beep when the file is missing.
				Helpers.PlaySound( strFileName, IntPtr.Zero,
				                  Helpers.PlaySoundFlags.SND_FILENAME | 
				                  Helpers.PlaySoundFlags.SND_ASYNC |
				                  Helpers.PlaySoundFlags.SND_NODEFAULT
				                 );
			}
		}
	}
}
