/*
 * Wraps a 4 by 4 byte grid as one rotation of a piece; the indexer reports a cell as filled when
 * its byte is above zero.
 */
namespace Tetris
{
	public class Block
	{
		public const int BlockSize   = 24,
		                 BlockWidth  =  4,
		                 BlockHeight =  4,
		                 Empty       =  0;
		
		private byte[,] values;
		
		public int Width
		{
			get { return BlockWidth; }
		}
		
		public int Height
		{
			get { return BlockHeight; }
		}
		
		
		public Block (
		byte[,] initValues )
		{
			values = initValues;
		}
		
		public bool this [ int x, int y ]
		{
			get { return values[ x, y ] > 0; }
		}
	}
}
