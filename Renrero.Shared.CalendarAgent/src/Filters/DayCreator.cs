using System.Drawing;

using Renrero.Shared.CalendarAgent.Appointments;

using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinSchedule.DayView;

namespace Renrero.Shared.CalendarAgent.Filters
{
	/// <summary>
	/// Implements IUIElementCreationFilter -- that is, it allows you to make additional
	/// changes to the ui element tree after the UltraWinSchedule has finished creating it.
	/// It adds appointment toolbars to the day view elements.
	/// </summary>
	public class DayCreator : IUIElementCreationFilter, IFireAppointmentToolbarAction
	{
		public bool BeforeCreateChildElements( UIElement parent )
		{
			// Returning false lets the schedule control build its own children before
			// AfterCreateChildElements adds the toolbar.
			return false;
		}

		public void AfterCreateChildElements( UIElement parent )
		{
			// create toolbar for an appointment element
			if ( parent is AppointmentUIElement )
			{
				// The toolbar adds itself to the element's children; the local reference is not
				// needed afterwards.
				AppointmentToolbar tb = new AppointmentToolbar(
					parent,
					(int)AppointmentToolbar.Actions.OpenSend, 
					AppointmentToolbar.Sizes.Medium,
					this,
					false);
			}
			// create toolbar for an all-day event element
			else if ( parent is AllDayEventUIElement )
			{
				AppointmentToolbar tb = new AppointmentToolbar(
					parent,
					(int)AppointmentToolbar.Actions.OpenSend, 
					AppointmentToolbar.Sizes.Small,
					this,
					false);
			}
			// open button
			else if ( parent is ImageUIElement )
			{
				Rectangle r = parent.Rect;
				// Other image elements are pinned to a 34 by 9 strip at the right edge of their
				// parent.
				r.X = parent.Parent.Rect.Right - 34;
				r.Width = 34;
				r.Height = 9;
				parent.Rect = r;
			}
		}

		// handler
		public event AppointmentToolbarEventHandler AppointmentToolbarAction ;

		public void FireAppointmentToolbarAction(AppointmentToolbarEventArgs e)
		{
			// Nothing happens when no listener is attached.
			if ( AppointmentToolbarAction != null )
				AppointmentToolbarAction(this, e);
		}
	}
}
