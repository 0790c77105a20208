/*
 * Holds the day view's model objects. VisibleDaysCollection keeps up to seven shown days, one per
 * date, sorted ascending. TimeSlotsCollection cuts a day into slots of one interval.
 * SelectedTimeSlotRange keeps a slot selection in the direction the user made it and reports it in
 * order, aligned to whole slots. Resize and drag data record each appointment's original times
 * when the gesture begins. The key mappings tie keys and day view states to actions. Changes are
 * reported through NotifyPropChange and through SubObjectPropChangeHandler, which is hooked to
 * each slot and appearance holder.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule
{
	public enum ClosestDayToReturn { Forward, Backward }

	/// <summary>A day shown by a day view.</summary>
	public class VisibleDay : SubObjectBase, ISelectableItem
	{
		readonly UltraDayView dayView;
		readonly Day day;

		internal VisibleDay(UltraDayView dayView, Day day)
		{
			this.dayView = dayView;
			this.day = day;
		}

		public Day Day { get { return day; } }
		public DateTime Date { get { return day.Date; } }

		/// <summary>
		/// Selection is not stored on the day itself. The day asks the day view's
		/// SelectedVisibleDays whether it holds this object, so it always follows that collection.
		/// </summary>
		bool ISelectableItem.IsSelected { get { return dayView.SelectedVisibleDays.Contains(this); } }
		bool ISelectableItem.IsSelectable { get { return true; } }
		bool ISelectableItem.IsDraggable { get { return false; } }
		bool ISelectableItem.IsTabStop { get { return true; } }
	}

	/// <summary>The days a day view shows, in order (at most MAX_VISIBLE_DAYS).</summary>
	public class VisibleDaysCollection : SubObjectsCollectionBase
	{
		/// <summary>
		/// Add stops taking days once this many are held, and extra days are dropped without an
		/// error.
		/// </summary>
		public const int MAX_VISIBLE_DAYS = 7;
		readonly UltraDayView dayView;

		public VisibleDaysCollection(UltraDayView dayView) { this.dayView = dayView; }

		public override bool IsReadOnly { get { return false; } }
		protected override object[] CreateArray() { return new VisibleDay[Count]; }

		public VisibleDay this[int index] { get { return (VisibleDay)GetItem(index); } }

		/// <summary>The visible day of the date, or null.</summary>
		public VisibleDay this[DateTime date]
		{
			get
			{
				// Only the Date parts are compared, so any time of day on the argument is ignored.
				// This is a linear scan that returns null when the date is not shown.
				foreach (VisibleDay d in List) if (d.Date == date.Date) return d;
				return null;
			}
		}

		/// <summary>
		/// Both ends return null on an empty collection rather than throwing.
		/// </summary>
		public VisibleDay FirstVisibleDay { get { return Count == 0 ? null : this[0]; } }
		public VisibleDay LastVisibleDay { get { return Count == 0 ? null : this[Count - 1]; } }

		public VisibleDay Add(DateTime date) { return Add(dayView.CalendarInfo.GetDay(date, true)); }
		public VisibleDay Add(Day day) { return Add(new VisibleDay(dayView, day)); }

		public VisibleDay Add(VisibleDay visibleDay)
		{
			// When the collection is full or the date is already present, the argument is returned
			// without being added and no change is reported. The return value therefore does not
			// tell the caller whether an insert happened.
			if (Count >= MAX_VISIBLE_DAYS || Exists(visibleDay.Date)) return visibleDay;
			int i = 0;
			while (i < Count && this[i].Date < visibleDay.Date) i++;
			// The loop finds the first later date, which keeps the list ascending. For example,
			// adding a day between the second and third of three held days inserts it at index 2.
			InternalInsert(i, visibleDay);
			NotifyPropChange(PropertyIds.VisibleDays);
			return visibleDay;
		}

		public void Clear()
		{
			// Clearing an empty collection sends no VisibleDays notification.
			if (Count == 0) return;
			InternalClear();
			NotifyPropChange(PropertyIds.VisibleDays);
		}

		public bool Exists(DateTime date) { return this[date] != null; }
		/// <summary>
		/// The lookup goes by date, so a different VisibleDay object with the same date gives the
		/// index of the stored one. A null argument gives -1.
		/// </summary>
		public int GetIndexOf(VisibleDay visibleDay) { return visibleDay == null ? -1 : IndexOf(this[visibleDay.Date]); }
		public IEnumerator GetEnumerator() { return All.GetEnumerator(); }
	}

	/// <summary>A time of day of a day view's slots, with its own appearances.</summary>
	public class TimeSlot : SubObjectBase
	{
		readonly UltraDayView dayView;
		readonly int index;
		readonly DateTime startTime;
		readonly int minutes;
		/// <summary>
		/// Appearance holders are created lazily: index 0 is working hours, 1 is non-working hours,
		/// 2 is selected.
		/// </summary>
		readonly AppearanceHolder[] holders = new AppearanceHolder[3];

		internal TimeSlot(UltraDayView dayView, int index, DateTime startTime, int minutes)
		{
			this.dayView = dayView;
			this.index = index;
			this.startTime = startTime;
			this.minutes = minutes;
		}

		public UltraDayView DayView { get { return dayView; } }
		public int Index { get { return index; } }
		/// <summary>The start, as a time of 1/1/0001.</summary>
		public DateTime StartTime { get { return startTime; } }
		/// <summary>The last minute of the slot.</summary>
		public DateTime EndTime { get { return startTime.AddMinutes(minutes - 1); } }
		/// <summary>
		/// Both bounds are inclusive and are read from the day view on each call, so scrolling
		/// changes the result without any update here.
		/// </summary>
		public bool IsVisible { get { return index >= dayView.FirstVisibleTimeSlotIndex && index <= dayView.LastVisibleTimeSlotIndex; } }

		public bool ContainsTime(int hour, int minute)
		{
			// Both values are minutes since midnight, and the slot is half-open. For a 30-minute
			// slot starting at 9:30, s is 570: 9:59 (599) is inside, 10:00 (600) is not.
			int m = hour * 60 + minute, s = startTime.Hour * 60 + startTime.Minute;
			return m >= s && m < s + minutes;
		}

		/// <summary>
		/// date.Date drops any time on the argument before the slot's time of day is added.
		/// </summary>
		public DateTime GetStartDateTimeOnDate(DateTime date) { return date.Date.Add(startTime.TimeOfDay); }
		/// <summary>
		/// This end is exclusive: it is the start of the next slot, unlike EndTime, which is the
		/// slot's last minute. A 30-minute slot at 9:30 ends at 10:00 here but at 9:59 in EndTime.
		/// </summary>
		public DateTime GetEndDateTimeOnDate(DateTime date) { return GetStartDateTimeOnDate(date).AddMinutes(minutes); }

		AppearanceHolder Holder(int i)
		{
			// A new holder is tied to the day view's Appearances collection, and its changes are
			// forwarded through this slot's handler.
			if (holders[i] == null)
			{
				holders[i] = new AppearanceHolder();
				holders[i].Collection = dayView.Appearances;
				holders[i].SubObjectPropChanged += SubObjectPropChangeHandler;
			}
			return holders[i];
		}

		/// <summary>
		/// Unlike the appearance getters, this check never creates a holder, so asking HasXxx costs
		/// nothing.
		/// </summary>
		bool Has(int i) { return holders[i] != null && holders[i].HasAppearance; }

		/// <summary>
		/// Reading an appearance creates its holder, so even a plain read hooks up change
		/// forwarding.
		/// </summary>
		public AppearanceBase WorkingHourAppearance { get { return Holder(0).Appearance; } set { Holder(0).Appearance = value; } }
		public AppearanceBase NonWorkingHourAppearance { get { return Holder(1).Appearance; } set { Holder(1).Appearance = value; } }
		public AppearanceBase SelectedAppearance { get { return Holder(2).Appearance; } set { Holder(2).Appearance = value; } }
		public bool HasWorkingHourAppearance { get { return Has(0); } }
		public bool HasNonWorkingHourAppearance { get { return Has(1); } }
		public bool HasSelectedAppearance { get { return Has(2); } }
	}

	/// <summary>The slots of a day (midnight to midnight) at one interval.</summary>
	public class TimeSlotsCollection : SubObjectsCollectionBase
	{
		readonly TimeSlotInterval interval;

		public TimeSlotsCollection(UltraDayView dayView, TimeSlotInterval interval)
		{
			this.interval = interval;
			// The enum value is the slot length in minutes. The loop stops once a start would
			// reach midnight, so a 15-minute interval gives 96 slots indexed 0 to 95.
			int minutes = (int)interval;
			for (int i = 0; i * minutes < 24 * 60; i++)
			{
				// Starts are times on 1/1/0001, so only their time of day carries meaning.
				TimeSlot slot = new TimeSlot(dayView, i, new DateTime(1, 1, 1).AddMinutes(i * minutes), minutes);
				// Each slot's changes are forwarded, so appearance edits on any slot surface
				// through the collection.
				slot.SubObjectPropChanged += SubObjectPropChangeHandler;
				InternalAdd(slot);
			}
		}

		/// <summary>
		/// The slots are fixed when the collection is built, and it reports itself as read-only.
		/// </summary>
		public override bool IsReadOnly { get { return true; } }
		protected override object[] CreateArray() { return new TimeSlot[Count]; }
		public TimeSlotInterval TimeSlotInterval { get { return interval; } }
		public TimeSlot this[int index] { get { return (TimeSlot)GetItem(index); } }
		public IEnumerator GetEnumerator() { return List.GetEnumerator(); }

		/// <summary>The index of the slot that holds the time of day.</summary>
		public int GetTimeSlotFromTime(DateTime time)
		{
			// The time of day becomes minutes since midnight and is divided by the interval,
			// ignoring the date. With 15 minutes, 13:47 is 827 minutes, giving index 55. The
			// result is capped at the last index.
			return Math.Min(Count - 1, (time.Hour * 60 + time.Minute) / (int)interval);
		}
	}

	/// <summary>
	/// The time slots selected in a day view: from a start to an end date and time, as the user selected them (the
	/// end may come first), and in order (StartDateTime to EndDateTime, whole slots).
	/// </summary>
	public class SelectedTimeSlotRange
	{
		readonly UltraDayView dayView;
		/// <summary>
		/// The two fields hold the user's order. When end is earlier than start, the selection was
		/// made backward.
		/// </summary>
		DateTime start, end;

		public SelectedTimeSlotRange(UltraDayView dayView, DateTime startDateTime, DateTime endDateTime)
		{
			this.dayView = dayView;
			start = startDateTime;
			end = endDateTime;
		}

		public DateTime StartDateTimeAsSelectedByUser { get { return start; } }
		public DateTime EndDateTimeAsSelectedByUser { get { return end; } }

		/// <summary>
		/// The interval is read from the day view on each use, so the aligned values follow any
		/// interval change.
		/// </summary>
		int Minutes { get { return (int)dayView.TimeSlotInterval; } }
		/// <summary>
		/// This rounds down to the slot's start on the same date and drops seconds. With 30
		/// minutes, 10:47 becomes 10:30.
		/// </summary>
		DateTime SlotStart(DateTime t) { return t.Date.AddMinutes((t.Hour * 60 + t.Minute) / Minutes * Minutes); }

		public DateTime StartDateTime
		{
			// In order, the stored start is returned as is. When reversed, the earlier end is
			// aligned instead: start 11:10 and end 9:40 with 30-minute slots give 9:30.
			get { return start <= end ? start : SlotStart(end); }
			// The setter writes whichever field currently holds the earlier point, so the user's
			// direction is kept.
			set { if (start <= end) start = value; else end = value; }
		}

		public DateTime EndDateTime
		{
			// When reversed, the end is the last minute of the start's slot. Start 11:10 with
			// 30-minute slots gives 11:00 plus 29 minutes, which is 11:29.
			get { return start <= end ? end : SlotStart(start).AddMinutes(Minutes - 1); }
			set { if (start <= end) end = value; else start = value; }
		}

		/// <summary>
		/// Only SetRange repaints. The property setters and OffsetStartAndEndDates leave
		/// invalidating to the caller.
		/// </summary>
		public void SetRange(DateTime startDateTime, DateTime endDateTime)
		{
			start = startDateTime;
			end = endDateTime;
			dayView.Invalidate();
		}

		/// <summary>
		/// This index uses the ordered start, while the two AsSelectedByUser indexes use the raw
		/// fields. All of them take only the time of day.
		/// </summary>
		public int StartDateTimeSlotIndex { get { return dayView.TimeSlots.GetTimeSlotFromTime(StartDateTime); } }
		public int StartDateTimeSlotIndexAsSelectedByUser { get { return dayView.TimeSlots.GetTimeSlotFromTime(start); } }
		public int EndDateTimeSlotIndexAsSelectedByUser { get { return dayView.TimeSlots.GetTimeSlotFromTime(end); } }

		/// <summary>
		/// The clone copies the raw fields, so it keeps the selection's direction.
		/// </summary>
		public SelectedTimeSlotRange Clone() { return new SelectedTimeSlotRange(dayView, start, end); }

		/// <summary>
		/// Both ends move by the same amount, which may be fractional, so the direction and length
		/// stay the same.
		/// </summary>
		public void OffsetStartAndEndDates(double days)
		{
			start = start.AddDays(days);
			end = end.AddDays(days);
		}
	}

	/// <summary>The appointment being resized by its top or bottom edge, and where the resize began.</summary>
	internal class AppointmentResizeData
	{
		public Appointment Appointment { get; private set; }
		public bool Resizing { get; private set; }
		public bool ResizingFromBottom { get; private set; }
		public DateTime OriginalAppointmentStartTime { get; private set; }
		public DateTime OriginalAppointmentEndTime { get; private set; }
		public int PivotTimeSlotOverallPosition { get; private set; }
		public int LastTotalTimeSlotsSpanned { get; set; }

		/// <summary>
		/// This records the original times and resets LastTotalTimeSlotsSpanned to 0 before
		/// Resizing becomes true.
		/// </summary>
		public void StartResize(bool fromBottom, Appointment appointment, int pivotTimeSlotOverallPosition)
		{
			Appointment = appointment;
			ResizingFromBottom = fromBottom;
			OriginalAppointmentStartTime = appointment.StartDateTime;
			OriginalAppointmentEndTime = appointment.EndDateTime;
			PivotTimeSlotOverallPosition = pivotTimeSlotOverallPosition;
			LastTotalTimeSlotsSpanned = 0;
			Resizing = true;
		}

		/// <summary>
		/// Only Resizing and Appointment are cleared. The original times and ResizingFromBottom
		/// keep their last values.
		/// </summary>
		public void EndResize()
		{
			Resizing = false;
			Appointment = null;
		}
	}

	/// <summary>Where an appointment was before a drag began, and where the drag last put it.</summary>
	internal class AppointmentInfo
	{
		/// <summary>
		/// This captures the appointment's times and all-day flag once. LastExplicitDate starts as
		/// the start's date.
		/// </summary>
		internal AppointmentInfo(Appointment appointment)
		{
			Appt = appointment;
			OriginalStartDateTime = appointment.StartDateTime;
			OriginalEndDateTime = appointment.EndDateTime;
			OriginalAllDayEvent = appointment.AllDayEvent;
			LastExplicitDate = appointment.StartDateTime.Date;
		}

		public Appointment Appt { get; private set; }
		public DateTime OriginalStartDateTime { get; private set; }
		public DateTime OriginalEndDateTime { get; private set; }
		public bool OriginalAllDayEvent { get; private set; }
		public DateTime LastExplicitDate { get; set; }
		public bool DatesAdjusted { get; set; }
	}

	/// <summary>A drag of the selected appointments: the one under the mouse, where each was, the copies made
	/// when the Control key is held, and the last slot or all-day date reached.</summary>
	internal class AppointmentDragData
	{
		readonly ArrayList infos = new ArrayList();

		/// <summary>
		/// The snapshot is taken of every appointment selected when the drag data is built.
		/// LastAllDayEventAreaDragDate starts at DateTime.MinValue.
		/// </summary>
		internal AppointmentDragData(UltraDayView dayView, Appointment primaryAppointment)
		{
			PrimaryAppointment = primaryAppointment;
			DuplicatedAppointments = new ArrayList();
			LastAllDayEventAreaDragDate = DateTime.MinValue;
			foreach (Appointment a in dayView.CalendarInfo.SelectedAppointments) infos.Add(new AppointmentInfo(a));
		}

		public Appointment PrimaryAppointment { get; private set; }
		public ArrayList DuplicatedAppointments { get; private set; }
		public ArrayList HoldAppointmentInfo { get { return infos; } }
		public DayView.TimeSlotUIElement LastTimeSlot { get; set; }
		public DateTime LastAllDayEventAreaDragDate { get; set; }
		public bool ReceivedInitialTimeSlotDrag { get; set; }

		public AppointmentInfo GetAppointmentInfo(Appointment appointment)
		{
			// The search compares references. An appointment not found gets a new snapshot taken
			// from its current times, and that snapshot is kept for later calls.
			foreach (AppointmentInfo i in infos) if (i.Appt == appointment) return i;
			AppointmentInfo added = new AppointmentInfo(appointment);
			infos.Add(added);
			return added;
		}
	}

	/// <summary>Which day view events are enabled and which are being raised.</summary>
	public class DayViewEventManager : EventManagerBase
	{
		/// <summary>
		/// The base is sized by the number of DayViewEventIds values, and ids are cast to int to
		/// use them. The enum's values must therefore stay consecutive from zero.
		/// </summary>
		internal DayViewEventManager(UltraDayView dayView) : base(Enum.GetValues(typeof(DayViewEventIds)).Length) { }

		/// <summary>An event is raised when it is enabled and not already being raised.</summary>
		public bool CanFireEvent(DayViewEventIds id) { return IsEnabled((int)id) && !InProgress((int)id); }
		public void IncrementInProgress(DayViewEventIds id) { IncrementInProgress((int)id); }
		public void DecrementInProgress(DayViewEventIds id) { DecrementInProgress((int)id); }
	}

	/// <summary>A key of the day view and its action.</summary>
	public class KeyActionMapping : KeyActionMappingBase
	{
		/// <summary>
		/// The state flags are cast to int for the base class, which holds them as plain integers.
		/// </summary>
		public KeyActionMapping(System.Windows.Forms.Keys keyCode, UltraDayViewAction actionCode, UltraDayViewState stateDisallowed, UltraDayViewState stateRequired, SpecialKeys specialKeysDisallowed, SpecialKeys specialKeysRequired)
			: base(keyCode, actionCode, (int)stateDisallowed, (int)stateRequired, specialKeysDisallowed, specialKeysRequired) { }
	}

	/// <summary>The day view's keys: arrows move the selected slot (Shift extends it) or the selected all-day days,
	/// Page Up/Down scroll, Home/End go to the working hours, Delete deletes the selected appointments, F2/Enter/Escape edit.</summary>
	public class UltraDayViewKeyActionMappings : KeyActionMappingsBase
	{
		public UltraDayViewKeyActionMappings() : base(20) { }

		public override void LoadDefaultMappings()
		{
			const UltraDayViewState edit = UltraDayViewState.AppointmentInEdit, day = UltraDayViewState.VisibleDaySelected;
			const SpecialKeys alt = SpecialKeys.Alt, altCtrl = SpecialKeys.Alt | SpecialKeys.Ctrl;
			// The arrow mappings pass AppointmentInEdit and VisibleDaySelected as disallowed
			// states, and Alt and Ctrl as disallowed special keys. Shift is not listed.
			Add(new KeyActionMapping(Keys.Down, UltraDayViewAction.NextTimeSlot, edit | day, 0, altCtrl, 0));
			Add(new KeyActionMapping(Keys.Up, UltraDayViewAction.PreviousTimeSlot, edit | day, 0, altCtrl, 0));
			Add(new KeyActionMapping(Keys.Right, UltraDayViewAction.SameTimeSlotNextDay, edit | day, 0, altCtrl, 0));
			Add(new KeyActionMapping(Keys.Left, UltraDayViewAction.SameTimeSlotPreviousDay, edit | day, 0, altCtrl, 0));
			// Right and Left appear twice. The VisibleDaySelected state is disallowed in the slot
			// mappings and required in these, so that state decides which action a key gets.
			Add(new KeyActionMapping(Keys.Right, UltraDayViewAction.NextVisibleDay, edit, day, altCtrl, 0));
			Add(new KeyActionMapping(Keys.Left, UltraDayViewAction.PreviousVisibleDay, edit, day, altCtrl, 0));
			Add(new KeyActionMapping(Keys.PageUp, UltraDayViewAction.PageUp, edit, 0, alt, 0));
			Add(new KeyActionMapping(Keys.PageDown, UltraDayViewAction.PageDown, edit, 0, alt, 0));
			Add(new KeyActionMapping(Keys.Home, UltraDayViewAction.FirstWorkingHourTimeSlot, edit, 0, alt, 0));
			Add(new KeyActionMapping(Keys.End, UltraDayViewAction.LastWorkingHourTimeSlot, edit, 0, alt, 0));
			// Delete and F2 both require AppointmentsSelected, and neither applies while an edit
			// is in progress.
			Add(new KeyActionMapping(Keys.Delete, UltraDayViewAction.DeleteSelectedAppointments, edit, UltraDayViewState.AppointmentsSelected, altCtrl, 0));
			Add(new KeyActionMapping(Keys.F2, UltraDayViewAction.EnterEditMode, edit, UltraDayViewState.AppointmentsSelected, altCtrl, 0));
			// Enter and Escape require AppointmentInEdit, the reverse of the other mappings.
			Add(new KeyActionMapping(Keys.Enter, UltraDayViewAction.EndCurrentEditSaveChanges, 0, edit, altCtrl, 0));
			Add(new KeyActionMapping(Keys.Escape, UltraDayViewAction.EndCurrentEditDiscardChanges, 0, edit, altCtrl, 0));
		}

		protected override ActionStateMappingsCollection CreateActionStateMappingsCollection()
		{
			// Each action here is listed with the same in-edit and required states its key
			// mappings use.
			return new ActionStateMappingsCollection(new ActionStateMapping[]
			{
				new ActionStateMapping(UltraDayViewAction.NextVisibleDay, (long)UltraDayViewState.AppointmentInEdit, (long)UltraDayViewState.VisibleDaySelected),
				new ActionStateMapping(UltraDayViewAction.PreviousVisibleDay, (long)UltraDayViewState.AppointmentInEdit, (long)UltraDayViewState.VisibleDaySelected),
				new ActionStateMapping(UltraDayViewAction.DeleteSelectedAppointments, (long)UltraDayViewState.AppointmentInEdit, (long)UltraDayViewState.AppointmentsSelected),
				new ActionStateMapping(UltraDayViewAction.EnterEditMode, (long)UltraDayViewState.AppointmentInEdit, (long)UltraDayViewState.AppointmentsSelected),
				new ActionStateMapping(UltraDayViewAction.EndCurrentEditSaveChanges, 0, (long)UltraDayViewState.AppointmentInEdit),
				new ActionStateMapping(UltraDayViewAction.EndCurrentEditDiscardChanges, 0, (long)UltraDayViewState.AppointmentInEdit),
			});
		}
	}

	/// <summary>The arrow images that tell of appointments above or below the visible slots.</summary>
	internal static class MoreActivityIndicator
	{
		internal static Image GetMoreActivityIndicator(bool down)
		{
			// The caller owns the returned bitmap; only the Graphics object is disposed here.
			Bitmap b = new Bitmap(9, 5);
			using (Graphics g = Graphics.FromImage(b))
			{
				// The triangle spans the 9-pixel width, pointing to the bottom row when down is
				// true and to the top row otherwise.
				Point[] p = down ? new[] { new Point(0, 0), new Point(8, 0), new Point(4, 4) } : new[] { new Point(0, 4), new Point(8, 4), new Point(4, 0) };
				g.FillPolygon(Brushes.Black, p);
			}
			return b;
		}
	}
}
