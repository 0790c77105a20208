/*
 * A draw filter for the multi-month calendar that takes over each day cell's painting. It fills
 * the cell for a selected date or for today, then draws the day number, in bold when the day has
 * an appointment on a checked calendar. Numbers are right-aligned against the width of "18", which
 * is measured once and cached.
 */
using System;
using System.Drawing;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;

namespace Renrero.Shared.CalendarAgent.Filters
{
	/// <summary>
	/// Summary description for MultiMonthView.
	/// </summary>
	public class MultiMonthView : ICFilter, IUIElementDrawFilter
	{
		Font dayFont;
		Font activityFont;

		/// <summary>
		/// Set only in the constructor, so the today fill keeps marking the date on which the
		/// filter was created.
		/// </summary>
		DateTime today;

		SolidBrush selectedBrush;
		SolidBrush todayBrush;
		
		/// <summary>
		/// 0 means not yet measured, so a measured width of 0 is measured again on the next call.
		/// </summary>
		int dateTextWidth = 0;

		public MultiMonthView()
		{
			today = DateTime.Now.Date;

			selectedBrush = new SolidBrush( Color.FromArgb( 255, 246, 211 ) );
			todayBrush = new SolidBrush( Color.FromArgb (175, 213, 251) );
			dayFont = new Font("Verdana",7);
			activityFont = new Font("Verdana",7,FontStyle.Bold);
		}

		int GetDateTextWidth(Graphics dc)
		{
			if ( dateTextWidth == 0 )
			{
				// Measured with the regular font and reused for every later cell and Graphics.
				dateTextWidth = (int)dc.MeasureString("18",dayFont).Width;
			}
			return dateTextWidth;
		}

		public Infragistics.Win.DrawPhase GetPhasesToFilter( ref UIElementDrawParams drawParams)
		{
			if ( drawParams.Element is Infragistics.Win.UltraWinSchedule.MonthViewMulti.DayUIElement )
			{
				return DrawPhase.BeforeDrawElement;
			}

			return DrawPhase.None;
		}

		public bool DrawElement( DrawPhase drawPhase, ref UIElementDrawParams drawParams )
		{
			if ( drawParams.Element is Infragistics.Win.UltraWinSchedule.MonthViewMulti.DayUIElement)
			{
				Rectangle rect = drawParams.Element.Rect;

				// Every multi-month day element is assumed to carry a Day context.
				Day d = drawParams.Element.GetContext( typeof( Day ) ) as Day;

				if (d.Selected)
				{
					drawParams.Graphics.FillRectangle(selectedBrush,rect);
				}
				else if (d.Date.Date == today)
				{
					drawParams.Graphics.FillRectangle(todayBrush,rect);
				}


				string day = d.Date.Day.ToString();

				Font font = dayFont;
				bool hasActivity = false;
				// HasActivity is checked first, and the loop stops at the first appointment whose
				// calendar is checked.
				if ( d.HasActivity )
				{
					foreach( Appointment appointment in d.Appointments )
					{
						if (appointment.Calendar.Checked)
						{
							hasActivity = true;
							break;
						}
					}
				}
				if (hasActivity)
				{
					font = activityFont;
				}

				int dayWidth = (int)drawParams.Graphics.MeasureString(day,font).Width;

				// Right-alignment example: if "18" is 14 px and "5" is 8 px, startLoc is left + 6.
				// A bold number wider than "18" would start left of the cell and is clamped to its
				// left edge.
				int startLoc = rect.Left + this.GetDateTextWidth(drawParams.Graphics) - dayWidth;

				if ( startLoc < rect.Left )
				{
					startLoc = rect.Left;
				}

				drawParams.Graphics.DrawString(day,font,Brushes.Black,new Rectangle(startLoc,rect.Top,rect.Width,rect.Height));

			}

			// True means the default painting of the day cell is skipped in BeforeDrawElement, so
			// only this drawing shows.
			return true;
		}
	}
}
