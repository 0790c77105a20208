using System.Windows.Forms;

namespace SynoNor.Properties
{
    /// <summary>
    /// Summary description for LocationControl.
    /// </summary>
    public class LocationControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Empty constructor; no child controls or state are created here.
        /// </summary>
        public LocationControl()
        {
        }
    }
}
