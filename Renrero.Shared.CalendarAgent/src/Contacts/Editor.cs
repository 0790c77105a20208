/*
 * Blank user control whose only setup, InitializeComponent, assigns the control's Name.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Renrero.Shared.CalendarAgent.Contacts
{
	public class Editor : System.Windows.Forms.UserControl
	{

		private void InitializeComponent()
		{
			// 
			// Editor
			// 
			this.Name = "Editor";
		}

		public Editor()
		{
		}
	}
}
