/*
 * Reshapes appointment elements in a single-month view after the control creates their children.
 * Single-day and multi-day appointment elements lose their time child, subject elements are
 * stretched to fill their parent, and the "more activity" indicator is moved to a 34 by 9 box at
 * the bottom of its day column. BeforeCreateChildElements returns false for every element, so the
 * control always builds its default children before AfterCreateChildElements adjusts them. The
 * class also exposes AppointmentToolbarAction, which callers raise through
 * FireAppointmentToolbarAction.
 */
namespace Renrero.Shared.CalendarAgent.Filters
{
	using System;
	using Infragistics.Win;
    using Infragistics.Win.UltraWinSchedule;
    using Infragistics.Win.UltraWinSchedule.MonthViewSingle;
    using System.Drawing;
    using Renrero.Shared.CalendarAgent;

	/// <summary>
	/// Summary description for SingleMonthCreator.
	/// </summary>
	public class SingleMonthCreator : IUIElementCreationFilter,IFireAppointmentToolbarAction
	{


        public event AppointmentToolbarEventHandler AppointmentToolbarAction;

		public SingleMonthCreator()
		{
        
		}

        /// <summary>
        /// Raises AppointmentToolbarAction with this creator as sender, and does nothing when there
        /// are no subscribers.
        /// </summary>
        public void FireAppointmentToolbarAction(AppointmentToolbarEventArgs e) 
        {
            if (AppointmentToolbarAction != null) 
            {
                AppointmentToolbarAction(this,e);
            }
        }

		#region IUIElementCreationFilter Members

        public bool BeforeCreateChildElements(UIElement parent)
        {
            if (parent is SingleDayAppointmentUIElement || parent is MultiDayAppointmentUIElement)
            {
                return false;
            }
            return false;
        }

        public void AfterCreateChildElements(UIElement parent)
        {
            if (parent is SingleDayAppointmentUIElement || parent is MultiDayAppointmentUIElement)
            {
                UIElement toDelete = null;
                // Only the first time child found is removed, and the removal waits until after
                // the loop so the collection is not changed while it is being enumerated.
                foreach (UIElement child in parent.ChildElements)
                {
                    if (child is SingleDayAppointmentTimeRangeUIElement || child is MultiDayAppointmentTimeUIElement)
                    {
                        toDelete = child;
                        break;
                    }
                }
                if (toDelete != null)
                {
                    parent.ChildElements.Remove(toDelete);
                }
            }
            else if (parent is SingleDayAppointmentSubjectUIElement || parent is MultiDayAppointmentSubjectUIElement)
            {
                // The subject takes the whole appointment rectangle, so the text spreads over the
                // space the removed time child used.
                parent.Rect = parent.Parent.Rect;
            }
            else if (parent is MoreActivityIndicatorUIElement)
            {
                MoreActivityIndicatorUIElement element = parent as MoreActivityIndicatorUIElement;
                // Width is divided by 7 before multiplying, giving the right edge of the
                // indicator's day column with Sunday as column 1; e.g. width 701 on a Saturday
                // (DayOfWeek 6) gives 100 * 7 = 700, so X = 664 and the box ends 2 px before that
                // edge.
                int days = parent.Parent.Rect.Width/7 * ((int)element.Date.DayOfWeek + 1);
                Rectangle rect = parent.Rect;
                rect.X = days - 36;
                rect.Y = parent.Parent.Rect.Bottom - 9;
                rect.Width = 34;
                rect.Height = 9;
                parent.Rect = rect;
            }
        }

		#endregion
	}
}
