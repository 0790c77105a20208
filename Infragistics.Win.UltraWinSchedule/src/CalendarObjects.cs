using System;
using System.Collections;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>A date of the calendar: whether it is selected, and the appointments and holidays on it.</summary>
	public class Day : SubObjectBase, ISelectableItem
	{
		readonly UltraCalendarInfo calendarInfo;
		readonly DateTime date;

		internal Day(UltraCalendarInfo calendarInfo, DateTime date)
		{
			this.calendarInfo = calendarInfo;
			this.date = date;
		}

		public UltraCalendarInfo CalendarInfo { get { return calendarInfo; } }
		public DateTime Date { get { return date; } }
		public DayOfWeek DayOfWeek { get { return calendarInfo.DaysOfWeek[date.DayOfWeek]; } }
		public Month Month { get { return new Month(date.Year, date.Month); } }
		public Week Week { get { return calendarInfo.GetWeek(date); } }
		public bool Enabled { get { return calendarInfo.IsDateEnabled(date); } }
		/// <summary>Whether this is the calendar's active day.</summary>
		public bool Activated { get { return calendarInfo.ActiveDay == this; } }

		/// <summary>Whether a selected date range holds the day; setting it adds or removes the day from the selection.</summary>
		public bool Selected
		{
			get { return calendarInfo.SelectedDateRanges.Contains(date); }
			set
			{
				if (value == Selected) return;
				if (value) calendarInfo.SelectedDateRanges.Add(date);
				else calendarInfo.SelectedDateRanges.Remove(date);
			}
		}

		public bool HasActivity { get { return calendarInfo.DoesDateRangeHaveActivity(date, date, false); } }
		public AppointmentsSubsetCollection Appointments { get { return calendarInfo.GetAppointmentsInRange(date, date); } }

		bool ISelectableItem.IsSelected { get { return Selected; } }
		bool ISelectableItem.IsSelectable { get { return calendarInfo.IsDateSelectable(date); } }
		bool ISelectableItem.IsDraggable { get { return false; } }
		bool ISelectableItem.IsTabStop { get { return true; } }

		public override string ToString() { return date.ToShortDateString(); }
	}

	/// <summary>The week that holds a date, from the culture's first day of the week; it is selected when all its
	/// days are.</summary>
	public class Week : ISelectableItem
	{
		readonly UltraCalendarInfo calendarInfo;
		readonly DateTime firstDate;

		internal Week(UltraCalendarInfo calendarInfo, DateTime date)
		{
			this.calendarInfo = calendarInfo;
			System.DayOfWeek first = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
			date = date.Date;
			firstDate = date.AddDays(-(((int)date.DayOfWeek - (int)first + 7) % 7));
		}

		public DateTime FirstDate { get { return firstDate; } }
		public DateTime LastDate { get { return firstDate.AddDays(6); } }
		/// <summary>The year the week counts in: that of its last day.</summary>
		public Year Year { get { return new Year(LastDate.Year); } }
		public int WeekNumber { get { return NumberOf(LastDate); } }

		internal static int NumberOf(DateTime date)
		{
			System.Globalization.DateTimeFormatInfo f = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
			return f.Calendar.GetWeekOfYear(date, System.Globalization.CalendarWeekRule.FirstDay, f.FirstDayOfWeek);
		}

		bool ISelectableItem.IsSelected
		{
			get
			{
				for (int i = 0; i < 7; i++) if (!calendarInfo.SelectedDateRanges.Contains(firstDate.AddDays(i))) return false;
				return true;
			}
		}
		bool ISelectableItem.IsSelectable { get { return true; } }
		bool ISelectableItem.IsDraggable { get { return false; } }
		bool ISelectableItem.IsTabStop { get { return false; } }
	}

	/// <summary>A month; selectable as a whole where a view allows month selection.</summary>
	public class Month : ISelectableItem
	{
		internal Month(int year, int month) { Year = new Year(year); MonthNumber = month; }
		bool ISelectableItem.IsSelected { get { return false; } }
		bool ISelectableItem.IsSelectable { get { return false; } }
		bool ISelectableItem.IsDraggable { get { return false; } }
		bool ISelectableItem.IsTabStop { get { return false; } }
		public Year Year { get; private set; }
		public int MonthNumber { get; private set; }
		public int DaysInMonth { get { return DateTime.DaysInMonth(Year.YearNumber, MonthNumber); } }
	}

	public class Year
	{
		internal Year(int year) { YearNumber = year; }
		public int YearNumber { get; private set; }
	}

	/// <summary>Days in order, as a date range lists them.</summary>
	public class DaysCollection : IEnumerable
	{
		readonly ArrayList list = new ArrayList();

		public DaysCollection(UltraCalendarInfo calendarInfo) { }

		internal int Add(Day day) { return list.Add(day); }
		public int Count { get { return list.Count; } }
		public Day this[int index] { get { return (Day)list[index]; } }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	/// <summary>A named span of dates shown by the views.</summary>
	public class Holiday : SubObjectBase, ISelectableItem
	{
		readonly AppearanceHolder appearanceHolder = new AppearanceHolder();

		public Holiday(DateTime startDate, DateTime endDate, string name)
		{
			StartDate = startDate.Date; EndDate = endDate.Date; Name = name; Visible = true;
		}

		public string Name { get; set; }
		public DateTime StartDate { get; set; }
		public DateTime EndDate { get; set; }
		public bool Visible { get; set; }
		public bool Selected { get; set; }
		public AppearanceBase Appearance { get { return appearanceHolder.Appearance; } set { appearanceHolder.Appearance = value; } }
		public bool HasAppearance { get { return appearanceHolder.HasAppearance; } }

		bool ISelectableItem.IsSelected { get { return Selected; } }
		bool ISelectableItem.IsSelectable { get { return Visible; } }
		bool ISelectableItem.IsDraggable { get { return false; } }
		bool ISelectableItem.IsTabStop { get { return true; } }
	}

	public class HolidaysCollection : CollectionBase
	{
		public int Add(Holiday holiday) { return List.Add(holiday); }
		public Holiday this[int index] { get { return (Holiday)List[index]; } }
	}

	/// <summary>Selected items of one kind, told to the calendar when they change.</summary>
	public abstract class SelectedItemsCollection : CollectionBase
	{
		public bool Exists(object item) { return List.Contains(item); }
		public bool Contains(object item) { return List.Contains(item); }
	}

	public class SelectedNotesCollection : SelectedItemsCollection
	{
		public void Add(Note note) { if (!Exists(note)) List.Add(note); }
		public void Remove(Note note) { List.Remove(note); }
	}

	public class SelectedHolidaysCollection : SelectedItemsCollection
	{
		public void Add(Holiday holiday) { if (!Exists(holiday)) { List.Add(holiday); holiday.Selected = true; } }
		public void Remove(Holiday holiday) { if (Exists(holiday)) { List.Remove(holiday); holiday.Selected = false; } }
		protected override void OnClear() { foreach (Holiday h in InnerList) h.Selected = false; }
	}

	/// <summary>The selected appointments; each change raises the calendar's Before (cancelable) and After
	/// selected appointments events.</summary>
	public class SelectedAppointmentsCollection : SelectedItemsCollection
	{
		readonly UltraCalendarInfo calendarInfo;

		internal SelectedAppointmentsCollection(UltraCalendarInfo calendarInfo) { this.calendarInfo = calendarInfo; }

		public Appointment this[int index] { get { return (Appointment)List[index]; } }

		bool Change(Action<ArrayList> change)
		{
			SelectedAppointmentsCollection proposed = new SelectedAppointmentsCollection(calendarInfo);
			proposed.InnerList.AddRange(InnerList);
			change(proposed.InnerList);
			if (proposed.Count == Count && Equal(proposed)) return false;
			BeforeSelectedAppointmentsEventArgs e = new BeforeSelectedAppointmentsEventArgs(proposed);
			calendarInfo.FireBeforeSelectedAppointmentsChange(e);
			if (e.Cancel) return false;
			InnerList.Clear();
			InnerList.AddRange(proposed.InnerList);
			calendarInfo.FireAfterSelectedAppointmentsChange();
			return true;
		}

		bool Equal(SelectedAppointmentsCollection other)
		{
			for (int i = 0; i < Count; i++) if (other.InnerList[i] != InnerList[i]) return false;
			return true;
		}

		public void Add(Appointment appointment) { Change(l => { if (!l.Contains(appointment)) l.Add(appointment); }); }
		public void Remove(Appointment appointment) { Change(l => l.Remove(appointment)); }
		public new void Clear() { Change(l => l.Clear()); }

		public Appointment[] All { get { return SelectedAppointmentsArray; } }
		public Appointment[] SelectedAppointmentsArray { get { return (Appointment[])InnerList.ToArray(typeof(Appointment)); } }
		public void CopyTo(Appointment[] array, int index) { InnerList.CopyTo(array, index); }
	}

	/// <summary>The selected ranges of dates; each change raises the calendar's Before (cancelable, the handler may
	/// change the new ranges) and After selected date range events.</summary>
	public class SelectedDateRanges : IEnumerable
	{
		readonly UltraCalendarInfo calendarInfo;
		readonly ArrayList ranges = new ArrayList();
		int changes;

		internal SelectedDateRanges(UltraCalendarInfo calendarInfo) { this.calendarInfo = calendarInfo; }

		public int Count { get { return ranges.Count; } }
		public DateRange this[int index] { get { return (DateRange)ranges[index]; } }
		public IEnumerator GetEnumerator() { return ranges.GetEnumerator(); }

		internal bool Contains(DateTime date)
		{
			foreach (DateRange r in ranges) if (r.IsDateInRange(date)) return true;
			return false;
		}

		public bool Exists(DateTime date) { return Contains(date); }

		/// <summary>A copy of the ranges, not tied to the calendar's selection.</summary>
		public SelectedDateRanges CreateSnapShot()
		{
			SelectedDateRanges s = new SelectedDateRanges(calendarInfo);
			foreach (DateRange r in ranges) s.ranges.Add(new DateRange(calendarInfo, r.StartDate, r.EndDate));
			return s;
		}

		public DateRange Add(DateTime date) { return Add(date, date); }
		/// <summary>Adds the range of the date and the days after it (days counted from the date, 0 for the date alone).</summary>
		public DateRange Add(DateTime startDate, int days) { return Add(startDate, startDate.AddDays(days)); }

		public DateRange Add(DateTime startDate, DateTime endDate)
		{
			DateRange added = null;
			Apply(s => { added = new DateRange(calendarInfo, startDate, endDate); s.ranges.Add(added); });
			return added;
		}

		/// <summary>Takes the date out of the selection, splitting the range that holds it.</summary>
		public void Remove(DateTime date)
		{
			date = date.Date;
			Apply(s =>
			{
				foreach (DateRange r in s.ranges.ToArray())
				{
					if (!r.IsDateInRange(date)) continue;
					s.ranges.Remove(r);
					if (r.StartDate < date) s.ranges.Add(new DateRange(calendarInfo, r.StartDate, date.AddDays(-1)));
					if (r.EndDate > date) s.ranges.Add(new DateRange(calendarInfo, date.AddDays(1), r.EndDate));
				}
			});
		}

		public void Remove(DateRange range) { Apply(s => s.ranges.Remove(s.Find(range))); }

		DateRange Find(DateRange range)
		{
			foreach (DateRange r in ranges) if (r.StartDate == range.StartDate && r.EndDate == range.EndDate) return r;
			return null;
		}

		public void Clear() { Apply(s => s.ranges.Clear()); }

		/// <summary>Makes the range from start to end the whole selection, as one change.</summary>
		internal void SetRange(DateTime startDate, DateTime endDate) { Apply(s => { s.ranges.Clear(); s.ranges.Add(new DateRange(calendarInfo, startDate, endDate)); }); }

		/// <summary>Makes the snapshot the selection, as a change made by the user.</summary>
		public void ApplySelectionChange(SelectedDateRanges newRanges) { Apply(s => { s.ranges.Clear(); s.ranges.AddRange(newRanges.ranges); }); }

		void Apply(Action<SelectedDateRanges> change)
		{
			SelectedDateRanges proposed = CreateSnapShot();
			change(proposed);
			BeforeSelectedDateRangeChangeEventArgs e = new BeforeSelectedDateRangeChangeEventArgs(proposed, false, false);
			int changesBefore = changes;
			calendarInfo.FireBeforeSelectedDateRangeChange(e);
			// A change a Before handler made to the selection (raising the events again) stands in place of this one.
			if (e.Cancel || changes != changesBefore) return;
			ranges.Clear();
			ranges.AddRange(proposed.ranges);
			changes++;
			calendarInfo.FireAfterSelectedDateRangeChange();
		}
	}

	/// <summary>The seven days of the week of a calendar, by System.DayOfWeek.</summary>
	public class DaysOfWeekCollection : IEnumerable
	{
		readonly DayOfWeek[] days = new DayOfWeek[7];

		internal DaysOfWeekCollection(UltraCalendarInfo calendarInfo)
		{
			for (int i = 0; i < 7; i++) days[i] = new DayOfWeek(calendarInfo, (System.DayOfWeek)i);
		}

		public DayOfWeek this[System.DayOfWeek day] { get { return days[(int)day]; } }
		public IEnumerator GetEnumerator() { return days.GetEnumerator(); }

		/// <summary>The first visible day of the week, from the culture's first day.</summary>
		public DayOfWeek GetFirstVisibleDay()
		{
			System.DayOfWeek first = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
			for (int i = 0; i < 7; i++)
			{
				DayOfWeek d = days[((int)first + i) % 7];
				if (d.Visible) return d;
			}
			return null;
		}

		/// <summary>The next visible day of the week after the one given.</summary>
		public DayOfWeek GetNextVisibleDay(System.DayOfWeek day)
		{
			for (int i = 1; i <= 7; i++)
			{
				DayOfWeek d = days[((int)day + i) % 7];
				if (d.Visible) return d;
			}
			return null;
		}
	}
}
