/*
 * Immutable record of one high-score row: name, level, score and the time it was set.
 */
using System;

namespace Tetris
{
	/// <summary>
	/// Being a struct, an unset slot has a null name and zero level and score.
	/// </summary>
	[Serializable]
	public struct HighScoreEntry
	{
		private readonly int level;
		private readonly int score;
		private readonly string name;
		private readonly DateTime date;
		
		public HighScoreEntry(
			string name,
			int level,
			int score
		)
		{
			this.level = level;
			this.score = score;
			this.name = name;
			this.date = DateTime.Now;
		}

		/// <summary>
		/// Used when loading, so a saved entry keeps its stored date instead of the current time.
		/// </summary>
		internal HighScoreEntry(
			string name,
			int level,
			int score,
			DateTime date
		)
		{
			this.level = level;
			this.score = score;
			this.name = name;
			this.date = date;
		}

		public int Level
		{
			get
			{
				return level;
			}
		}

		public int Score
		{
			get
			{
				return score;
			}
		}


		public string Name
		{
			get
			{
				return name;
			}
		}

		public DateTime Date
		{
			get
			{
				return date;
			}
		}

	}
}
