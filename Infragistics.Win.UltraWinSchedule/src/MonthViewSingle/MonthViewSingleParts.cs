using System;
using System.Drawing;

namespace Infragistics.Win.UltraWinSchedule.MonthViewSingle
{
	public partial class DayUIElement
	{
		Rectangle multiDayActivityAreaFor;

		public DayUIElement(UIElement parent, int visiblePosition, DateTime date) : base(parent)
		{
			InitDate(visiblePosition, date);
		}

		/// <summary>Binds the element to another date (reused at another place); its activity area starts afresh.</summary>
		internal void InitDate(int visiblePosition, DateTime date)
		{
			if (date.Date != this.date) day = null;
			if (Control != null) day = ((UltraMonthViewSingle)Control).CalendarInfo.GetDay(date, true);
			this.visiblePosition = visiblePosition;
			this.date = date.Date;
			multiDayActivityAreaFor = Rectangle.Empty;
			moreActivityIndicatorVisible = false;
		}

		/// <summary>The part of the day below its number not yet taken by activities; the week's bars across days
		/// take their rows from it first, then the day's own appointments.</summary>
		internal Rectangle MultiDayActivityArea
		{
			get
			{
				if (multiDayActivityAreaFor != Rect)
				{
					multiDayActivityAreaFor = Rect;
					Rectangle inside = RectInsideBorders;
					int top = inside.Top + ((UltraMonthViewSingle)Control).GetDayNumberBorderPaddingConst() + 13;
					multiDayActivityArea = new Rectangle(inside.Left, top, inside.Width, Math.Max(0, inside.Bottom - top));
					usedMultiDaySlots = 0;
				}
				return multiDayActivityArea;
			}
		}

		/// <summary>Takes a row of the height off the top of the activity area.</summary>
		internal void DecreaseMultiDayActivityAreaHeight(int height)
		{
			Rectangle area = MultiDayActivityArea;
			height = Math.Min(height, area.Height);
			multiDayActivityArea = new Rectangle(area.Left, area.Top + height, area.Width, area.Height - height);
			usedMultiDaySlots++;
		}

		/// <summary>The holidays that take in the day, at the top of its free area before its own appointments; one
		/// of several days shows here as its piece for this day.</summary>
		void AddHolidayUIElements()
		{
			UltraMonthViewSingle monthView = (UltraMonthViewSingle)Control;
			if (monthView.ActivityDisplayStyle == ActivityDisplayStyleEnum.None) return;
			foreach (Holiday holiday in monthView.CalendarInfo.Holidays)
			{
				if (!holiday.Visible || date < holiday.StartDate.Date || date > holiday.EndDate.Date) continue;
				int height = monthView.GetHolidayRectHeight(holiday);
				if (MultiDayActivityArea.Height < height) { ((WeekUIElement)Parent).AddMoreActivityUIElement(this); return; }
				UIElement element = monthView.IsMultiDayHoliday(holiday)
					? (UIElement)new MultiDayHolidayUIElement(this, holiday, date == holiday.StartDate.Date, date == holiday.EndDate.Date)
					: new SingleDayHolidayUIElement(this, holiday);
				Rectangle rect = new Rectangle(MultiDayActivityArea.Location, new Size(MultiDayActivityArea.Width, height));
				rect.Inflate(-monthView.GetDefaultPaddingConst(), 0);
				element.Rect = rect;
				ChildElements.Add(element);
				DecreaseMultiDayActivityAreaHeight(height + monthView.GetInterActivityPaddingConst());
			}
		}
	}

	public partial class DayOfWeekHeaderAreaUIElement
	{
		/// <summary>One header per column of the weeks below, from the first day of the week; with the weekend
		/// compressed (weeks from Monday) Saturday's header stands for Sunday too.</summary>
		void AddDayOfWeekHeaderUIElements()
		{
			UltraMonthViewSingle monthView = (UltraMonthViewSingle)Control;
			Rectangle inside = RectInsideBorders;
			int left = inside.Left + (monthView.WeekNumbersVisible ? monthView.GetPreWeekAreaWidth() : 0);
			int width = inside.Right - left, headers = monthView.GetNumberOfVisibleHeaders();
			int itemWidth = (width * 10 / headers) / 10;
			DateTime date = monthView.GetFirstVisibleDayAsDateTime();
			for (int i = 0; i < headers; i++, date = date.AddDays(1))
			{
				if (i == headers - 1) itemWidth = inside.Right - left;
				DayOfWeek dayOfWeek = monthView.CalendarInfo.DaysOfWeek[date.DayOfWeek];
				DayOfWeekHeaderUIElement header = new DayOfWeekHeaderUIElement(this, ref dayOfWeek, i);
				header.Rect = new Rectangle(left, inside.Top, itemWidth, inside.Height);
				ChildElements.Add(header);
				left += itemWidth;
			}
		}
	}

	/// <summary>The bell of an appointment that has a reminder.</summary>
	public class AppointmentReminderUIElement : ImageUIElement
	{
		static Image bell;

		public AppointmentReminderUIElement(UIElement parent, Appointment appointment) : base(parent, Bell)
		{
			PrimaryContext = appointment;
		}

		static Image Bell
		{
			get
			{
				if (bell == null)
					using (System.IO.Stream s = typeof(UltraDayView).Assembly.GetManifestResourceStream("Infragistics.Win.UltraWinSchedule.bell.ico"))
					using (Icon icon = new Icon(s))
						bell = icon.ToBitmap();
				return bell;
			}
		}
	}
}
