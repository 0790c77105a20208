namespace Renrero.Shared.CalendarAgent.Filters
{
	/// <summary>
	/// A creation filter whose appointment toolbars report their button clicks through it.
	/// </summary>
	public interface IFireAppointmentToolbarAction
	{
		void FireAppointmentToolbarAction(AppointmentToolbarEventArgs e);
	}

	public delegate void AppointmentToolbarEventHandler(object sender, AppointmentToolbarEventArgs e);
}
