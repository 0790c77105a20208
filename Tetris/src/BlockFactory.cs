/*
 * Builds seven pieces once, each with four rotation grids parsed from 16-character strings, and
 * hands out random copies through one shared static instance. NextShape returns the piece prepared
 * by the previous call and prepares a fresh one, so Peek can show what comes next.
 */
using System;

namespace Tetris
{
	public class BlockFactory
	{
		public const int PossibleValues = 5;
		
		private Random rand;
		
		private Shape[] shapes;

		private Shape nextShape;


		private BlockFactory()
		{
			rand = new Random();
			initShapes();
			// Primes nextShape so the first NextShape call from outside already returns a real
			// piece; the null returned here is dropped.
			NextShape();
		}

		private void initShapes()
		{
			shapes = new Shape[ 7 ];
			initBlockStartPos ( 0, "0000111100000000", "0001000100010001", "0000000011110000", "1000100010001000" );
			initBlockStartPos ( 1, "0100111000000000", "1000110010000000", "1110010000000000", "0100110001000000" );
			initBlockStartPos ( 2, "1000111000000000", "1100100010000000", "1110001000000000", "0100010011000000" );
			initBlockStartPos ( 3, "1110100000000000", "1100010001000000", "0010111000000000", "1000100011000000" );
			initBlockStartPos ( 4, "0110110000000000", "1000110001000000", "0110110000000000", "1000110001000000" );
			initBlockStartPos ( 5, "1100011000000000", "0100110010000000", "1100011000000000", "0100110010000000" );
			initBlockStartPos ( 6, "1100110000000000", "1100110000000000", "1100110000000000", "1100110000000000" );
		}

		private void initBlockStartPos ( int shapeNo, string v1, string v2, string v3, string v4 )
		{
			Block[] blocks = new Block[ 4 ];
			blocks[ 0 ] = stringToBlock ( v1 );
			blocks[ 1 ] = stringToBlock ( v2 );
			blocks[ 2 ] = stringToBlock ( v3 );
			blocks[ 3 ] = stringToBlock ( v4 );
			shapes[ shapeNo ] = new Shape ( blocks );
		}

		private Block stringToBlock ( string v )
		{
			byte[,] values = new byte[ 4, 4 ];
			
			// convert left-right, top-bottom.
			for ( int i = 0; i < 4; i++ )
			{
				for ( int j = 0; j < 4; j++ )
				{
					// Each four characters form one row, read left to right, with i as the column:
					// "0100111000000000" fills (1,0), (0,1), (1,1) and (2,1).
					values[ i, j ] = ( v[ i + j * 4 ]  == '0' ? ( byte ) 0 : ( byte ) 1 );
				}
			}
			
			return new Block ( values );

		}

		public Shape NextShape()
		{
			Shape retVal = nextShape;
			
			Shape s =  shapes[ rand.Next( 0, shapes.Length ) ];
			// Copy resets the rotation and gives the piece a value from 1 to 5, since the upper
			// bound of Random.Next is exclusive.
			nextShape = s.Copy( NextValue() );
			
			return retVal;
		}

		public Shape Peek()
		{
			return nextShape;
		}		
		
		public int NextValue()
		{
			return rand.Next ( 1, PossibleValues + 1 );
		}
		
		public int NextValueWithEmpty()
		{
			return rand.Next ( 0, PossibleValues + 1 );
		}
		
		public static BlockFactory Factory = new BlockFactory();
	}
}
