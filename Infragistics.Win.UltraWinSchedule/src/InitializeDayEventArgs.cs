/*
 * Event data holding one Day, set once by the constructor and exposed through a read-only
 * property.
 */
using System;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Summary description for InitializeDayEventArgs.
	/// </summary>
	public class InitializeDayEventArgs : System.EventArgs
	{
		private Day day;      

		public InitializeDayEventArgs(Day day)
		{
			this.day = day;
		}

		public Day Day
		{
			get { return day; }
		}
	}
}
