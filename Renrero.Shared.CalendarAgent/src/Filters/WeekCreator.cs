/*
 * Adjusts appointment elements in the week view after the control creates their children. Each
 * single-day appointment gets a small toolbar with the OpenSend actions, while a multi-day
 * appointment gets one only on elements that have the end date. The more-activity indicator is
 * shifted and resized to 34 by 9. The creator passes itself to each toolbar, and its
 * FireAppointmentToolbarAction raises AppointmentToolbarAction only when there are subscribers.
 */
namespace Renrero.Shared.CalendarAgent.Filters
{
	using Infragistics.Win;
    using Infragistics.Win.UltraWinSchedule;
    using MonthViewSingle = Infragistics.Win.UltraWinSchedule.MonthViewSingle;

	/// <summary>
	/// Summary description for WeekCreator.
	/// </summary>
	public class WeekCreator : IUIElementCreationFilter, IFireAppointmentToolbarAction
	{
        public event AppointmentToolbarEventHandler AppointmentToolbarAction;

		public WeekCreator()
		{

		}

		#region IUIElementCreationFilter Members

        public bool BeforeCreateChildElements(UIElement parent)
		{
			return false;
		}

        public void AfterCreateChildElements(UIElement parent)
        {
            if (parent is MonthViewSingle.SingleDayAppointmentUIElement)
            {
                AppointmentToolbar toolbar = new AppointmentToolbar(parent, (int)AppointmentToolbar.Actions.OpenSend, AppointmentToolbar.Sizes.Small, this, false);
            }
            else if (parent is MonthViewSingle.MultiDayAppointmentUIElement)
            {
                MonthViewSingle.MultiDayAppointmentUIElement element = parent as MonthViewSingle.MultiDayAppointmentUIElement;
                // Only elements with the end date get a toolbar, so segments of a multi-day
                // appointment without it have none.
                if (element.HasEndDate)
                {
                    AppointmentToolbar toolbar = new AppointmentToolbar(parent, (int)AppointmentToolbar.Actions.OpenSend, AppointmentToolbar.Sizes.Small, this, false);
                }
            }
            else if (parent is MonthViewSingle.MoreActivityIndicatorUIElement)
            {
                System.Drawing.Rectangle rect = parent.Rect; 
                rect = parent.Rect;
                // The shift is relative to the control's own placement; e.g. (100, 50, 20, 12)
                // becomes (84, 49, 34, 9).
                rect.X -= 16;
                rect.Y -= 1;
                rect.Width = 34;
                rect.Height = 9;
                parent.Rect = rect;
            }
        }

		#endregion

        public void FireAppointmentToolbarAction(AppointmentToolbarEventArgs e) 
        {
            if (AppointmentToolbarAction != null) 
            {
                AppointmentToolbarAction(this,e);
            }
        }
	}
}
