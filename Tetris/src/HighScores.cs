/*
 * Keeps a fixed-size table of high scores sorted from highest to lowest, and writes and reads it
 * as a binary file in the current working directory. AddHighScore inserts in order and drops the
 * lowest row; Save and Load exchange the whole table.
 */
using System;

namespace Tetris
{
	public class HighScores
	{
		private const int MaxHighScores = 100;

		private const string HighScoresFile = "highscores.dat";

		// Until a saved list is loaded, the table holds MaxHighScores empty entries.
		private HighScoreEntry[] highScores = new HighScoreEntry[ MaxHighScores ];

		public bool Save()
		{
			try
			{
				System.IO.Stream stream =
						System.IO.File.Open( HighScoresFile, System.IO.FileMode.Create );

				System.IO.BinaryWriter writer = new System.IO.BinaryWriter ( stream );

				if ( highScores == null )
				{
					// A count of -1 marks a missing table; Load reads it back as null.
					writer.Write ( -1 );
				}
				else
				{
					writer.Write ( highScores.Length );
					foreach ( HighScoreEntry entry in highScores )
					{
						// A flag comes before each name so the null names of unset slots survive
						// the round trip; then follow level, score and the date as a 64-bit value.
						writer.Write ( entry.Name != null );
						if ( entry.Name != null )
						{
							writer.Write ( entry.Name );
						}
						writer.Write ( entry.Level );
						writer.Write ( entry.Score );
						writer.Write ( entry.Date.ToBinary() );
					}
				}

				writer.Flush();

				stream.Close();
			}
			catch ( Exception e )
			{
				Console.WriteLine ( "Could not save highscores: " + e.ToString() + "\n" + e.StackTrace );
				return false;
			}

			return true;
		}

		public bool Load()
		{
			if ( ! System.IO.File.Exists( HighScoresFile ) )
			{
				return false;
			}

			System.IO.Stream stream = null;
			try
			{
				stream = System.IO.File.Open( HighScoresFile, System.IO.FileMode.Open );

				System.IO.BinaryReader reader = new System.IO.BinaryReader ( stream );

				int count = reader.ReadInt32();
				HighScoreEntry[] loaded = null;
				if ( count >= 0 )
				{
					loaded = new HighScoreEntry[ count ];
					for ( int i = 0; i < count; i++ )
					{
						string name = reader.ReadBoolean() ? reader.ReadString() : null;
						int level = reader.ReadInt32();
						int score = reader.ReadInt32();
						DateTime date = DateTime.FromBinary ( reader.ReadInt64() );
						loaded[ i ] = new HighScoreEntry ( name, level, score, date );
					}
				}

				// The table is replaced only after every entry is read, so a failed read leaves
				// the current table in place.
				highScores = loaded;
			}
			catch ( Exception e )
			{
				Console.WriteLine ( "Could not load highscores: " + e.ToString() + "\n" + e.StackTrace );
				return false;
			}
			finally
			{
				if ( stream != null )
				{
					stream.Close();
				}
			}

			return true;
		}

		public int Count
		{
			get
			{
				return highScores.Length;
			}
		}

		public HighScoreEntry this [ int pos ]
		{
			get
			{
				if ( pos < 0 || pos >= Count )
				{
					throw new ArgumentOutOfRangeException ( "pos", pos, "Position has to be between 0 and " + Count );
				}
				return highScores[ pos ];
			}
		}


		public int AddHighScore( string name, int score, int level )
		{
			HighScoreEntry he = new HighScoreEntry ( name, level, score );

			for ( int i = 0; i < highScores.Length; i++ )
			{
				// The strict comparison puts a new score after existing equal ones: with scores
				// 500, 300, 0, a new 300 lands at index 2.
				if ( highScores[i].Score < he.Score )
				{
					// Shifting from the end drops the last row to make room.
					for ( int j = highScores.Length - 1; j > i; j-- )
					{
						highScores[ j ] = highScores[ j - 1 ];
					}
					highScores[ i ] = he;
					return i;
				}
			}

			return -1;
		}

		public bool IsHighScore( int score )
		{
			// True exactly when AddHighScore would find a slot, since the last row holds the
			// lowest score.
			return ( score > highScores [ highScores.Length - 1 ].Score );
		}
	}
}
