/*
 * Base control for the month and week views: it keeps the element tree laid out for the client
 * area, turns mouse presses and double clicks into changes to the calendar info's selected
 * appointments, active day and selected dates (or into the appointment dialog), and resolves the
 * appearances its elements draw with. Every hit test lays the tree out first, then walks from the
 * element under the point up through its parents. Changes to the attached calendar info, calendar
 * look or the control's own properties mark the tree dirty, so the next paint or hit test lays it
 * out again. Appearance resolution runs as chains where earlier sources win: each merge or Default
 * fills only properties that are still requested and unset, and the chain ends with the control's
 * appearance and the window colours. The measuring and alignment helpers place images and text
 * inside their parent element's area.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// The base of the month and week views: days laid out as boxes that hold their appointments, selection of
	/// days and appointments by the mouse, the hit tests, appearance resolution and the helpers their elements use
	/// to measure and align their contents.
	/// </summary>
	public abstract class UltraMonthViewSingleBase : UltraScheduleControlBase
	{
		UIElementBorderStyle borderStyle = UIElementBorderStyle.Solid;
		UIElementBorderStyle borderStyleDay = UIElementBorderStyle.Solid;
		bool scrollbarVisible = true;
		DayDisplayStyleEnum dayDisplayStyle = DayDisplayStyleEnum.Default;
		/// <summary>
		/// Created in the constructor and owned by this control; Dispose disposes it and sets it to
		/// null.
		/// </summary>
		internal Infragistics.Win.ToolTip toolTip;
		internal bool isDraggingActivity;

		protected UltraMonthViewSingleBase()
		{
			toolTip = new Infragistics.Win.ToolTip(this);
		}

		#region Events

		public event BeforeAppointmentEditEventHandler BeforeAppointmentEdit;
		public event AfterAppointmentEditEventHandler AfterAppointmentEdit;
		public event BeforeScrollEventHandler BeforeScroll;
		public event MoreActivityIndicatorClickedEventHandler MoreActivityIndicatorClicked;

		/// <summary>
		/// Raises the event only when a handler is attached; derived views can override it.
		/// </summary>
		protected virtual void OnBeforeScroll(BeforeScrollEventArgs e) { if (BeforeScroll != null) BeforeScroll(this, e); }
		/// <summary>
		/// Internal so that element code in the assembly can raise the event.
		/// </summary>
		internal void OnMoreActivityIndicatorClicked(MoreActivityIndicatorClickedEventArgs e) { if (MoreActivityIndicatorClicked != null) MoreActivityIndicatorClicked(this, e); }

		#endregion

		#region Properties

		/// <summary>
		/// Reading goes through ViewAppearanceHolder, which creates the holder on first use, so a
		/// read alone creates one; HasAppearance tests without creating it.
		/// </summary>
		public AppearanceBase Appearance
		{
			get { return ViewAppearanceHolder.Appearance; }
			// The setter never compares old and new values, so every set marks the display for
			// layout once the handle exists.
			set { ViewAppearanceHolder.Appearance = value; NotifyPropChange(PropertyIds.Appearance); }
		}

		/// <summary>
		/// The resolution chains below test this before reading Appearance, so resolving never
		/// creates a holder.
		/// </summary>
		public bool HasAppearance { get { return HasViewAppearance; } }

		/// <summary>Whether a double click opens the calendar's appointment dialog.</summary>
		public bool AutoAppointmentDialog { get; set; } = true;

		/// <summary>
		/// As with the other setters here, each assignment marks the element tree for layout, even
		/// when the value does not change.
		/// </summary>
		public UIElementBorderStyle BorderStyle { get { return borderStyle; } set { borderStyle = value; NotifyPropChange(PropertyIds.BorderStyle); } }

		public UIElementBorderStyle BorderStyleDay { get { return borderStyleDay; } set { borderStyleDay = value; NotifyPropChange(PropertyIds.BorderStyle); } }

		public bool ScrollbarVisible { get { return scrollbarVisible; } set { scrollbarVisible = value; NotifyPropChange(PropertyIds.ScrollbarVisible); } }

		public DayDisplayStyleEnum DayDisplayStyle { get { return dayDisplayStyle; } set { dayDisplayStyle = value; NotifyPropChange(PropertyIds.Appearance); } }

		/// <summary>
		/// These settings have fixed values and no setter; elements read them as settings of the
		/// view.
		/// </summary>
		internal TimeDisplayStyleEnum TimeDisplayStyle { get { return TimeDisplayStyleEnum.UseSystemSetting; } }
		internal bool AppointmentEndTimeVisible { get { return true; } }
		internal bool IsInEditMode { get { return false; } }
		internal bool ShouldDisplayAppointmentTooltips { get { return true; } }
		internal bool ShouldDisplayNoteTooltips { get { return true; } }

		/// <summary>
		/// The resolved border styles are the fields exactly as set; no appearance or look is
		/// consulted.
		/// </summary>
		internal UIElementBorderStyle GetResolvedBorderStyle() { return borderStyle; }
		internal UIElementBorderStyle GetResolvedBorderStyleDay() { return borderStyleDay; }

		#endregion

		#region Layout

		/// <summary>
		/// Returns the root as it is, without the layout pass that LaidOutUIElement performs.
		/// </summary>
		internal UIElement GetControlUIElement() { return UIElement; }

		/// <summary>The root element laid out for the client area, every element of the tree included; twice, so that
		/// the more-activity indicators the days add while laid out, which place themselves, have their places before
		/// drawing and hit tests.</summary>
		internal UIElement LaidOutUIElement()
		{
			UIElement root = UIElement;
			// The root follows the client rectangle, so a resize is picked up before the tree is
			// verified.
			if (root.Rect != ClientRectangle) root.Rect = ClientRectangle;
			root.VerifyChildElements(true);
			root.VerifyChildElements(true);
			return root;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The tree is laid out before the base class paints, so drawing uses current element
			// positions.
			LaidOutUIElement();
			base.OnPaint(e);
		}

		protected override void OnCalendarInfoAttach(UltraCalendarInfo newInfo, UltraCalendarInfo oldInfo)
		{
			// Unhooking the old info stops its changes from dirtying this control; the new info,
			// which may be null, is then applied by calling the handler once directly.
			if (oldInfo != null) oldInfo.CalendarInfoChanged -= CalendarInfoChanged;
			if (newInfo != null) newInfo.CalendarInfoChanged += CalendarInfoChanged;
			CalendarInfoChanged(newInfo, null);
		}

		protected override void OnCalendarLookAttach(UltraCalendarLook newLook, UltraCalendarLook oldLook)
		{
			// Same pattern as for the calendar info: move the subscription, then dirty the tree
			// once for the new look.
			if (oldLook != null) oldLook.CalendarLookChanged -= CalendarLookChanged;
			if (newLook != null) newLook.CalendarLookChanged += CalendarLookChanged;
			CalendarLookChanged(newLook, null);
		}

		/// <summary>
		/// Any change to the look lays the days out again, because the appearances resolved below
		/// read from it.
		/// </summary>
		void CalendarLookChanged(object sender, CalendarLookChangedEventArgs e) { ControlUIElement.DirtyChildElements(true); }

		/// <summary>The calendar changed (appointments, selection, active day): the days are laid out again.</summary>
		protected virtual void CalendarInfoChanged(object sender, CalendarInfoChangedEventArgs e) { ControlUIElement.DirtyChildElements(true); }

		#endregion

		#region Hit tests and selection

		/// <summary>
		/// Each hit test lays the tree out first, so it sees current positions even if no paint has
		/// happened since a change.
		/// </summary>
		UIElement ElementAt(Point point) { return LaidOutUIElement().ElementFromPoint(point); }

		public Appointment GetAppointmentFromPoint(Point point)
		{
			// The first element on the way up whose selectable item is an appointment wins, so a
			// point on a child element inside an appointment still finds the appointment, as long
			// as that child carries no appointment of its own.
			for (UIElement e = ElementAt(point); e != null; e = e.Parent)
			{
				Appointment a = e.SelectableItem as Appointment;
				if (a != null) return a;
			}
			return null;
		}

		public Appointment GetAppointmentFromPoint(int x, int y) { return GetAppointmentFromPoint(new Point(x, y)); }

		public Day GetDayFromPoint(int x, int y)
		{
			for (UIElement e = ElementAt(new Point(x, y)); e != null; e = e.Parent)
			{
				// The nearest element, starting from the one under the point, whose context holds
				// a Day supplies the result.
				Day d = e.GetContext(typeof(Day), false) as Day;
				if (d != null) return d;
			}
			return null;
		}

		/// <summary>A press on an appointment selects it (with Ctrl, adds or removes it), and its day becomes the active
		/// day and the selection; a press on a day makes it the active day and the selection (with Shift, the range
		/// from the active day).</summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// Presses of other buttons still reach the base handler but change no selection.
			if (e.Button != MouseButtons.Left && e.Button != MouseButtons.Right) return;
			UltraCalendarInfo info = CalendarInfo;
			Appointment appointment = GetAppointmentFromPoint(e.X, e.Y);
			if (appointment != null)
			{
				// With Ctrl held, a selected appointment is removed and an unselected one is
				// added. Without Ctrl, the selection is cleared and refilled with this one
				// appointment, except when it is already the only selected appointment; then
				// nothing changes. For example, with A and B selected, a plain press on A leaves
				// only A.
				if ((ModifierKeys & Keys.Control) != 0 && info.SelectedAppointments.Contains(appointment)) info.SelectedAppointments.Remove(appointment);
				else if ((ModifierKeys & Keys.Control) != 0 || !info.SelectedAppointments.Contains(appointment) || info.SelectedAppointments.Count > 1)
				{
					if ((ModifierKeys & Keys.Control) == 0) info.SelectedAppointments.Clear();
					info.SelectedAppointments.Add(appointment);
				}
				// The day under the press becomes active and selected even when Ctrl removed the
				// appointment; SetRange is called directly here, without the equality check that
				// SelectDates makes.
				Day on = GetDayFromPoint(e.X, e.Y);
				if (on != null) { info.ActiveDay = on; info.SelectedDateRanges.SetRange(on.Date, on.Date); }
				return;
			}
			Day day = GetDayFromPoint(e.X, e.Y);
			// A press on a day that cannot be selected changes nothing, not even the appointment
			// selection.
			if (day == null || !info.IsDateSelectable(day.Date)) return;
			if (info.SelectedAppointments.Count > 0) info.SelectedAppointments.Clear();
			// The anchor is read before ActiveDay changes, because a Shift range runs from the
			// previously active day. For example, with the 5th active, Shift on the 2nd selects
			// the 2nd to the 5th; the comparisons keep start before end.
			DateTime anchor = info.ActiveDay.Date;
			info.ActiveDay = day;
			if ((ModifierKeys & Keys.Shift) != 0) SelectDates(anchor < day.Date ? anchor : day.Date, anchor < day.Date ? day.Date : anchor);
			else SelectDates(day.Date, day.Date);
		}

		/// <summary>Makes the dates from start to end the selection.</summary>
		internal void SelectDates(DateTime start, DateTime end)
		{
			SelectedDateRanges ranges = CalendarInfo.SelectedDateRanges;
			// An identical single range is left alone instead of being set again; only the date
			// parts of start and end are compared.
			if (ranges.Count == 1 && ranges[0].StartDate == start.Date && ranges[0].EndDate == end.Date) return;
			ranges.SetRange(start, end);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			if (!AutoAppointmentDialog) return;
			// The event carries no position, so the screen position of the mouse is converted to
			// client coordinates for the hit tests.
			Point p = PointToClient(MousePosition);
			Appointment appointment = GetAppointmentFromPoint(p);
			// An appointment under the pointer takes precedence over the day beneath it.
			if (appointment != null) { CalendarInfo.DisplayAppointmentDialog(appointment); return; }
			Day day = GetDayFromPoint(p.X, p.Y);
			// A double click on an empty part of a day opens the dialog with that date as both
			// start and end.
			if (day != null) CalendarInfo.DisplayAppointmentDialog(day.Date, day.Date, true);
		}

		/// <summary>The element of the type that shows the date.</summary>
		internal T FindDayUIElement<T>(DateTime date) where T : UIElement
		{
			// Searches the current tree without laying it out, matching elements by type and by
			// the Day as context; the result is null when no element matches or the match is not
			// of the requested type.
			return GetControlUIElement().GetDescendant(typeof(T), CalendarInfo.GetDay(date, true)) as T;
		}

		/// <summary>The element of the type (a day) under the point.</summary>
		internal T GetDayUIElementFromPoint<T>(int x, int y) where T : UIElement
		{
			// Returns the nearest element of the type, counting the element under the point
			// itself, walking up through its parents.
			for (UIElement e = ElementAt(new Point(x, y)); e != null; e = e.Parent)
				if (e is T) return (T)e;
			return null;
		}

		/// <summary>
		/// True when any selected range contains the date.
		/// </summary>
		internal bool IsDaySelected(DateTime date) { return CalendarInfo.SelectedDateRanges.Exists(date); }

		#endregion

		#region Activities

		internal DateTime RemoveTime(DateTime date) { return date.Date; }

		/// <summary>An appointment shown as a bar across days: an all-day event of more than one day.</summary>
		internal bool IsMultiDayAppointment(Appointment appointment)
		{
			// Only all-day events qualify; a timed appointment is never drawn as a bar, however
			// many days it covers.
			return appointment.AllDayEvent && appointment.StartDate != appointment.ApparentEndDate;
		}

		/// <summary>
		/// Only the date parts are compared, so a holiday that starts and ends on the same day
		/// never counts as multi-day, whatever its times.
		/// </summary>
		internal bool IsMultiDayHoliday(Holiday holiday) { return holiday.StartDate.Date != holiday.EndDate.Date; }

		internal bool ShowReminder(Appointment appointment) { return appointment.Reminder != null && appointment.Reminder.Enabled; }

		/// <summary>
		/// Room for the reminder glyph is reserved only when a reminder exists and is enabled;
		/// otherwise the size is empty.
		/// </summary>
		internal Size GetAppointmentReminderSize(Appointment appointment) { return ShowReminder(appointment) ? new Size(12, 12) : Size.Empty; }

		/// <summary>
		/// The height comes from the control's font plus 4 pixels; the holiday or note passed in
		/// does not affect it.
		/// </summary>
		internal int GetHolidayRectHeight(Holiday holiday) { return Font.Height + 4; }
		internal int GetNoteRectHeight(Note note) { return Font.Height + 4; }

		/// <summary>
		/// Fixed paddings in pixels, used by the elements when they lay out their contents.
		/// </summary>
		internal int GetAppointmentPaddingConst() { return 2; }
		internal int GetDefaultPaddingConst() { return 2; }
		internal int GetHolidayPaddingConst() { return 2; }
		internal int GetInterActivityPaddingConst() { return 1; }
		internal int GetClockImageSizeConst() { return 12; }

		internal string GetFirstLineOfString(string text)
		{
			if (text == null) return string.Empty;
			// The text is cut at the first CR or LF, so "a\r\nb" gives "a"; a null text gives an
			// empty string.
			int i = text.IndexOfAny(new[] { '\r', '\n' });
			return i < 0 ? text : text.Substring(0, i);
		}

		/// <summary>The time in the culture's short time pattern; without minutes when they are 0 and short is asked.</summary>
		internal string GetTimeWithAMPMDesignator(DateTime time, bool shortFormat)
		{
			string pattern = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
			// ":mm" is removed only outside quoted literals, so "h:mm tt" at 3:00 PM gives "h tt"
			// and the result "3 PM". A pattern written without ":mm", such as "HH.mm", keeps its
			// minutes.
			if (shortFormat && time.Minute == 0) ReplaceIfNotInsideLiteralString(":mm", string.Empty, ref pattern);
			return time.ToString(pattern);
		}

		#endregion

		#region Measuring and alignment

		/// <summary>The size of the text in the control's font (the context, an element or a day of the week, takes no part).</summary>
		internal Size MeasureString(string text, object context)
		{
			// Only the font data of the control's appearance is resolved; if no font can be
			// created from it, the control's own Font is used. A null text is measured as empty,
			// and the size is rounded up to whole pixels.
			AppearanceData app = new AppearanceData();
			AppearancePropFlags flags = AppearancePropFlags.FontData;
			ResolveControlAppearance(ref app, ref flags);
			using (Graphics g = DrawUtility.CreateReferenceGraphics(this))
			using (Font created = app.CreateFont(Font))
				return Size.Ceiling(g.MeasureString(text ?? string.Empty, created ?? Font));
		}

		internal ContentAlignment ConvertHAlignVAlignToContentAlignment(HAlign hAlign, VAlign vAlign)
		{
			// Each axis maps to 0, 1 or 2, and the bit at v*4+h gives the ContentAlignment value.
			// For example, Center with Bottom gives 1 << 9 = 512, BottomCenter. Any other value
			// maps to Left or Top.
			int h = hAlign == HAlign.Center ? 1 : hAlign == HAlign.Right ? 2 : 0;
			int v = vAlign == VAlign.Middle ? 1 : vAlign == VAlign.Bottom ? 2 : 0;
			return (ContentAlignment)(1 << (v * 4 + h));
		}

		static Rectangle Align(Rectangle bounds, Size size, ContentAlignment alignment)
		{
			// Reverses the mapping above: the index of the highest set bit gives h and v again, so
			// BottomCenter (512) gives index 9, h = 1 and v = 2.
			int bits = (int)alignment, index = 0;
			while (bits > 1) { bits >>= 1; index++; }
			int h = index % 4, v = index / 4;
			// The size is clipped to the bounds, so the result never extends past them. Centring
			// uses integer division: a width of 10 inside 15 is offset by 2.
			size = new Size(Math.Min(size.Width, bounds.Width), Math.Min(size.Height, bounds.Height));
			int x = h == 0 ? bounds.Left : h == 1 ? bounds.Left + (bounds.Width - size.Width) / 2 : bounds.Right - size.Width;
			int y = v == 0 ? bounds.Top : v == 1 ? bounds.Top + (bounds.Height - size.Height) / 2 : bounds.Bottom - size.Height;
			return new Rectangle(x, y, size.Width, size.Height);
		}

		/// <summary>Places the image in its parent's area, at the alignment.</summary>
		internal void AlignImageUIElement(ImageUIElement element, ContentAlignment alignment)
		{
			// Does nothing when there is no element or no image; the image keeps its own size
			// unless its parent's area is smaller.
			if (element == null || element.Image == null) return;
			element.Rect = Align(element.Parent.RectInsideBorders, element.Image.Size, alignment);
		}

		/// <summary>Places the text in the part of its parent's area its siblings leave, at the alignment.</summary>
		internal void AlignTextUIElement(TextUIElement element, Font font, ContentAlignment alignment)
		{
			// An image sibling with width that starts at the left edge (within 1 pixel) moves the
			// text to start after it; any other image ends the text at its left edge. For example,
			// in bounds 0 to 100, an image at 0 to 16 and another at 80 leave the text 16 to 80.
			Rectangle bounds = element.Parent.RectInsideBorders;
			foreach (UIElement sibling in element.Parent.ChildElements)
				if (sibling is ImageUIElement && sibling.Rect.Width > 0)
				{
					if (sibling.Rect.Left <= bounds.Left + 1) { bounds.Width -= sibling.Rect.Right - bounds.Left; bounds.X = sibling.Rect.Right; }
					else bounds.Width = Math.Max(0, sibling.Rect.Left - bounds.Left);
				}
			Size size;
			// Only the height is measured; the text element always spans the full remaining width,
			// so only the vertical part of the alignment moves it.
			using (Graphics g = DrawUtility.CreateReferenceGraphics(this)) size = Size.Ceiling(g.MeasureString(element.Text ?? string.Empty, font));
			element.Rect = Align(bounds, new Size(bounds.Width, size.Height), alignment);
		}

		#endregion

		#region Appearances

		/// <summary>The control's appearance, then the defaults: the window colours.</summary>
		internal void ResolveControlAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			// The control's appearance is merged first; the window colours then fill only what is
			// still requested and unset.
			if (HasAppearance) Appearance.MergeData(ref appearance, ref requestedProps);
			Default(ref appearance, ref requestedProps, AppearancePropFlags.BackColor, delegate(ref AppearanceData a) { a.BackColor = SystemColors.Window; });
			Default(ref appearance, ref requestedProps, AppearancePropFlags.ForeColor, delegate(ref AppearanceData a) { a.ForeColor = SystemColors.WindowText; });
			Default(ref appearance, ref requestedProps, AppearancePropFlags.BorderColor, delegate(ref AppearanceData a) { a.BorderColor = SystemColors.ControlDark; });
		}

		/// <summary>
		/// The appearance is passed by reference, so an anonymous method writes into the caller's
		/// struct.
		/// </summary>
		internal delegate void Setter(ref AppearanceData appearance);

		internal static void Default(ref AppearanceData appearance, ref AppearancePropFlags requestedProps, AppearancePropFlags flag, Setter set)
		{
			// A default is skipped when its property was not requested or an earlier merge already
			// set it. Clearing the flag after setting it stops later sources in the chain from
			// overriding it.
			if ((requestedProps & flag) == 0 || appearance.HasPropertyBeenSet(flag)) return;
			set(ref appearance);
			requestedProps &= ~flag;
		}

		/// <summary>The look's day appearances (selected, active, today, with activity), every other month shaded.</summary>
		internal void ResolveDayAppearance(DateTime date, ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			UltraCalendarInfo info = CalendarInfo;
			Day day = info.GetDay(date, false);
			// The look resolves first from the day's state: selected, activated, with activity,
			// and alternate month. Because one of the two shade defaults below then fills any
			// requested, unset back colour, the control's own back colour never reaches a day.
			CalendarLook.ResolveDayAppearance(date, ref appearance, ref requestedProps, IsDaySelected(date), day != null && day.Activated,
				info.DoesDateRangeHaveActivity(date, date, false), IsMonthAlternate(date), info, false);
			// Months for which IsMonthAlternate holds (even months, such as February) get the
			// first shade; the others get the second.
			if (IsMonthAlternate(date)) Default(ref appearance, ref requestedProps, AppearancePropFlags.BackColor, delegate(ref AppearanceData a) { a.BackColor = Color.FromArgb(255, 244, 188); });
			else Default(ref appearance, ref requestedProps, AppearancePropFlags.BackColor, delegate(ref AppearanceData a) { a.BackColor = Color.FromArgb(255, 255, 213); });
			ResolveControlAppearance(ref appearance, ref requestedProps);
		}

		internal void ResolveDayHeaderAppearance(DateTime date, ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			// A header takes the look's header appearance and its alignment defaults first, then
			// the whole day chain.
			if (CalendarLook.HasDayHeaderAppearance) CalendarLook.DayHeaderAppearance.MergeData(ref appearance, ref requestedProps);
			Default(ref appearance, ref requestedProps, AppearancePropFlags.TextHAlign, delegate(ref AppearanceData a) { a.TextHAlign = HAlign.Left; });
			Default(ref appearance, ref requestedProps, AppearancePropFlags.TextVAlign, delegate(ref AppearanceData a) { a.TextVAlign = VAlign.Middle; });
			ResolveDayAppearance(date, ref appearance, ref requestedProps);
		}

		internal void ResolveSelectedDayHeaderAppearance(DateTime date, ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			// The highlight defaults are applied before the header chain, so they win over the
			// header and day appearances whenever they were requested and not already set on
			// entry.
			Default(ref appearance, ref requestedProps, AppearancePropFlags.BackColor, delegate(ref AppearanceData a) { a.BackColor = SystemColors.Highlight; });
			Default(ref appearance, ref requestedProps, AppearancePropFlags.ForeColor, delegate(ref AppearanceData a) { a.ForeColor = SystemColors.HighlightText; });
			ResolveDayHeaderAppearance(date, ref appearance, ref requestedProps);
		}

		internal void ResolveAppointmentAppearance(Appointment appointment, ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			// The order decides who wins: the look's selected-appointment appearance, the
			// highlight border, the appointment's own appearance, and then the look's general
			// appointment appearance. All-day events default to the window colour; timed
			// appointments default to a transparent back.
			if (appointment.IsSelected && CalendarLook.HasSelectedAppointmentAppearance) CalendarLook.SelectedAppointmentAppearance.MergeData(ref appearance, ref requestedProps);
			if (appointment.IsSelected) Default(ref appearance, ref requestedProps, AppearancePropFlags.BorderColor, delegate(ref AppearanceData a) { a.BorderColor = SystemColors.Highlight; });
			if (appointment.HasAppearance) appointment.Appearance.MergeData(ref appearance, ref requestedProps);
			if (CalendarLook.HasAppointmentAppearance) CalendarLook.AppointmentAppearance.MergeData(ref appearance, ref requestedProps);
			Default(ref appearance, ref requestedProps, AppearancePropFlags.TextHAlign, delegate(ref AppearanceData a) { a.TextHAlign = HAlign.Left; });
			Default(ref appearance, ref requestedProps, AppearancePropFlags.TextVAlign, delegate(ref AppearanceData a) { a.TextVAlign = VAlign.Middle; });
			if (appointment.AllDayEvent) Default(ref appearance, ref requestedProps, AppearancePropFlags.BackColor, delegate(ref AppearanceData a) { a.BackColor = SystemColors.Window; });
			else Default(ref appearance, ref requestedProps, AppearancePropFlags.BackColor, delegate(ref AppearanceData a) { a.BackColor = Color.Transparent; });
			ResolveControlAppearance(ref appearance, ref requestedProps);
		}

		internal void ResolveHolidayAppearance(Holiday holiday, ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			// The same order as for appointments: the selected appearance first, then the
			// holiday's own, then the look's, then a fixed back colour and centred text.
			if (holiday.Selected && CalendarLook.HasSelectedHolidayAppearance) CalendarLook.SelectedHolidayAppearance.MergeData(ref appearance, ref requestedProps);
			if (holiday.HasAppearance) holiday.Appearance.MergeData(ref appearance, ref requestedProps);
			if (CalendarLook.HasHolidayAppearance) CalendarLook.HolidayAppearance.MergeData(ref appearance, ref requestedProps);
			Default(ref appearance, ref requestedProps, AppearancePropFlags.BackColor, delegate(ref AppearanceData a) { a.BackColor = Color.FromArgb(222, 236, 255); });
			Default(ref appearance, ref requestedProps, AppearancePropFlags.TextHAlign, delegate(ref AppearanceData a) { a.TextHAlign = HAlign.Center; });
			ResolveControlAppearance(ref appearance, ref requestedProps);
		}

		internal void ResolveNoteAppearance(Note note, ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			// A note has no look appearance of its own here; its own appearance falls straight
			// through to the control's.
			if (note.HasAppearance) note.Appearance.MergeData(ref appearance, ref requestedProps);
			ResolveControlAppearance(ref appearance, ref requestedProps);
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			// The tool tip is released only on an explicit dispose; setting it to null makes a
			// second call skip it.
			if (disposing && toolTip != null) { toolTip.Dispose(); toolTip = null; }
			base.Dispose(disposing);
		}
	}
}
