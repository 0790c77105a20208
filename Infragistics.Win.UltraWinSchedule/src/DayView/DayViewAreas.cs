/*
 * Lays out the day view's element tree. The main element splits its area into the top-left corner,
 * heading, time slot descriptor column, day area and scroll bar. The heading holds the day headers
 * and the all-day area, the day area holds one element per visible day, and the descriptor area
 * holds one descriptor per group of slots. Each PositionChildElements keeps the old children
 * aside, starts an empty collection, and takes matching old elements back for reuse before making
 * new ones. TimeSlotDescriptorAreaMetrics measures the descriptor text once and caches the sizes
 * until its width is marked dirty; the main element reads its Width.
 */
using System;
using System.Drawing;
using Infragistics.Win.UltraWinScrollBar;

namespace Infragistics.Win.UltraWinSchedule.DayView
{
	/// <summary>
	/// The day view's main element. Its areas: the top left corner, the heading (the day headers over the all-day
	/// area), the time slot descriptors down the left, the days with their time slots and appointments, and the
	/// vertical scroll bar on the right when not all the slots fit. Keys go through the day view's key mappings.
	/// </summary>
	public class UltraDayViewUIElement : ControlUIElementBase
	{
		public UltraDayViewUIElement(UltraDayView dayView) : base(dayView, dayView) { }

		UltraDayView DayView { get { return (UltraDayView)Control; } }

		public override Rectangle Rect
		{
			// The element reports the control's whole client area as its rectangle, whatever value
			// was set.
			get { return Control.ClientRectangle; }
			set { base.Rect = value; }
		}

		public override UIElementBorderStyle BorderStyle { get { return DayView.BorderStyle; } }

		protected override KeyActionMappingsBase KeyActionMappings { get { return DayView.KeyActionMappings; } }
		protected override long CurrentState { get { return (long)DayView.CurrentState; } }

		protected override bool PerformKeyAction(Enum actionCode, bool shiftKeyDown, bool ctlKeyDown)
		{
			// The unboxing cast throws InvalidCastException if a mapping holds an action code of
			// another enum type.
			return DayView.PerformKeyAction((UltraDayViewAction)actionCode, shiftKeyDown, ctlKeyDown);
		}

		protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			if (DayView.HasAppearance) DayView.Appearance.MergeData(ref appearance, ref requestedProps);
			// The control's BackColor is only a fallback: it applies when back color was requested
			// and the control's appearance left it unset.
			if ((requestedProps & AppearancePropFlags.BackColor) != 0 && !appearance.HasPropertyBeenSet(AppearancePropFlags.BackColor))
				appearance.BackColor = DayView.BackColor;
		}

		protected override void PositionChildElements()
		{
			UltraDayView view = DayView;
			UIElementsCollection old = ChildElements;
			childElementsCollection = null;
			Rectangle inside = RectInsideBorders;
			// A hidden descriptor column has width 0: no descriptor element is added, and the
			// heading and days start at the left edge.
			int descriptorWidth = view.HideTimeSlotDescriptorArea ? 0 : view.TimeSlotDescriptorAreaMetrics.Width;
			// Clamping keeps a short control from giving the heading more than it has; the slot
			// area height below then becomes 0 rather than negative.
			int headingHeight = Math.Min(inside.Height, view.HeadingAreaHeight);
			int scrollWidth = view.ScrollBarWidth;
			int dayAreaWidth = view.DayAreaWidth;

			// An element taken from the old children keeps its state across layouts; a new one is
			// made only when old has none of the type.
			UIElement e = Reuse(old, typeof(TopLeftAreaUIElement)) ?? new TopLeftAreaUIElement(this);
			e.Rect = new Rectangle(inside.X, inside.Y, descriptorWidth, headingHeight);
			ChildElements.Add(e);

			e = Reuse(old, typeof(HeadingAreaUIElement)) ?? new HeadingAreaUIElement(this);
			e.Rect = new Rectangle(inside.X + descriptorWidth, inside.Y, dayAreaWidth, headingHeight);
			ChildElements.Add(e);

			// With an inside area of 500x400 and a heading 60 high, the slot rows start at y 60
			// and are 340 high; the descriptors, days and scroll bar all share this span.
			Rectangle slots = new Rectangle(inside.X, inside.Y + headingHeight, descriptorWidth, Math.Max(0, inside.Height - headingHeight));
			if (descriptorWidth > 0)
			{
				e = Reuse(old, typeof(TimeSlotDescriptorAreaUIElement)) ?? new TimeSlotDescriptorAreaUIElement(this);
				e.Rect = slots;
				ChildElements.Add(e);
			}

			e = Reuse(old, typeof(DayAreaUIElement)) ?? new DayAreaUIElement(this);
			e.Rect = new Rectangle(slots.Right, slots.Y, dayAreaWidth, slots.Height);
			ChildElements.Add(e);

			ScrollBarInfo scrollBar = view.scrollBar;
			// The scroll bar is placed only when it has a width and the view has scroll bar info;
			// it sits flush with the right edge of the inside area.
			if (scrollWidth > 0 && scrollBar != null)
			{
				e = Reuse(old, typeof(ScrollBarUIElement)) ?? new ScrollBarUIElement(this, scrollBar);
				e.Rect = new Rectangle(inside.Right - scrollWidth, slots.Y, scrollWidth, slots.Height);
				ChildElements.Add(e);
			}
		}

		/// <summary>
		/// Returns null when old holds no element of the type, which the callers answer with a new
		/// element.
		/// </summary>
		static UIElement Reuse(UIElementsCollection old, Type type) { return UIElement.ExtractExistingElement(old, type, true); }
	}

	/// <summary>The area above the days: the day headers, and below them the all-day events.</summary>
	public class HeadingAreaUIElement : UIElement
	{
		public HeadingAreaUIElement(UIElement parent) : base(parent) { }

		UltraDayView DayView { get { return (UltraDayView)Control; } }

		protected override void PositionChildElements()
		{
			UIElementsCollection old = ChildElements;
			childElementsCollection = null;
			Rectangle r = RectInsideBorders;
			int header = Math.Min(r.Height, DayView.DayHeaderHeight);

			// the headers are DayHeaderHeight tall inside the area's borders
			UIElement e = UIElement.ExtractExistingElement(old, typeof(DayHeaderAreaUIElement), true) ?? new DayHeaderAreaUIElement(this);
			e.Rect = new Rectangle(r.X, r.Y, r.Width, header);
			// The rectangle must be set once before RectInsideBorders can give the border size.
			// With DayHeaderHeight 20 and a 1-pixel border top and bottom, the first rectangle is
			// 20 high with 18 inside, so the header becomes 22.
			header = Math.Min(r.Height, header + e.Rect.Height - e.RectInsideBorders.Height);
			e.Rect = new Rectangle(r.X, r.Y, r.Width, header);
			ChildElements.Add(e);

			e = UIElement.ExtractExistingElement(old, typeof(AllDayEventAreaUIElement), true) ?? new AllDayEventAreaUIElement(this);
			// The all-day area takes whatever height is left, 0 when the headers fill the area.
			e.Rect = new Rectangle(r.X, r.Y + header, r.Width, r.Height - header);
			ChildElements.Add(e);
		}
	}

	/// <summary>The days side by side, each with its time slots and appointments.</summary>
	public class DayAreaUIElement : UIElement
	{
		public DayAreaUIElement(UIElement parent) : base(parent) { }

		UltraDayView DayView { get { return (UltraDayView)Control; } }

		protected override bool ClipChildren { get { return true; } }

		protected override void PositionChildElements()
		{
			UltraDayView view = DayView;
			UIElementsCollection old = ChildElements;
			childElementsCollection = null;
			Rectangle r = RectInsideBorders;
			for (int i = 0; i < view.VisibleDays.Count; i++)
			{
				DateTime date = view.VisibleDays[i].Date;
				DayUIElement day = null;
				for (int j = 0; j < old.Count && day == null; j++)
				{
					DayUIElement d = old[j] as DayUIElement;
					// A day element is reused only for the same date and the same first-day flag,
					// since that flag is fixed when the element is built.
					if (d != null && d.Date == date && d.IsFirstVisibleDay == (i == 0))
					{
						day = d;
						// Removing the match from old keeps a second visible day with the same
						// date from taking the same element.
						old.RemoveAt(j);
						// The reused day's children are laid out again, because its width or
						// position may have changed.
						day.DirtyChildElements(false);
					}
				}
				if (day == null) day = new DayUIElement(this, i == 0, date);
				// Each day's x is the summed width of the visible days before it: with widths 100,
				// 120 and 100, the third day starts at r.X + 220.
				day.Rect = new Rectangle(r.X + view.GetWidthOfPreceedingVisibleDays(i), r.Y, view.GetVisibleDayWidth(i), r.Height);
				ChildElements.Add(day);
			}
		}
	}

	/// <summary>The column of time slot descriptors: one per hour (per slot when slots are an hour long).</summary>
	public class TimeSlotDescriptorAreaUIElement : UIElement
	{
		public TimeSlotDescriptorAreaUIElement(UIElement parent) : base(parent) { }

		UltraDayView DayView { get { return (UltraDayView)Control; } }

		protected override bool ClipChildren { get { return true; } }

		protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			DayView.ResolveTimeSlotDescriptorAppearance(ref appearance, ref requestedProps);
		}

		protected override void PositionChildElements()
		{
			UltraDayView view = DayView;
			UIElementsCollection old = ChildElements;
			childElementsCollection = null;
			Rectangle r = RectInsideBorders;
			int perDescriptor = view.TimeSlotsPerDescriptor, height = view.TimeSlotHeight;
			// Clamping to TotalTimeSlots - 1 keeps descriptors from being made past the last slot
			// even when the visible range reaches further.
			int first = view.FirstVisibleTimeSlotIndex, last = Math.Min(view.TotalTimeSlots - 1, view.LastVisibleTimeSlotIndex);
			bool firstComplete = true;
			// The start is rounded down to a group boundary so a descriptor partly scrolled off
			// the top is still drawn: with 4 slots per descriptor and first slot 6, descriptors
			// start at slots 4, 8, 12 and so on.
			for (int slot = first - first % perDescriptor; slot <= last; slot += perDescriptor)
			{
				// For first slot 6, the descriptor at slot 4 is the first one but incomplete, and
				// the one at slot 8 is the first complete one; firstComplete then turns false, so
				// only that descriptor gets the flag.
				bool isFirst = slot <= first, complete = slot >= first;
				bool isLast = slot + perDescriptor > last;
				// Old descriptors are matched by type alone, so any of them may be reused; every
				// flag and index is set again below.
				TimeSlotDescriptorUIElement d = (TimeSlotDescriptorUIElement)UIElement.ExtractExistingElement(old, typeof(TimeSlotDescriptorUIElement), true);
				bool firstCompleteHere = complete && firstComplete;
				if (d == null) d = new TimeSlotDescriptorUIElement(this, slot, first, isFirst, firstCompleteHere, isLast);
				else
				{
					d.FirstTimeSlotIndex = slot;
					d.FirstVisibleTimeSlotIndex = first;
					d.IsFirstDescriptor = isFirst;
					d.IsFirstCompletelyVisibleDescriptor = firstCompleteHere;
					d.IsLastDescriptor = isLast;
				}
				if (complete) firstComplete = false;
				// The offset is negative for a partly hidden first descriptor. With slot 4, first
				// slot 6 and slots 20 high, it starts 40 pixels above the area and is 80 high, and
				// clipping cuts off the top part.
				d.Rect = new Rectangle(r.X, r.Y + (slot - first) * height, r.Width, perDescriptor * height);
				ChildElements.Add(d);
			}
		}
	}

	/// <summary>The hour of a time slot descriptor.</summary>
	public class HourUIElement : TextUIElement
	{
		public HourUIElement(TimeSlotDescriptorUIElement parent) : base(parent, null) { }

		protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			((UltraDayView)Control).ResolveHourElementAppearance(ref appearance, ref requestedProps);
		}

		/// <summary>Fills in the descriptor font (large for the hour beside the minutes, small otherwise) where the
		/// appearance has none.</summary>
		internal static void SetFontAppearanceDefaults(bool large, ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			// A default is supplied only for a property that was requested and that no appearance
			// has set; the flag is then taken out of the request.
			if ((requestedProps & AppearancePropFlags.FontName) != 0 && !appearance.HasPropertyBeenSet(AppearancePropFlags.FontName))
			{
				appearance.FontData.Name = large ? TimeSlotDescriptorUIElement.LARGE_FONT_NAME : TimeSlotDescriptorUIElement.SMALL_FONT_NAME;
				requestedProps &= ~AppearancePropFlags.FontName;
			}
			if ((requestedProps & AppearancePropFlags.FontSizeInPoints) != 0 && !appearance.HasPropertyBeenSet(AppearancePropFlags.FontSizeInPoints))
			{
				appearance.FontData.SizeInPoints = large ? TimeSlotDescriptorUIElement.LARGE_FONT_SIZE : TimeSlotDescriptorUIElement.SMALL_FONT_SIZE;
				requestedProps &= ~AppearancePropFlags.FontSizeInPoints;
			}
		}
	}

	/// <summary>The minutes (or the am/pm designator) of a time slot descriptor.</summary>
	public class MinuteUIElement : TextUIElement
	{
		public MinuteUIElement(TimeSlotDescriptorUIElement parent) : base(parent, null) { }

		protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			((UltraDayView)Control).ResolveMinuteElementAppearance(ref appearance, ref requestedProps);
		}
	}

	/// <summary>The measures of the time slot descriptor column, worked out again when marked dirty.</summary>
	public class TimeSlotDescriptorAreaMetrics
	{
		readonly UltraDayView dayView;
		/// <summary>
		/// Starts dirty, so the first read of any size measures.
		/// </summary>
		bool widthDirty = true;
		Size hourSize, minuteSize;

		public TimeSlotDescriptorAreaMetrics(UltraDayView dayView) { this.dayView = dayView; }

		/// <summary>
		/// Only true has effect; the flag is cleared only by Measure.
		/// </summary>
		public bool WidthDirty { set { if (value) widthDirty = true; } }
		/// <summary>
		/// Height is worked out on every read, so there is nothing to mark.
		/// </summary>
		public bool HeightDirty { set { } }

		public int DividerLineEdgePadding { get { return 4; } }
		public int ShortDividerLineLength { get { Measure(); return minuteSize.Width + DividerLineEdgePadding + 2; } }
		public Size HourSize { get { Measure(); return hourSize; } }
		public Size MinuteSize { get { Measure(); return minuteSize; } }

		public int Width
		{
			get
			{
				Measure();
				// With an hour 16 wide and minutes 14 wide, grouped slots give 16 + (14 + 4 + 2) +
				// 8 = 44; one slot per descriptor gives 16 + 8 + 5 = 29.
				return dayView.TimeSlotsPerDescriptor > 1
					? hourSize.Width + ShortDividerLineLength + 2 * DividerLineEdgePadding
					: hourSize.Width + 2 * DividerLineEdgePadding + 5;
			}
		}

		/// <summary>The height the time slots have: the control less its day headers and all-day area.</summary>
		public int Height
		{
			get
			{
				Rectangle inside = dayView.UIElement.RectInsideBorders;
				// The result is clamped at 0 when the headers and all-day area take more than the
				// inside height.
				return Math.Max(0, inside.Height - dayView.DayHeaderHeight - dayView.AllDayEventManager.AllDayEventAreaHeight);
			}
		}

		void Measure()
		{
			if (!widthDirty) return;
			// The flag is cleared before measuring, so each dirty mark leads to at most one
			// measurement.
			widthDirty = false;
			System.Globalization.DateTimeFormatInfo f = System.Globalization.DateTimeFormatInfo.CurrentInfo;
			bool large = dayView.TimeSlotsPerDescriptor > 1;
			// Grouped slots show the hour alone in the large font, with the minutes beside it;
			// otherwise the hour text holds the minutes and the longer of the two designators.
			hourSize = MeasureText(large, large ? "00" : "00:00 " + LongerOf(f.AMDesignator, f.PMDesignator), true);
			// The minute column must fit both the two digits and the lowercased designator,
			// whichever is wider.
			minuteSize = MeasureText(false, LongerOf("00", LongerOf(f.AMDesignator, f.PMDesignator).ToLower()), false);
		}

		/// <summary>
		/// A null counts as empty and a tie goes to a, so the result is never null.
		/// </summary>
		static string LongerOf(string a, string b) { return (a ?? "").Length >= (b ?? "").Length ? a ?? "" : b; }

		Size MeasureText(bool large, string text, bool hour)
		{
			AppearanceData app = new AppearanceData();
			AppearancePropFlags req = AppearancePropFlags.FontData;
			if (hour) dayView.ResolveHourElementAppearance(ref app, ref req);
			else dayView.ResolveMinuteElementAppearance(ref app, ref req);
			// The font comes from the resolved appearance or is a clone of the control's font;
			// either way it is disposed after measuring.
			using (Font font = app.CreateFont(dayView.Font) ?? (Font)dayView.Font.Clone())
				return dayView.MeasureString(new AppearanceData(), font, text);
		}
	}

	public partial class DayUIElement
	{
		/// <summary>The widths of the columns that side-by-side appointments take, splitting the width evenly
		/// (the first columns take the pixels left over).</summary>
		private int[] GetAppointmentColumnWidths(int totalWidth, int columnCount)
		{
			// A column count of 0 or less is treated as 1, which avoids dividing by zero.
			columnCount = Math.Max(1, columnCount);
			int[] widths = new int[columnCount];
			for (int i = 0; i < columnCount; i++)
				widths[i] = totalWidth / columnCount + (i < totalWidth % columnCount ? 1 : 0);
			return widths;
		}
	}
}
