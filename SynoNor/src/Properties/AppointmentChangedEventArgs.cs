/*
 * Event data that pairs a schedule Appointment with a Properties.Panes value; the constructor sets
 * both once, and they are exposed read-only.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;

using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;


using Appointment = Infragistics.Win.UltraWinSchedule.Appointment;

namespace SynoNor.Properties
{
	public class AppointmentChangedEventArgs : EventArgs
	{
		private Appointment appointment = null;
		private Properties.Panes pane;

		public Appointment Appointment
		{
			get { return appointment; }
		}
		public Properties.Panes Pane
		{
			get { return pane; }
		}

		/// <summary>
		/// Stores both arguments as given with no null check, so Appointment is null whenever the
		/// caller passes null.
		/// </summary>
		public AppointmentChangedEventArgs(Appointment _appointment, Properties.Panes _pane)
		{
			appointment = _appointment;
			pane = _pane;
		}
	}
}
