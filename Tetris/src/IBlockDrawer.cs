/*
 * Draws one cell's value at a pixel position; the board and shapes paint through it.
 */
using System.Drawing;

namespace Tetris
{
    public interface IBlockDrawer
    {
        void Draw(Graphics g, int val, int x, int y);
    }
}
