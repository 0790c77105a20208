// Stand-in for the component library's basic elements (Infragistics.Win): text, image, push button (mouse
// over/down states and a click event) and an element with an adjustable (drag-to-resize) edge.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>Draws a text in its rectangle with the resolved font, colour and alignment.</summary>
	public class TextUIElement : UIElement
	{
		string text;
		UIElementBorderStyle borderStyle = UIElementBorderStyle.None;

		public TextUIElement(UIElement parent, string text) : base(parent) { this.text = text; }

		public string Text
		{
			get { return text; }
			set { if (text != value) { text = value; Invalidate(); } }
		}

		public HAlign TextHAlign { get; set; }
		public VAlign TextVAlign { get; set; }
		public bool MultiLine { get; set; }
		public bool WrapText { get; set; }

		public override UIElementBorderStyle BorderStyle
		{
			get { return borderStyle; }
			set { borderStyle = value; }
		}

		/// <summary>Whether the element fills its back colour (by default the parent's shows through).</summary>
		protected virtual bool DrawsBackColor { get { return false; } }

		/// <summary>Lets a derived element move or shrink the rectangle the text is drawn in.</summary>
		protected virtual void AdjustTextDisplayRect(ref Rectangle displayRect) { }

		protected override void DrawBackColor(ref UIElementDrawParams drawParams)
		{
			if (DrawsBackColor) base.DrawBackColor(ref drawParams);
		}

		protected override void DrawForeground(ref UIElementDrawParams drawParams)
		{
			if (string.IsNullOrEmpty(text)) return;
			Rectangle r = RectInsideBorders;
			AdjustTextDisplayRect(ref r);
			if (r.Width <= 0 || r.Height <= 0) return;
			AppearanceData app = drawParams.AppearanceData;
			HAlign h = TextHAlign != HAlign.Default ? TextHAlign : app.TextHAlign;
			VAlign v = TextVAlign != VAlign.Default ? TextVAlign : app.TextVAlign;
			Color color = !Enabled ? SystemColors.GrayText
				: app.HasPropertyBeenSet(AppearancePropFlags.ForeColor) ? app.ForeColor : SystemColors.ControlText;
			using (StringFormat f = new StringFormat())
			{
				f.Alignment = h == HAlign.Center ? StringAlignment.Center : h == HAlign.Right ? StringAlignment.Far : StringAlignment.Near;
				f.LineAlignment = v == VAlign.Middle ? StringAlignment.Center : v == VAlign.Bottom ? StringAlignment.Far : StringAlignment.Near;
				f.Trimming = StringTrimming.EllipsisCharacter;
				if (!WrapText) f.FormatFlags |= StringFormatFlags.NoWrap;
				Font font = drawParams.Font ?? Control.DefaultFont;
				if (!MultiLine && r.Height >= font.Height) f.FormatFlags |= StringFormatFlags.LineLimit;
				using (SolidBrush b = new SolidBrush(color))
					drawParams.Graphics.DrawString(MultiLine ? text : text.Replace("\r", "").Replace("\n", " "), font, b, r, f);
			}
		}
	}

	/// <summary>Draws an image in its rectangle, shrunk to fit it when larger, centred.</summary>
	public class ImageUIElement : UIElement
	{
		Image image;

		public ImageUIElement(UIElement parent, Image image) : base(parent) { this.image = image; }

		public Image Image
		{
			get { return image; }
			set { image = value; Invalidate(); }
		}

		protected override void DrawBackColor(ref UIElementDrawParams drawParams) { }

		protected override void DrawImage(ref UIElementDrawParams drawParams)
		{
			if (image == null) return;
			Rectangle r = RectInsideBorders;
			Size s = image.Size;
			if (s.Width > r.Width || s.Height > r.Height)
			{
				float k = Math.Min(r.Width / (float)s.Width, r.Height / (float)s.Height);
				s = new Size((int)(s.Width * k), (int)(s.Height * k));
			}
			Rectangle dest = new Rectangle(r.X + (r.Width - s.Width) / 2, r.Y + (r.Height - s.Height) / 2, s.Width, s.Height);
			Image img = Enabled ? image : DrawUtility.CreateDisabledImage(image, Color.Transparent);
			drawParams.DrawImage(img, dest, true, null);
			if (img != image) img.Dispose();
		}
	}

	/// <summary>A push button: it tracks the mouse over and down on it, and raises ElementClick when released over it.</summary>
	public class ButtonUIElement : UIElement
	{
		bool over, down;

		public ButtonUIElement(UIElement parent) : base(parent) { }

		public event UIElementEventHandler ElementClick;

		public bool IsMouseOver { get { return over; } }
		public bool IsMouseDown { get { return down; } }

		protected override void OnMouseEnter() { over = true; Invalidate(); }
		protected override void OnMouseLeave() { over = false; Invalidate(); }

		protected override bool OnMouseDown(MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement)
		{
			if (e.Button != MouseButtons.Left) return false;
			down = over = true;
			captureMouseForElement = this;
			Invalidate();
			return true;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			bool now = Rect.Contains(e.X, e.Y);
			if (now != over) { over = now; Invalidate(); }
		}

		protected override bool OnMouseUp(MouseEventArgs e)
		{
			bool click = down && Rect.Contains(e.X, e.Y);
			down = false;
			Invalidate();
			if (click)
			{
				UIElementEventHandler h = ElementClick;
				if (h != null) h(this, new UIElementEventArgs(this));
			}
			return true;
		}

		/// <summary>Clicks are raised on release, as ElementClick.</summary>
		protected override void OnClick() { }
	}

	/// <summary>An element with an edge the user drags to resize it: pressing the adjustable area captures the
	/// mouse, and the derived element follows the moves; the adjustable cursor shows over the area.</summary>
	public abstract class AdjustableUIElement : UIElement
	{
		readonly bool leftRight, upDown;

		protected AdjustableUIElement(UIElement parent, bool supportsLeftRightAdjustments, bool supportsUpDownAdjustments) : base(parent)
		{
			leftRight = supportsLeftRightAdjustments;
			upDown = supportsUpDownAdjustments;
		}

		public virtual bool Adjustable { get { return leftRight || upDown; } }
		public virtual bool PointInAdjustableArea(Point point) { return false; }
		public virtual Cursor GetAdjustableCursor(Point point) { return leftRight ? Cursors.SizeWE : Cursors.SizeNS; }

		protected override bool OnMouseDown(MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement)
		{
			if (adjustableArea && e.Button == MouseButtons.Left)
			{
				captureMouseForElement = this;
				return true;
			}
			return base.OnMouseDown(e, adjustableArea, ref captureMouseForElement);
		}
	}
}
