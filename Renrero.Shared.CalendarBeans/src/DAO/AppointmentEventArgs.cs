/*
 * Two event argument types that report progress as a count out of a total, one while appointments
 * load and one while they are saved. Both are read-only after construction.
 */
using System;

namespace Renrero.Shared.CalendarBeans.DAO
{
	public class AppointmentLoadedEventArgs : EventArgs
	{
		private int count;
		private int total;

		public int Count
		{
			get
			{
				return count;
			}
		}

		public int Total
		{
			get
			{
				return total;
			}
		}

		public AppointmentLoadedEventArgs(int _count, int _total)
		{
			count = _count;
			total = _total;
		}
	}

	public class AppointmentSavedEventArgs : EventArgs
	{
		private int count;
		private int total;

		public int Count
		{
			get
			{
				return count;
			}
		}

		public int Total
		{
			get
			{
				return total;
			}
		}

		public AppointmentSavedEventArgs(int _count, int _total)
		{
			count = _count;
			total = _total;
		}
	}
}
