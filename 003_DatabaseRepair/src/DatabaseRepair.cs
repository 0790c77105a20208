using Microsoft.Office.Interop.Access.Dao;
using UNIVERSAL_Calendar_2010_22.Runtime.Data_Access;
using UNIVERSAL_Calendar_2010_22.DataStructures;
using UNIVERSAL_Calendar_2010_22.Utils;
using System.Windows.Forms;
using Calendar_2010.Universal.Runtime.Data_Access;

namespace DatabaseRepair
{
    /// <summary>
    /// Has no fields or methods, so an instance carries no state.
    /// </summary>
    public class DatabaseRepair
    {
        /// <summary>
        /// Construction opens no database and changes nothing.
        /// </summary>
        public DatabaseRepair()
        {
        }
    }
}
