using System;

namespace Renrero.Shared.CalendarBeans.DAO
{
	/// <summary>
	/// Progress data for an invitee save: how many items are done (Count) out of how many in all
	/// (Total).
	/// </summary>
	public class InviteeSavedEventArgs : EventArgs
	{
		public InviteeSavedEventArgs(int _count, int _total)
		{
			count = _count;
			total = _total;
		}

		private int count;
		/// <summary>
		/// Publically accessible count method.
		/// </summary>
		/// <returns>accesses the current value of count.</returns>
		public int Count
		{
			get
			{
				return count;
			}

		}

		/// <summary>
		/// Publically accessible total method.
		/// </summary>
		/// <returns>accesses the current value of total.</returns>
		public int Total
		{
			get
			{
				return total;
			}

		}

		private int total;
	}
}
