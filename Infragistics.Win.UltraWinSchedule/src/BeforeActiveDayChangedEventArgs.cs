/*
 * Cancelable event data holding one Day; handlers can read it and set the Cancel flag inherited
 * from CancelEventArgs.
 */
namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Summary description for BeforeActiveDayChangedEventArgs.
	/// </summary>
	public class BeforeActiveDayChangedEventArgs : System.ComponentModel.CancelEventArgs
	{		 
		private Day newDay;
		public BeforeActiveDayChangedEventArgs(Day newDay)
		{
			this.newDay = newDay;
		}

		public Day Day
		{
			get{return newDay;}
		}
	}
}
