// Stand-in for the component library's UI-element engine (Infragistics.Win): a control's display is a tree of
// elements, each with a rectangle and borders, that positions its children on demand (dirty/verify), draws
// itself in phases that the control's draw filter may take over, finds the element and the context under a
// point, and handles the mouse messages the control routes to it. Drawing is GDI+.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win
{
	/// <summary>A draw filter takes over the phases it asks for; a true result skips the element's own drawing.</summary>
	public interface IUIElementDrawFilter
	{
		DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams);
		bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams);
	}

	/// <summary>A creation filter is asked before an element creates its children (true skips the element's own
	/// positioning) and told after.</summary>
	public interface IUIElementCreationFilter
	{
		void AfterCreateChildElements(UIElement parent);
		bool BeforeCreateChildElements(UIElement parent);
	}

	public class UIElementEventArgs : EventArgs
	{
		public UIElementEventArgs(UIElement element) { Element = element; }
		public UIElement Element { get; private set; }
	}

	public delegate void UIElementEventHandler(object sender, UIElementEventArgs e);

	/// <summary>The point of a mouse message, in the control's coordinates.</summary>
	public struct MouseMessageInfo
	{
		public MouseMessageInfo(int x, int y, MouseButtons button) { X = x; Y = y; Button = button; }
		public int X;
		public int Y;
		public MouseButtons Button;
	}

	/// <summary>The child elements of an element.</summary>
	public class UIElementsCollection : CollectionBase
	{
		public UIElementsCollection() { }
		public int Add(UIElement element) { return List.Add(element); }
		public void Remove(UIElement element) { List.Remove(element); }
		public bool Contains(UIElement element) { return List.Contains(element); }
		public int IndexOf(UIElement element) { return List.IndexOf(element); }
		public UIElement this[int index] { get { return (UIElement)List[index]; } }
	}

	public class DrawCache
	{
		/// <summary>Kinds of pens an element asks for; each is a pen of the colour given.</summary>
		public enum PenType { Standard, ColorPen, ControlLightLight, ControlLight, ControlDark, ControlDarkDark, Window, WindowText, Highlight, TimeSlotHourTop, TimeSlotHourBottom, Divider }
	}

	/// <summary>What an element draws with: the graphics, its resolved appearance and font, and the phase.</summary>
	public struct UIElementDrawParams
	{
		internal Hashtable pens;

		public UIElement Element { get; internal set; }
		public Graphics Graphics { get; internal set; }
		public AppearanceData AppearanceData;
		public DrawPhase DrawPhase { get; internal set; }
		public Font Font { get; internal set; }
		public Rectangle InvalidRect { get; internal set; }

		/// <summary>A pen of the colour, kept for the rest of the paint.</summary>
		public Pen GetPen(DrawCache.PenType penType, Color color)
		{
			if (pens == null) pens = new Hashtable();
			object key = ((int)penType << 24) ^ color.ToArgb();
			Pen p = (Pen)pens[key];
			if (p == null) pens[key] = p = new Pen(color);
			return p;
		}

		public SolidBrush CreateSolidBrush(Color color) { return new SolidBrush(color); }

		/// <summary>Fills the rectangle with the resolved back colour (and gradient), as its alpha allows.</summary>
		public void DrawBackColor(Rectangle rect)
		{
			if (!AppearanceData.HasPropertyBeenSet(AppearancePropFlags.BackColor) || rect.Width <= 0 || rect.Height <= 0) return;
			Color c = Blend(AppearanceData.BackColor, AppearanceData.BackColorAlpha);
			if (c.A == 0) return;
			if (AppearanceData.BackGradientStyle == GradientStyle.Vertical || AppearanceData.BackGradientStyle == GradientStyle.Horizontal)
			{
				Color c2 = AppearanceData.HasPropertyBeenSet(AppearancePropFlags.BackColor2) ? Blend(AppearanceData.BackColor2, AppearanceData.BackColorAlpha) : c;
				using (var b = new System.Drawing.Drawing2D.LinearGradientBrush(rect, c, c2, AppearanceData.BackGradientStyle == GradientStyle.Vertical ? 90f : 0f))
					Graphics.FillRectangle(b, rect);
			}
			else
				using (var b = new SolidBrush(c)) Graphics.FillRectangle(b, rect);
		}

		Color Blend(Color c, Alpha alpha)
		{
			if (alpha == Alpha.Transparent) return Color.Transparent;
			if (alpha == Alpha.UseAlphaLevel && AppearanceData.HasPropertyBeenSet(AppearancePropFlags.AlphaLevel))
				return Color.FromArgb(Math.Max(0, Math.Min(255, AppearanceData.AlphaLevel)), c);
			return c;
		}

		/// <summary>Draws the image into the rectangle, scaled to fit it when asked, with the attributes given.</summary>
		public void DrawImage(Image image, Rectangle rect, bool scaleImage, ImageAttributes imageAttributes)
		{
			if (image == null || rect.Width <= 0 || rect.Height <= 0) return;
			Rectangle dest = rect;
			if (!scaleImage)
				dest = new Rectangle(rect.X, rect.Y, Math.Min(rect.Width, image.Width), Math.Min(rect.Height, image.Height));
			if (imageAttributes == null)
				Graphics.DrawImage(image, dest, 0, 0, scaleImage ? image.Width : dest.Width, scaleImage ? image.Height : dest.Height, GraphicsUnit.Pixel);
			else
				Graphics.DrawImage(image, dest, 0, 0, scaleImage ? image.Width : dest.Width, scaleImage ? image.Height : dest.Height, GraphicsUnit.Pixel, imageAttributes);
		}

		/// <summary>Draws the part of the image in the source rectangle into the destination rectangle.</summary>
		public void DrawImage(Image image, Rectangle destRect, Rectangle srcRect, ImageAttributes imageAttributes)
		{
			if (image == null || destRect.Width <= 0 || destRect.Height <= 0) return;
			if (imageAttributes == null) Graphics.DrawImage(image, destRect, srcRect, GraphicsUnit.Pixel);
			else Graphics.DrawImage(image, destRect, srcRect.X, srcRect.Y, srcRect.Width, srcRect.Height, GraphicsUnit.Pixel, imageAttributes);
		}

		internal void DisposePens()
		{
			if (pens == null) return;
			foreach (Pen p in pens.Values) p.Dispose();
			pens = null;
		}
	}

	/// <summary>Drawing helpers.</summary>
	public class DrawUtility
	{
		/// <summary>A graphics for measuring text as the control draws it.</summary>
		public static Graphics CreateReferenceGraphics(Control control)
		{
			return control != null && control.IsHandleCreated ? control.CreateGraphics() : Graphics.FromImage(new Bitmap(1, 1));
		}

		public static void AdjustHAlign(HAlign hAlign, ref Rectangle rect, Rectangle bounds)
		{
			if (hAlign == HAlign.Center) rect.X = bounds.X + (bounds.Width - rect.Width) / 2;
			else if (hAlign == HAlign.Right) rect.X = bounds.Right - rect.Width;
			else rect.X = bounds.X;
		}

		public static void AdjustVAlign(VAlign vAlign, ref Rectangle rect, Rectangle bounds)
		{
			if (vAlign == VAlign.Middle) rect.Y = bounds.Y + (bounds.Height - rect.Height) / 2;
			else if (vAlign == VAlign.Bottom) rect.Y = bounds.Bottom - rect.Height;
			else rect.Y = bounds.Y;
		}

		/// <summary>A greyed copy of the image, for disabled elements.</summary>
		public static Image CreateDisabledImage(Image image, Color transparentColor)
		{
			Bitmap b = new Bitmap(image.Width, image.Height);
			using (Graphics g = Graphics.FromImage(b)) ControlPaint.DrawImageDisabled(g, image, 0, 0, transparentColor);
			return b;
		}

		internal static int BorderWidth(UIElementBorderStyle style)
		{
			switch (style)
			{
				case UIElementBorderStyle.None: case UIElementBorderStyle.Default: return 0;
				case UIElementBorderStyle.Inset: case UIElementBorderStyle.Raised: case UIElementBorderStyle.Etched: return 2;
				default: return 1;
			}
		}
	}

	public class NativeWindowMethods
	{
		public static void Beep() { System.Media.SystemSounds.Beep.Play(); }
	}

	/// <summary>An element of a control's display.</summary>
	public abstract class UIElement : IDisposable
	{
		UIElement parent;
		/// <summary>The element's rectangle; an element may adjust it in place while it lays out its children.</summary>
		protected Rectangle rectValue;
		bool childrenDirty = true;
		bool enabled = true;
		object primaryContext;
		/// <summary>The children; an element's PositionChildElements sets this to null to start a new list.</summary>
		protected UIElementsCollection childElementsCollection;

		protected UIElement(UIElement parent) { this.parent = parent; }

		public UIElement Parent { get { return parent; } }

		public UIElementsCollection ChildElements
		{
			get { return childElementsCollection ?? (childElementsCollection = new UIElementsCollection()); }
		}

		public virtual Rectangle Rect
		{
			get { return rectValue; }
			set
			{
				if (rectValue == value) return;
				rectValue = value;
				childrenDirty = true;
			}
		}

		/// <summary>The rectangle less the widths of the borders drawn on BorderSides.</summary>
		public Rectangle RectInsideBorders
		{
			get
			{
				Rectangle r = Rect;
				int w = DrawUtility.BorderWidth(BorderStyle);
				if (w == 0) return r;
				Border3DSide s = BorderSides;
				if ((s & Border3DSide.Left) != 0) { r.X += w; r.Width -= w; }
				if ((s & Border3DSide.Top) != 0) { r.Y += w; r.Height -= w; }
				if ((s & Border3DSide.Right) != 0) r.Width -= w;
				if ((s & Border3DSide.Bottom) != 0) r.Height -= w;
				if (r.Width < 0) r.Width = 0;
				if (r.Height < 0) r.Height = 0;
				return r;
			}
		}

		public virtual UIElementBorderStyle BorderStyle { get { return UIElementBorderStyle.None; } set { } }
		public virtual Border3DSide BorderSides { get { return Border3DSide.All; } }

		public object PrimaryContext
		{
			get { return primaryContext; }
			set { primaryContext = value; }
		}

		public virtual bool Enabled
		{
			get { return enabled && (parent == null || parent.Enabled); }
			set { enabled = value; }
		}

		public virtual ControlUIElementBase ControlElement { get { return parent == null ? null : parent.ControlElement; } }
		public virtual Control Control { get { ControlUIElementBase c = ControlElement; return c == null ? null : c.Control; } }

		public virtual ISelectableItem SelectableItem { get { return null; } }
		public virtual Cursor Cursor
		{
			get
			{
				AppearanceData app = new AppearanceData();
				AppearancePropFlags req = AppearancePropFlags.Cursor;
				InitAppearance(ref app, ref req);
				return app.HasPropertyBeenSet(AppearancePropFlags.Cursor) ? app.Cursor : null;
			}
		}

		protected virtual bool ClipChildren { get { return false; } }
		protected virtual bool DrawsFocusRect { get { return false; } }
		protected virtual bool WantsMouseHoverNotification { get { return false; } }
		internal bool WantsHover { get { return WantsMouseHoverNotification; } }

		#region Children: dirty, verify, position

		/// <summary>Lays out the children; called by VerifyChildElements when they are dirty.</summary>
		protected virtual void PositionChildElements() { }

		/// <summary>Marks the children (and theirs) to be laid out again, and repaints the element when asked.</summary>
		public virtual void DirtyChildElements(bool invalidate)
		{
			childrenDirty = true;
			if (childElementsCollection != null)
				foreach (UIElement e in childElementsCollection) e.DirtyChildElements(false);
			if (invalidate) Invalidate();
		}

		public void DirtyChildElements() { DirtyChildElements(true); }

		/// <summary>Lays out the children if they are dirty, the creation filter consulted exactly around it;
		/// with recursive, the children's children too.</summary>
		public virtual void VerifyChildElements(bool recursive)
		{
			if (childrenDirty)
			{
				childrenDirty = false;
				IUIElementCreationFilter filter = CreationFilter;
				if (filter == null || !filter.BeforeCreateChildElements(this))
					PositionChildElements();
				if (filter != null) filter.AfterCreateChildElements(this);
			}
			if (recursive && childElementsCollection != null)
				foreach (UIElement e in childElementsCollection.InnerListCopy()) e.VerifyChildElements(true);
		}

		IUIElementCreationFilter CreationFilter
		{
			get { UltraControlBase c = Control as UltraControlBase; return c == null ? null : c.CreationFilter; }
		}

		/// <summary>Takes the first element of the type out of a list of old children, for reuse.</summary>
		public static UIElement ExtractExistingElement(UIElementsCollection elements, Type type, bool ignoreContext)
		{
			if (elements == null) return null;
			for (int i = 0; i < elements.Count; i++)
			{
				UIElement e = elements[i];
				if (e.GetType() == type)
				{
					elements.RemoveAt(i);
					return e;
				}
			}
			return null;
		}

		#endregion

		#region Contexts and search

		/// <summary>The primary context if it is of the type, else (when asked) the parent's context of the type, as
		/// the parent answers it (an element may answer for a type other than its primary context's).</summary>
		public virtual object GetContext(Type type, bool checkParentElementContexts)
		{
			if (primaryContext != null && (type == null || type.IsInstanceOfType(primaryContext))) return primaryContext;
			return checkParentElementContexts && parent != null ? parent.GetContext(type, true) : null;
		}

		public object GetContext(Type type) { return GetContext(type, true); }
		public object GetContext() { return GetContext(null, false); }

		public UIElement GetAncestor(Type type)
		{
			for (UIElement e = parent; e != null; e = e.parent)
				if (type.IsInstanceOfType(e)) return e;
			return null;
		}

		/// <summary>Whether the search for a descendant with these contexts goes into this element.</summary>
		protected virtual bool ContinueDescendantSearch(Type type, object[] contexts) { return true; }

		public UIElement GetDescendant(Type type) { return GetDescendant(type, (object[])null); }
		public UIElement GetDescendant(Type type, object context) { return GetDescendant(type, context == null ? null : new object[] { context }); }

		/// <summary>The first element below this one (depth first, laid out on the way) of the type whose
		/// contexts include all those given.</summary>
		public UIElement GetDescendant(Type type, object[] contexts)
		{
			VerifyChildElements(false);
			if (childElementsCollection == null) return null;
			foreach (UIElement e in childElementsCollection.InnerListCopy())
			{
				if (type.IsInstanceOfType(e) && e.HasContexts(contexts)) return e;
				if (e.ContinueDescendantSearch(type, contexts))
				{
					UIElement found = e.GetDescendant(type, contexts);
					if (found != null) return found;
				}
			}
			return null;
		}

		bool HasContexts(object[] contexts)
		{
			if (contexts == null) return true;
			foreach (object c in contexts)
				if (c != null && !Equals(GetContext(c.GetType(), true), c)) return false;
			return true;
		}

		public virtual bool PointInElement(Point point) { return Rect.Contains(point); }

		/// <summary>The deepest element under the point (the last drawn child wins), or null when outside.</summary>
		public UIElement ElementFromPoint(Point point)
		{
			if (!PointInElement(point)) return null;
			VerifyChildElements(false);
			if (childElementsCollection != null)
				for (int i = childElementsCollection.Count - 1; i >= 0; i--)
				{
					UIElement e = childElementsCollection[i].ElementFromPoint(point);
					if (e != null) return e;
				}
			return this;
		}

		#endregion

		#region Appearance and drawing

		/// <summary>Fills in the appearance values asked for; the base fills in the control's.</summary>
		protected virtual void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			if (parent != null) parent.InitAppearance(ref appearance, ref requestedProps);
		}

		internal void ResolveAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			InitAppearance(ref appearance, ref requestedProps);
		}

		public void Invalidate() { Invalidate(false); }

		/// <summary>Has the visible part of the element (inside its ancestors) repainted, with the child controls
		/// over it when asked.</summary>
		public virtual void Invalidate(bool invalidateChildren)
		{
			Control c = Control;
			if (c == null || c.IsDisposed) return;
			Rectangle r = Rect;
			for (UIElement e = parent; e != null; e = e.parent) r.Intersect(e.Rect);
			if (!r.IsEmpty) c.Invalidate(r, invalidateChildren);
		}

		protected virtual void DrawBackColor(ref UIElementDrawParams drawParams) { drawParams.DrawBackColor(Rect); }

		protected virtual void DrawImageBackground(ref UIElementDrawParams drawParams)
		{
			Image img = drawParams.AppearanceData.HasPropertyBeenSet(AppearancePropFlags.ImageBackground) ? drawParams.AppearanceData.ImageBackground : null;
			if (img != null) drawParams.DrawImage(img, Rect, true, null);
		}

		protected virtual void DrawBorders(ref UIElementDrawParams drawParams)
		{
			UIElementBorderStyle style = BorderStyle;
			if (DrawUtility.BorderWidth(style) == 0) return;
			Rectangle r = Rect;
			Border3DSide sides = BorderSides;
			Graphics g = drawParams.Graphics;
			switch (style)
			{
				case UIElementBorderStyle.Inset: ControlPaint.DrawBorder3D(g, r, Border3DStyle.Sunken, sides); return;
				case UIElementBorderStyle.InsetSoft: ControlPaint.DrawBorder3D(g, r, Border3DStyle.SunkenOuter, sides); return;
				case UIElementBorderStyle.Raised: ControlPaint.DrawBorder3D(g, r, Border3DStyle.Raised, sides); return;
				case UIElementBorderStyle.RaisedSoft: ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner, sides); return;
				case UIElementBorderStyle.Etched: ControlPaint.DrawBorder3D(g, r, Border3DStyle.Etched, sides); return;
			}
			Color color = drawParams.AppearanceData.HasPropertyBeenSet(AppearancePropFlags.BorderColor) ? drawParams.AppearanceData.BorderColor : SystemColors.ControlDark;
			using (Pen p = new Pen(color))
			{
				if (style == UIElementBorderStyle.Dotted) p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
				else if (style == UIElementBorderStyle.Dashed) p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
				int right = r.Right - 1, bottom = r.Bottom - 1;
				if ((sides & Border3DSide.Left) != 0) g.DrawLine(p, r.Left, r.Top, r.Left, bottom);
				if ((sides & Border3DSide.Top) != 0) g.DrawLine(p, r.Left, r.Top, right, r.Top);
				if ((sides & Border3DSide.Right) != 0) g.DrawLine(p, right, r.Top, right, bottom);
				if ((sides & Border3DSide.Bottom) != 0) g.DrawLine(p, r.Left, bottom, right, bottom);
			}
		}

		protected virtual void DrawImage(ref UIElementDrawParams drawParams) { }
		protected virtual void DrawForeground(ref UIElementDrawParams drawParams) { }

		protected virtual void DrawFocus(ref UIElementDrawParams drawParams)
		{
			Control c = Control;
			if (c != null && c.Focused) ControlPaint.DrawFocusRectangle(drawParams.Graphics, RectInsideBorders);
		}

		/// <summary>Draws the element and its children: each phase the draw filter asked for is offered to it,
		/// and a true answer to a Before phase skips the element's own drawing of that phase.</summary>
		internal void Draw(Graphics g, Rectangle invalidRect, Font controlFont, IUIElementDrawFilter filter)
		{
			if (!Rect.IntersectsWith(invalidRect) || Rect.Width <= 0 || Rect.Height <= 0) return;
			VerifyChildElements(false);

			UIElementDrawParams dp = new UIElementDrawParams();
			dp.Element = this;
			dp.Graphics = g;
			dp.InvalidRect = invalidRect;
			AppearanceData app = new AppearanceData();
			AppearancePropFlags req = AppearancePropFlags.AllRender;
			InitAppearance(ref app, ref req);
			dp.AppearanceData = app;
			Font font = app.CreateFont(controlFont) ?? controlFont;
			dp.Font = font;
			try
			{
				DrawPhase phases = filter == null ? DrawPhase.None : filter.GetPhasesToFilter(ref dp);
				if (Filter(filter, phases, DrawPhase.BeforeDrawElement, ref dp)) return;
				Filter(filter, phases, DrawPhase.PreDrawBackground, ref dp);
				if (!Filter(filter, phases, DrawPhase.BeforeDrawBackColor, ref dp)) DrawBackColor(ref dp);
				Filter(filter, phases, DrawPhase.AfterDrawBackColor, ref dp);
				if (!Filter(filter, phases, DrawPhase.BeforeDrawImageBackground, ref dp)) DrawImageBackground(ref dp);
				Filter(filter, phases, DrawPhase.AfterDrawImageBackground, ref dp);
				Filter(filter, phases, DrawPhase.BeforeDrawTheme, ref dp);
				if (!Filter(filter, phases, DrawPhase.BeforeDrawBorders, ref dp)) DrawBorders(ref dp);
				Filter(filter, phases, DrawPhase.AfterDrawBorders, ref dp);
				if (!Filter(filter, phases, DrawPhase.BeforeDrawImage, ref dp)) DrawImage(ref dp);
				Filter(filter, phases, DrawPhase.AfterDrawImage, ref dp);
				if (!Filter(filter, phases, DrawPhase.BeforeDrawForeground, ref dp)) DrawForeground(ref dp);
				Filter(filter, phases, DrawPhase.AfterDrawForeground, ref dp);
				if (!Filter(filter, phases, DrawPhase.BeforeDrawChildElements, ref dp) && childElementsCollection != null)
				{
					System.Drawing.Drawing2D.GraphicsState state = g.Save();
					if (ClipChildren) g.IntersectClip(RectInsideBorders);
					foreach (UIElement e in childElementsCollection.InnerListCopy()) e.Draw(g, invalidRect, font, filter);
					g.Restore(state);
				}
				Filter(filter, phases, DrawPhase.AfterDrawChildElements, ref dp);
				if (DrawsFocusRect) DrawFocus(ref dp);
				Filter(filter, phases, DrawPhase.AfterDrawElement, ref dp);
			}
			finally
			{
				dp.DisposePens();
				if (font != controlFont) font.Dispose();
			}
		}

		static bool Filter(IUIElementDrawFilter filter, DrawPhase phases, DrawPhase phase, ref UIElementDrawParams dp)
		{
			if ((phases & phase) == 0) return false;
			dp.DrawPhase = phase;
			return filter.DrawElement(phase, ref dp);
		}

		#endregion

		#region Mouse

		/// <summary>A press on the element. The base starts selection of the element's selectable item through the
		/// control's selection manager, capturing the mouse; it returns true when it handled the press.</summary>
		protected virtual bool OnMouseDown(MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement)
		{
			ISelectableItem item = SelectableItem;
			ISelectionManager manager = Control as ISelectionManager;
			if (item == null || manager == null || (e.Button != MouseButtons.Left && e.Button != MouseButtons.Right)) return false;
			ISelectionStrategy strategy = manager.GetSelectionStrategy(item);
			if (strategy == null) return false;
			SelectionStrategyBase s = strategy as SelectionStrategyBase;
			if (s != null && s.OnMouseDown(item, e))
			{
				UltraControlBase control = Control as UltraControlBase;
				if (control != null) control.activeStrategy = s;
				captureMouseForElement = this;
			}
			return true;
		}

		protected virtual bool OnMouseUp(MouseEventArgs e) { return false; }
		protected virtual void OnMouseMove(MouseEventArgs e) { }
		protected virtual void OnMouseEnter() { }
		protected virtual void OnMouseLeave() { }
		protected virtual void OnMouseHover() { }

		/// <summary>A click; the base passes it to the parent.</summary>
		protected virtual void OnClick() { if (parent != null) parent.OnClick(); }

		/// <summary>A double click; the base passes it to the parent.</summary>
		protected virtual void OnDoubleClick(bool adjustableArea) { if (parent != null) parent.OnDoubleClick(adjustableArea); }

		internal bool RaiseMouseDown(MouseEventArgs e, bool adjustableArea, ref UIElement capture) { return OnMouseDown(e, adjustableArea, ref capture); }
		internal bool RaiseMouseUp(MouseEventArgs e) { return OnMouseUp(e); }
		internal void RaiseMouseMove(MouseEventArgs e) { OnMouseMove(e); }
		internal void RaiseMouseEnter() { OnMouseEnter(); }
		internal void RaiseMouseLeave() { OnMouseLeave(); }
		internal void RaiseMouseHover() { OnMouseHover(); }
		internal void RaiseClick() { OnClick(); }
		internal void RaiseDoubleClick(bool adjustableArea) { OnDoubleClick(adjustableArea); }

		#endregion

		public void Dispose() { OnDispose(); }
		protected virtual void OnDispose() { }
	}

	static class UIElementsCollectionExtensions
	{
		/// <summary>A copy of the list, so that elements may change the children while they are walked.</summary>
		internal static UIElement[] InnerListCopy(this UIElementsCollection c)
		{
			UIElement[] a = new UIElement[c.Count];
			for (int i = 0; i < a.Length; i++) a[i] = c[i];
			return a;
		}
	}

	/// <summary>The root element of a control: it fills the control, and handles the control's keys through the
	/// key action mappings its control gives.</summary>
	public abstract class ControlUIElementBase : UIElement
	{
		readonly Control control;
		readonly Control ultraControl;

		protected ControlUIElementBase(Control control, Control ultraControl) : base(null)
		{
			this.control = control;
			this.ultraControl = ultraControl;
		}

		public override Control Control { get { return control; } }
		public Control UltraControl { get { return ultraControl; } }
		public override ControlUIElementBase ControlElement { get { return this; } }

		protected virtual int ChildElementArrayCapacity { get { return 10; } }
		protected virtual bool SupportsVerticalMousePanning { get { return false; } }
		protected virtual void OnMousePanVertical(int delta) { }
		internal void PanVertical(int delta) { if (SupportsVerticalMousePanning) OnMousePanVertical(delta); }

		protected virtual KeyActionMappingsBase KeyActionMappings { get { return null; } }
		protected virtual long CurrentState { get { return 0; } }
		protected virtual bool PerformKeyAction(Enum actionCode, bool shiftKeyDown, bool ctlKeyDown) { return false; }

		/// <summary>Performs the action of the first mapping of the key whose states and modifier keys match.</summary>
		internal bool ProcessKey(Keys keyData)
		{
			KeyActionMappingsBase mappings = KeyActionMappings;
			if (mappings == null) return false;
			long state = CurrentState;
			bool shift = (keyData & Keys.Shift) != 0, ctl = (keyData & Keys.Control) != 0;
			foreach (KeyActionMappingBase m in mappings.Matching(keyData, state))
				if (PerformKeyAction(m.ActionCode, shift, ctl)) return true;
			return false;
		}
	}
}
