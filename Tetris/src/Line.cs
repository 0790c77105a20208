namespace Tetris
{
	public class Line
	{
		public const int LineSize = 10;
		/// <summary>
		/// Shared by all callers, so its cells should never be written through the indexer.
		/// </summary>
		public static readonly Line Blank = new Line();  // without readonly this can be changed like Line.Blank = new Line()

		private int[] elements;

		public Line()
		{
			// Ten cells, all zero, which is the empty value.
			elements = new int[ LineSize ];
		}

		public int Size
		{
			get
			{
				return elements.Length;
			}
		}

		public int this[ int pos ]
		{
			get
			{
				return elements[pos];
			}

			set
			{
				elements[pos] = value;
			}
		}
	}
}
