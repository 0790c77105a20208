/*
 * Event data holding one Year, set once by the constructor and exposed through a read-only
 * property.
 */
using System;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Summary description for InitializeYearEventArgs.
	/// </summary>
	public class InitializeYearEventArgs : System.EventArgs
	{
		private Year year;      

		public InitializeYearEventArgs(Year year)
		{
			this.year = year;
		}

		public Year Year
		{
			get { return year; }
		}
	}
}
