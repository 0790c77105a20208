// SingleMonthView.cs

namespace Renrero.Shared.CalendarAgent.Filters
{
    using Infragistics.Win;
    using Infragistics.Win.UltraWinSchedule;
    using Infragistics.Win.UltraWinSchedule.MonthViewSingle;
    using System.Drawing;
    using System;

    /// <summary>
    /// Summary description for SingleMonthView.
    /// </summary>
    public class SingleMonthView : MonthFilterBase
    {   
        const int dayNumberOffset = 1;

        /// <summary>
        /// Month number (1 to 12) treated as the displayed month; GetPhasesToFilter sets it and
        /// DrawElement shades days from other months differently.
        /// </summary>
        int month;
        
		public SingleMonthView()
		{
            month = 1;
		}

        public override DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
        {
            if (drawParams.Element is UltraMonthViewSingleUIElement)
            {
                UltraMonthViewSingle monthView = (UltraMonthViewSingle)drawParams.Element.Control;

                // A first visible day other than the 1st means the grid opens with days from the
                // previous month, so the next month is the one shown; e.g. Jan 29 gives 2, and Dec
                // 28 gives 13, which is wrapped to 1 below.
                Day day = monthView.FirstVisibleDay;
                if (day.Date.Day != 1)
                {
                    month = day.Date.Month +1;
                }
                else
                {
                    month = day.Date.Month;
                }
                if (month == 13)
                {
                    month = 1;
                }
            }
            return base.GetPhasesToFilter (ref drawParams);
        }

        protected override bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams, Appointment appointment, Rectangle rect)
        {
            #region DayOfWeekHeader
			// Returns true whatever the phase, like the branches below, but draws the header image
			// only in the background phase.
			if (drawParams.Element is DayOfWeekHeaderUIElement)
			{
				// PreDrawBackground
				if ((drawParams.DrawPhase & DrawPhase.PreDrawBackground) == DrawPhase.PreDrawBackground)
				{
                    drawParams.DrawImage(MonthFilterBase.dayofweek, drawParams.Element.Rect, true, MonthFilterBase.tileAttributes);
				}
				return true;
			}
			#endregion // DayOfWeekHeader

			#region DayUIElement
			if (drawParams.Element is DayUIElement)
			{
                Day day = drawParams.Element.GetContext(typeof(Day)) as Day;
				if ((drawParams.DrawPhase & DrawPhase.PreDrawBackground) == DrawPhase.PreDrawBackground)
				{
					// The other-month fill wins over selection, so a selected day from a
					// neighbouring month still gets the other-month brush.
					if (day.Date.Month != month)
					{
						drawParams.Graphics.FillRectangle(MonthFilterBase.dayOffMonthBrush, rect);
					}
                    else if (day.Selected)
                    {
                        drawParams.Graphics.FillRectangle(daySelectedBrush, rect);
                    }
                    else
                    {
                        drawParams.Graphics.FillRectangle(MonthFilterBase.dayBackgroundBrush, rect);
                    }
				}
				else
				{
					// Foreground: a selected outline, else a today outline, else just a divider on
					// the right edge. Width-1 and Height-1 keep the outline inside rect, because
					// GDI+ DrawRectangle covers one pixel more than the given size.
					if (day.Selected)
					{
						drawParams.Graphics.DrawRectangle(MonthFilterBase.selectedPen, rect.X, rect.Y, rect.Width-1, rect.Height-1);
					}
                    else if (day.Date == DateTime.Now.Date)
                    {
                        drawParams.Graphics.DrawRectangle(MonthFilterBase.todayPen, rect.X, rect.Y, rect.Width-1, rect.Height-1);
                    }
					else
					{
						drawParams.Graphics.DrawLine(MonthFilterBase.borderPen, rect.Right-1, rect.Top, rect.Right-1, rect.Bottom);
					}
				}
                return true;
			}
			#endregion // DayUIElement

			#region DayNumberUIElement
			if (drawParams.Element is DayNumberUIElement)
            {
                // The header image is enlarged around the element; e.g. (10, 20, 30, 15) becomes
                // (8, 19, 34, 18).
                Rectangle newRect = new Rectangle(rect.Left - 2, rect.Top- 1, rect.Width + 4, rect.Height + 3);
				Day day = drawParams.Element.GetContext(typeof(Day)) as Day;
                // Here today takes priority over selection, which is the reverse of the order used
                // for the day outline above.
                if (day.Date == System.DateTime.Now.Date)
                {
                    drawParams.DrawImage(MonthFilterBase.dayHeaderToday, newRect, true, MonthFilterBase.tileAttributes);
                }
                else if (day.Selected)
                {
                    drawParams.DrawImage(MonthFilterBase.dayHeaderSelected, newRect, true, MonthFilterBase.tileAttributes);
                }
                else
                {
                    drawParams.DrawImage(MonthFilterBase.dayHeader, newRect, true, MonthFilterBase.tileAttributes);
                }
				// rect is a struct copy, so narrowing it by 8 px only shrinks the area the day
				// number is drawn into.
				rect.Width -= 8;
				drawParams.Graphics.DrawString(day.Date.Day.ToString(),
					drawParams.Font, Brushes.Black, rect, MonthFilterBase.format);
				return true;
			}
			#endregion // DayNumberUIElement

            #region SingleDayAppointmentUIElement

            if (drawParams.Element is SingleDayAppointmentUIElement)
            {
				AppointmentFilter.DrawSingleAppointmentBubbleStyle(ref drawParams);
                return true;
            }

            #endregion // SingleDayAppointmentUIElement

            #region MultiDayAppointmentUIElement

            if (drawParams.Element is MultiDayAppointmentUIElement)
            {
                MultiDayAppointmentUIElement element = drawParams.Element as MultiDayAppointmentUIElement;
                // Multi-day appointments pass the element's HasStartDate and HasEndDate flags to
                // the bubble drawing.
                AppointmentFilter.DrawMultiDayAppointmentBubbleStyle(ref drawParams, element.HasStartDate, element.HasEndDate);
                return true;
            }
            #endregion // MultiDayAppointmentUIElement

            // Elements not matched above go to the base class drawing.
            return base.DrawElement(drawPhase, ref drawParams, appointment, rect);
        }
	}
}
