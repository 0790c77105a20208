using System.Windows.Forms;
using Renrero.Shared.CalendarBeans.Appointments;

namespace SynoNor.Properties
{
	/// <summary>
	/// A row of the invitees list: the invitee it shows, by its text.
	/// </summary>
	public class InviteeItem : ListViewItem
	{
		public Invitee Invitee;

		public InviteeItem(Invitee invitee) : base(invitee.ToString())
		{
			Invitee = invitee;
		}
	}
}
