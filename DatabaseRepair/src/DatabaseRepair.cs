/*
 * Declares an empty class with a public constructor that does nothing.
 */
using System.Windows.Forms;

namespace DatabaseRepair
{
    public class DatabaseRepair
    {
        public DatabaseRepair()
        {
        }
    }
}
