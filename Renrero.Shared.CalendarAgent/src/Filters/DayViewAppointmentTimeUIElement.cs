/*
 * A text element type for appointment times in the day view that adds nothing to TextUIElement and
 * passes its parent and text to the base constructor.
 */
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;

namespace Renrero.Shared.CalendarAgent.Filters
{
	/// <summary>
	/// Summary description for DayViewAppointmentTimeUIElement.
	/// </summary>
	public class DayViewAppointmentTimeUIElement : TextUIElement
	{
		public DayViewAppointmentTimeUIElement( UIElement parent, string text ) : base( parent, text )
		{
		}
	}
}
