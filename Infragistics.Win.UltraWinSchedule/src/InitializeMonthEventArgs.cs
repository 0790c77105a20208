/*
 * Event data holding one Month, set once by the constructor and only readable afterward through
 * the Month property.
 */
using System;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Summary description for InitializeMonthEventArgs.
	/// </summary>
	public class InitializeMonthEventArgs : System.EventArgs
	{
		private Month month;      

		public InitializeMonthEventArgs(Month month)
		{
			this.month = month;
		}

		public Month Month
		{
			get { return month; }
		}
	}
}
