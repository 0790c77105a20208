/*
 * Event data holding one Day, passed in at construction and exposed read-only, so nothing can
 * replace it afterward.
 */
using System;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Summary description for AfterActiveDayChangedEventArgs.
	/// </summary>
	public class AfterActiveDayChangedEventArgs : System.EventArgs
	{
		private Day newDay;
		public AfterActiveDayChangedEventArgs(Day newDay)
		{
			this.newDay = newDay;
		}

		public Day Day
		{
			get{return newDay;}
		}
	}
}
