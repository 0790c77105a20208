/*
 * Holds thirteen shared appearance slots, one for each Index value before Count, each kept in an
 * AppearanceHolder that is made only when a slot is first read or written. Every holder uses the
 * lazily built Appearances collection and one shared change handler. A change in any of them
 * therefore reaches listeners as a CalendarLookChanged event tagged as an Appearance change. Views
 * call ResolveDayAppearance while painting a day. It merges only the slots that hold an
 * appearance, in a fixed order, into the caller's appearance data and requested flags.
 */
using System;
using System.ComponentModel;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule
{
	public delegate void CalendarLookChangedEventHandler(object sender, CalendarLookChangedEventArgs e);

	/// <summary>
	/// The appearances the schedule's views share: of days (active, selected, today, with activity), headers,
	/// appointments, all-day events and holidays. A change of any of them raises CalendarLookChanged, and the
	/// views repaint.
	/// </summary>
	[ToolboxItem(true)]
	public class UltraCalendarLook : Component
	{
		/// <summary>
		/// Count stays last, so its value is the number of slots and sizes the holders array; a new
		/// slot must be added before it.
		/// </summary>
		enum Index
		{
			ActiveDay, AllDayEvent, Appointment, Day, DayHeader, DayOfWeekHeader, DayWithActivity, Holiday, MonthHeader,
			SelectedAppointment, SelectedDay, SelectedHoliday, Today, Count
		}

		/// <summary>
		/// Entries stay null until Holder fills them, so an appearance that is never touched costs
		/// nothing and reads as absent in Has.
		/// </summary>
		readonly AppearanceHolder[] holders = new AppearanceHolder[(int)Index.Count];
		AppearancesCollection appearances;
		/// <summary>
		/// Built once on the first holder and reused for the rest, so every holder reports through
		/// the same OnChanged.
		/// </summary>
		PropChangeEventHandler handler;

		public UltraCalendarLook() { }
		/// <summary>
		/// Registers the component with its designer or form container, which then owns its
		/// disposal.
		/// </summary>
		public UltraCalendarLook(IContainer container) : this() { container.Add(this); }

		public event CalendarLookChangedEventHandler CalendarLookChanged;

		public AppearancesCollection Appearances { get { return appearances ?? (appearances = new AppearancesCollection()); } }
		public Infragistics.Win.UltraWinScrollBar.ScrollBarLook ScrollBarLook { get; set; } = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();

		void OnChanged(PropChangeInfo p)
		{
			CalendarLookChangedEventHandler h = CalendarLookChanged;
			// The holder's change info is nested inside a new one naming this look and the
			// Appearance property, so a listener sees one property id whichever slot changed.
			if (h != null) h(this, new CalendarLookChangedEventArgs(new PropChangeInfo(this, PropertyIds.Appearance, p)));
		}

		AppearanceHolder Holder(Index i)
		{
			// Lazily creates the holder and hooks it to the shared collection and handler; a
			// getter call alone is enough to create it.
			if (holders[(int)i] == null)
			{
				AppearanceHolder h = new AppearanceHolder();
				h.Collection = Appearances;
				// The handler field is assigned inside the expression on first use, so later
				// holders subscribe the same delegate instance.
				h.SubObjectPropChanged += handler ?? (handler = new PropChangeEventHandler(OnChanged));
				holders[(int)i] = h;
			}
			return holders[(int)i];
		}

		AppearanceBase Get(Index i) { return Holder(i).Appearance; }
		void Set(Index i, AppearanceBase value) { Holder(i).Appearance = value; }
		/// <summary>
		/// Unlike Get, this never creates a holder: an untouched slot answers false without
		/// allocating.
		/// </summary>
		bool Has(Index i) { return holders[(int)i] != null && holders[(int)i].HasAppearance; }

		public AppearanceBase ActiveDayAppearance { get { return Get(Index.ActiveDay); } set { Set(Index.ActiveDay, value); } }
		public AppearanceBase AllDayEventAppearance { get { return Get(Index.AllDayEvent); } set { Set(Index.AllDayEvent, value); } }
		public AppearanceBase AppointmentAppearance { get { return Get(Index.Appointment); } set { Set(Index.Appointment, value); } }
		public AppearanceBase DayAppearance { get { return Get(Index.Day); } set { Set(Index.Day, value); } }
		public AppearanceBase DayHeaderAppearance { get { return Get(Index.DayHeader); } set { Set(Index.DayHeader, value); } }
		public AppearanceBase DayOfWeekHeaderAppearance { get { return Get(Index.DayOfWeekHeader); } set { Set(Index.DayOfWeekHeader, value); } }
		public AppearanceBase DayWithActivityAppearance { get { return Get(Index.DayWithActivity); } set { Set(Index.DayWithActivity, value); } }
		public AppearanceBase HolidayAppearance { get { return Get(Index.Holiday); } set { Set(Index.Holiday, value); } }
		public AppearanceBase MonthHeaderAppearance { get { return Get(Index.MonthHeader); } set { Set(Index.MonthHeader, value); } }
		public AppearanceBase SelectedAppointmentAppearance { get { return Get(Index.SelectedAppointment); } set { Set(Index.SelectedAppointment, value); } }
		public AppearanceBase SelectedDayAppearance { get { return Get(Index.SelectedDay); } set { Set(Index.SelectedDay, value); } }
		public AppearanceBase SelectedHolidayAppearance { get { return Get(Index.SelectedHoliday); } set { Set(Index.SelectedHoliday, value); } }
		public AppearanceBase TodayAppearance { get { return Get(Index.Today); } set { Set(Index.Today, value); } }

		public bool HasAllDayEventAppearance { get { return Has(Index.AllDayEvent); } }
		public bool HasAppointmentAppearance { get { return Has(Index.Appointment); } }
		public bool HasDayHeaderAppearance { get { return Has(Index.DayHeader); } }
		public bool HasHolidayAppearance { get { return Has(Index.Holiday); } }
		public bool HasSelectedAppointmentAppearance { get { return Has(Index.SelectedAppointment); } }
		public bool HasSelectedHolidayAppearance { get { return Has(Index.SelectedHoliday); } }

		void Merge(Index i, ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			// Slots with no appearance are skipped, so the caller's data and requested flags are
			// left untouched for them.
			if (Has(i)) holders[(int)i].Appearance.MergeData(ref appearance, ref requestedProps);
		}

		/// <summary>Weeks have no appearances of their own in this build: the day appearances stand.</summary>
		public void ResolveWeekAppearance(int weekNumber, int year, ref AppearanceData appearance, ref AppearancePropFlags requestedProps) { }

		/// <summary>Merges the day's appearances, the most specific first: selected, active, today, with activity,
		/// then the plain day appearance.</summary>
		public void ResolveDayAppearance(DateTime date, ref AppearanceData appearance, ref AppearancePropFlags requestedProps,
			bool isSelected, bool isActiveDay, bool hasActivity, bool isAlternateMonth, UltraCalendarInfo calendarInfo, bool isTrailingDay)
		{
			// Flags are checked independently, so a selected active day that is also today merges
			// all of these slots in this order before the plain Day slot.
			if (isSelected) Merge(Index.SelectedDay, ref appearance, ref requestedProps);
			if (isActiveDay) Merge(Index.ActiveDay, ref appearance, ref requestedProps);
			// Compares against the system clock's current date; the time part of the argument is
			// dropped first.
			if (date.Date == DateTime.Today) Merge(Index.Today, ref appearance, ref requestedProps);
			if (hasActivity) Merge(Index.DayWithActivity, ref appearance, ref requestedProps);
			Merge(Index.Day, ref appearance, ref requestedProps);
		}
	}
}
