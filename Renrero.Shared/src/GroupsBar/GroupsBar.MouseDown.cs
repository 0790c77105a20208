using System.Windows.Forms;

namespace Renrero.Shared.GroupsBar
{
	public partial class GroupsBar
	{
		/// <summary>
		/// A press on the bar's empty area gives the bar the focus.
		/// </summary>
		private void GroupsBar_MouseDown(object sender, MouseEventArgs e)
		{
			this.Focus();
		}
	}
}
