/*
 * Event data holding one Week, set once by the constructor and exposed through a read-only
 * property.
 */
using System;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Summary description for InitializeWeekEventArgs.
	/// </summary>
	public class InitializeWeekEventArgs : System.EventArgs
	{
		private Week week;      

		public InitializeWeekEventArgs(Week week)
		{
			this.week = week;
		}

		public Week Week
		{
			get { return week; }
		}
	}
}
