/*
 * Paints the week view. Each day gets a selected or plain background, and a foreground outline for
 * a selected day, an outline for today, or otherwise a right-edge divider. Day headers show an
 * image with the long date written over it. Single-day and multi-day appointments are both drawn
 * with AppointmentFilter's week style, and all other elements go to MonthFilterBase. Unlike the
 * single-month view there is no other-month shading. Brushes, pens, header images and the text
 * format are the members inherited from MonthFilterBase, and LoadImages fills the header and
 * overflow bitmaps from manifest resources.
 */
namespace Renrero.Shared.CalendarAgent.Filters
{
	using System;
	using Infragistics.Win;
	using Infragistics.Win.UltraWinSchedule;
	using Infragistics.Win.UltraWinSchedule.MonthViewSingle;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Windows.Forms;
	using System.Reflection;

	/// <summary>
	/// Summary description for WeekView.
	/// </summary>
	public class WeekView : MonthFilterBase
	{
		public WeekView()
		{
		}

		protected override bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams, Appointment appointment, Rectangle rect)
		{
			#region DayUIElement

			// The full name is needed because the MonthViewSingle import also brings a
			// DayUIElement, and inside this class "WeekView" refers to the class itself and not to
			// the namespace.
			if (drawParams.Element is Infragistics.Win.UltraWinSchedule.WeekView.DayUIElement)
			{
                Infragistics.Win.UltraWinSchedule.Day day = drawParams.Element.GetContext(typeof(Infragistics.Win.UltraWinSchedule.Day)) as Infragistics.Win.UltraWinSchedule.Day;

				#region Background
				if ((drawParams.DrawPhase & Infragistics.Win.DrawPhase.PreDrawBackground) == Infragistics.Win.DrawPhase.PreDrawBackground)
				{
					if (day.Selected)
					{
						drawParams.Graphics.FillRectangle(daySelectedBrush, rect);
					}
                    else 
                    {
                        drawParams.Graphics.FillRectangle(dayBackgroundBrush, rect);
                    }
				}
				#endregion		// Background
                #region Foreground
                else
                {
                    // Selection takes priority over today for the outline.
                    if (day.Selected)
                    {
						drawParams.Graphics.DrawRectangle(selectedPen, rect.X, rect.Y, rect.Width-1, rect.Height-1);
					}
                    else if (day.Date == DateTime.Now.Date)
                    {
						drawParams.Graphics.DrawRectangle(todayPen, rect.X, rect.Y, rect.Width-1, rect.Height-1);
					}
					else
					{
						drawParams.Graphics.DrawLine(borderPen, rect.Right-1, rect.Top, rect.Right-1, rect.Bottom);
					}
				}
				#endregion		// Forground

                return true;
			}

			#endregion	// DayUIElement

			#region DayNumberUIElement

			if (drawParams.Element is Infragistics.Win.UltraWinSchedule.WeekView.DayNumberUIElement)
			{
				Infragistics.Win.UltraWinSchedule.Day day = drawParams.Element.GetContext( typeof(Infragistics.Win.UltraWinSchedule.Day) ) as Infragistics.Win.UltraWinSchedule.Day;

				// For the header image today takes priority over selection. The image uses the
				// element rect as given, without the enlargement used in the single-month view.
				if (day.Date == DateTime.Now.Date)
                {
                    drawParams.DrawImage(WeekView.dayHeaderToday, rect, true, WeekView.tileAttributes);
                }
                else if (day.Selected)
                {
                    drawParams.DrawImage(WeekView.dayHeaderSelected, rect, true, WeekView.tileAttributes);
                }
                else
                {
                    drawParams.DrawImage(WeekView.dayHeader, rect, true, WeekView.tileAttributes);
                }

				rect.Width -=8;

				// Uses the current culture, e.g. "Monday, March 4", drawn into the rect after it
				// has been narrowed by 8 px.
				drawParams.Graphics.DrawString(day.Date.ToString("dddd, MMMM d"), drawParams.Font, Brushes.Black, rect,WeekView.format);
				return true;
			}
			#endregion // DayNumberUIElement

            if (drawParams.Element is SingleDayAppointmentUIElement)
            {
				AppointmentFilter.DrawWeekAppointmentStyle(ref drawParams);

				return true;
            }

			// Multi-day appointments use the same week style as single-day ones, and no start or
			// end flags are passed.
			if (drawParams.Element is MultiDayAppointmentUIElement)
			{
				AppointmentFilter.DrawWeekAppointmentStyle(ref drawParams);
				return true;
			}
			#region Default Drawing
			return base.DrawElement(drawPhase, ref drawParams, appointment, rect);
			#endregion	// Default Drawing
		}


		private void LoadImages()
		{
			// Resources are read from the assembly containing SingleMonthView.
			// GetManifestResourceStream returns null for an unknown name, and the Bitmap
			// constructor then throws.
			dayHeader = new System.Drawing.Bitmap(
				System.Reflection.Assembly.GetAssembly(typeof(SingleMonthView)).
				GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.SingleMonthView.MonthDateBg.png")
				);
			dayHeaderSelected = new System.Drawing.Bitmap(
				System.Reflection.Assembly.GetAssembly(typeof(SingleMonthView)).
				GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.SingleMonthView.MonthDateBgSelected.png")
				);
			dayHeaderToday = new System.Drawing.Bitmap(
				System.Reflection.Assembly.GetAssembly(typeof(SingleMonthView)).
				GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.SingleMonthView.MonthDateBgToday.png")
				);
			overflow = new System.Drawing.Bitmap(
				System.Reflection.Assembly.GetAssembly(typeof(SingleMonthView)).
				GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.Overflow.png")
				);
		}	
	}
}
