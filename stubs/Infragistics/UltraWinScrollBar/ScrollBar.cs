// Stand-in for the component library's scroll bar (Infragistics.Win.UltraWinScrollBar): ScrollBarInfo holds
// the range and value and raises Scroll and ValueChanged; ScrollBarUIElement draws it (arrows, track,
// thumb) inside a control's element tree and scrolls on clicks and thumb drags.
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinScrollBar
{
	/// <summary>The look of a scroll bar; the stand-in draws the system look.</summary>
	[Serializable]
	public class ScrollBarLook
	{
	}

	public class ScrollBarInfo : IDisposable
	{
		readonly Control control;
		readonly Orientation orientation;
		int minimum, maximum = 100, value, smallChange = 1, largeChange = 10;

		/// <summary>
		/// The appearances argument is ignored in this stub, which draws the system colors, unlike
		/// the component library, whose scroll bar takes its look from that collection.
		/// </summary>
		public ScrollBarInfo(Control control, Orientation orientation, AppearancesCollection appearances)
		{
			this.control = control;
			this.orientation = orientation;
		}

		public event ScrollEventHandler Scroll;
		public event EventHandler ValueChanged;

		public Orientation Orientation { get { return orientation; } }
		public ScrollBarLook ScrollBarLook { get; set; }
		public int Minimum { get { return minimum; } set { minimum = value; Changed(); } }
		public int Maximum { get { return maximum; } set { maximum = value; Changed(); } }
		public int SmallChange { get { return smallChange; } set { smallChange = value; } }
		public int LargeChange { get { return largeChange; } set { largeChange = Math.Max(1, value); Changed(); } }

		/// <summary>The highest value the user can scroll to.</summary>
		internal int MaxValue { get { return Math.Max(minimum, maximum - largeChange + 1); } }

		public int Value
		{
			get { return value; }
			set
			{
				int v = Math.Max(minimum, Math.Min(maximum, value));
				if (v == this.value) return;
				this.value = v;
				Changed();
				EventHandler h = ValueChanged;
				if (h != null) h(this, EventArgs.Empty);
			}
		}

		void Changed() { if (control != null && !control.IsDisposed) control.Invalidate(); }

		/// <summary>A scroll by the user: Scroll is raised first (its handler may change the new value), then the value is set.</summary>
		internal void PerformScroll(ScrollEventType type, int newValue)
		{
			newValue = Math.Max(minimum, Math.Min(MaxValue, newValue));
			ScrollEventArgs e = new ScrollEventArgs(type, value, newValue, orientation == Orientation.Vertical ? ScrollOrientation.VerticalScroll : ScrollOrientation.HorizontalScroll);
			ScrollEventHandler h = Scroll;
			if (h != null) h(this, e);
			Value = e.NewValue;
		}

		public void Dispose() { Scroll = null; ValueChanged = null; }
	}

	public class ScrollBarUIElement : UIElement
	{
		readonly ScrollBarInfo info;
		int dragOffset = -1;
		Timer repeat;

		public ScrollBarUIElement(UIElement parent, ScrollBarInfo scrollBarInfo) : base(parent) { info = scrollBarInfo; }

		bool Vertical { get { return info.Orientation == Orientation.Vertical; } }
		int Length { get { return Vertical ? Rect.Height : Rect.Width; } }
		int Thickness { get { return Vertical ? Rect.Width : Rect.Height; } }
		int Arrow { get { return Math.Min(Thickness, Length / 2); } }
		int Track { get { return Math.Max(0, Length - 2 * Arrow); } }

		int ThumbSize
		{
			get
			{
				int range = info.Maximum - info.Minimum + 1;
				return range <= 0 ? Track : Math.Min(Track, Math.Max(8, Track * info.LargeChange / range));
			}
		}

		int ThumbPos
		{
			get
			{
				int span = info.MaxValue - info.Minimum;
				return Arrow + (span <= 0 ? 0 : (Track - ThumbSize) * (info.Value - info.Minimum) / span);
			}
		}

		Rectangle Part(int start, int length)
		{
			return Vertical ? new Rectangle(Rect.X, Rect.Y + start, Rect.Width, length) : new Rectangle(Rect.X + start, Rect.Y, length, Rect.Height);
		}

		protected override void DrawForeground(ref UIElementDrawParams drawParams)
		{
			Graphics g = drawParams.Graphics;
			using (Brush b = new SolidBrush(SystemColors.ScrollBar)) g.FillRectangle(b, Rect);
			bool can = info.MaxValue > info.Minimum;
			ButtonState st = can ? ButtonState.Normal : ButtonState.Inactive;
			ControlPaint.DrawScrollButton(g, Part(0, Arrow), Vertical ? ScrollButton.Up : ScrollButton.Left, st);
			ControlPaint.DrawScrollButton(g, Part(Length - Arrow, Arrow), Vertical ? ScrollButton.Down : ScrollButton.Right, st);
			if (can) ControlPaint.DrawButton(g, Part(ThumbPos, ThumbSize), ButtonState.Normal);
		}

		int Along(MouseEventArgs e) { return Vertical ? e.Y - Rect.Y : e.X - Rect.X; }

		protected override bool OnMouseDown(MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement)
		{
			if (e.Button != MouseButtons.Left) return false;
			captureMouseForElement = this;
			int at = Along(e);
			if (at >= ThumbPos && at < ThumbPos + ThumbSize) { dragOffset = at - ThumbPos; return true; }
			ScrollEventType type;
			if (at < Arrow) type = ScrollEventType.SmallDecrement;
			else if (at >= Length - Arrow) type = ScrollEventType.SmallIncrement;
			else type = at < ThumbPos ? ScrollEventType.LargeDecrement : ScrollEventType.LargeIncrement;
			Step(type);
			repeat = new Timer();
			repeat.Interval = 300;
			repeat.Tick += delegate { repeat.Interval = 50; Step(type); };
			repeat.Start();
			return true;
		}

		void Step(ScrollEventType type)
		{
			int d = type == ScrollEventType.SmallDecrement ? -info.SmallChange : type == ScrollEventType.SmallIncrement ? info.SmallChange
				: type == ScrollEventType.LargeDecrement ? -info.LargeChange : info.LargeChange;
			info.PerformScroll(type, info.Value + d);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (dragOffset < 0) return;
			int span = info.MaxValue - info.Minimum, room = Track - ThumbSize;
			if (span <= 0 || room <= 0) return;
			int pos = Along(e) - dragOffset - Arrow;
			info.PerformScroll(ScrollEventType.ThumbTrack, info.Minimum + (int)Math.Round(pos * (double)span / room));
		}

		protected override bool OnMouseUp(MouseEventArgs e)
		{
			if (dragOffset >= 0) info.PerformScroll(ScrollEventType.ThumbPosition, info.Value);
			dragOffset = -1;
			if (repeat != null) { repeat.Dispose(); repeat = null; }
			info.PerformScroll(ScrollEventType.EndScroll, info.Value);
			return true;
		}
	}
}
