// Stand-in for the component library's appearances (Infragistics.Win): AppearanceData (the resolved values
// an element draws with), FontData, Appearance (a settable, mergeable set of values), AppearanceHolder and
// AppearancesCollection. Merging copies only the values that are set and still asked for, so the first
// appearance merged wins, as the callers expect.
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win
{
	/// <summary>The font settings of an appearance; a value not set is null, 0 or Default.</summary>
	public class FontData : SubObjectBase
	{
		string name;
		float size;
		DefaultableBoolean bold, italic, underline, strikeout;

		public string Name { get { return name; } set { name = value; NotifyPropChange(FontDataPropIds.Name); } }
		public float SizeInPoints { get { return size; } set { size = value; NotifyPropChange(FontDataPropIds.Size); } }
		public DefaultableBoolean Bold { get { return bold; } set { bold = value; NotifyPropChange(FontDataPropIds.Bold); } }
		public DefaultableBoolean Italic { get { return italic; } set { italic = value; NotifyPropChange(FontDataPropIds.Italic); } }
		public DefaultableBoolean Underline { get { return underline; } set { underline = value; NotifyPropChange(FontDataPropIds.Underline); } }
		public DefaultableBoolean Strikeout { get { return strikeout; } set { strikeout = value; NotifyPropChange(FontDataPropIds.Strikeout); } }

		public string BoldAsString
		{
			get { return bold.ToString(); }
			set { Bold = (DefaultableBoolean)Enum.Parse(typeof(DefaultableBoolean), value, true); }
		}

		internal AppearancePropFlags SetFlags
		{
			get
			{
				AppearancePropFlags f = 0;
				if (!string.IsNullOrEmpty(name)) f |= AppearancePropFlags.FontName;
				if (size > 0) f |= AppearancePropFlags.FontSize;
				if (bold != DefaultableBoolean.Default) f |= AppearancePropFlags.FontBold;
				if (italic != DefaultableBoolean.Default) f |= AppearancePropFlags.FontItalic;
				if (underline != DefaultableBoolean.Default) f |= AppearancePropFlags.FontUnderline;
				if (strikeout != DefaultableBoolean.Default) f |= AppearancePropFlags.FontStrikeout;
				return f;
			}
		}

		/// <summary>Copies the set values that are asked for into target, and clears their flags.</summary>
		internal void MergeInto(FontData target, ref AppearancePropFlags requested)
		{
			AppearancePropFlags f = SetFlags & requested;
			if ((f & AppearancePropFlags.FontName) != 0) target.name = name;
			if ((f & AppearancePropFlags.FontSize) != 0) target.size = size;
			if ((f & AppearancePropFlags.FontBold) != 0) target.bold = bold;
			if ((f & AppearancePropFlags.FontItalic) != 0) target.italic = italic;
			if ((f & AppearancePropFlags.FontUnderline) != 0) target.underline = underline;
			if ((f & AppearancePropFlags.FontStrikeout) != 0) target.strikeout = strikeout;
			requested &= ~f;
		}

		static bool On(DefaultableBoolean b, bool fallback) { return b == DefaultableBoolean.Default ? fallback : b == DefaultableBoolean.True; }

		/// <summary>A font from the base font with these settings applied, or null when none is set.</summary>
		internal Font CreateFont(Font baseFont)
		{
			if (SetFlags == 0) return null;
			if (baseFont == null) baseFont = Control.DefaultFont;
			FontStyle st = 0;
			if (On(bold, baseFont.Bold)) st |= FontStyle.Bold;
			if (On(italic, baseFont.Italic)) st |= FontStyle.Italic;
			if (On(underline, baseFont.Underline)) st |= FontStyle.Underline;
			if (On(strikeout, baseFont.Strikeout)) st |= FontStyle.Strikeout;
			return new Font(string.IsNullOrEmpty(name) ? baseFont.FontFamily.Name : name, size > 0 ? size : baseFont.SizeInPoints, st, GraphicsUnit.Point);
		}
	}

	/// <summary>The appearance values an element resolves and draws with; each value counts only once its flag is set.</summary>
	public struct AppearanceData
	{
		AppearancePropFlags set;
		Color backColor, backColor2, borderColor, foreColor;
		GradientStyle backGradientStyle;
		Image image;
		Image imageBackground;
		HAlign imageHAlign, textHAlign;
		VAlign imageVAlign, textVAlign;
		Alpha backColorAlpha, borderAlpha, foregroundAlpha;
		int alphaLevel;
		Cursor cursor;
		FontData fontData;

		void Set(AppearancePropFlags f) { set |= f; }

		public bool HasPropertyBeenSet(AppearancePropFlags flags)
		{
			AppearancePropFlags all = set | (fontData == null ? 0 : fontData.SetFlags);
			return (all & flags) != 0;
		}

		public Color BackColor { get { return backColor; } set { backColor = value; Set(AppearancePropFlags.BackColor); } }
		public Color BackColor2 { get { return backColor2; } set { backColor2 = value; Set(AppearancePropFlags.BackColor2); } }
		public GradientStyle BackGradientStyle { get { return backGradientStyle; } set { backGradientStyle = value; Set(AppearancePropFlags.BackGradientStyle); } }
		public Color BorderColor { get { return borderColor; } set { borderColor = value; Set(AppearancePropFlags.BorderColor); } }
		public Color ForeColor { get { return foreColor; } set { foreColor = value; Set(AppearancePropFlags.ForeColor); } }
		public Image Image { get { return image; } set { image = value; Set(AppearancePropFlags.Image); } }
		public Image ImageBackground { get { return imageBackground; } set { imageBackground = value; Set(AppearancePropFlags.ImageBackground); } }
		public HAlign ImageHAlign { get { return imageHAlign; } set { imageHAlign = value; Set(AppearancePropFlags.ImageHAlign); } }
		public VAlign ImageVAlign { get { return imageVAlign; } set { imageVAlign = value; Set(AppearancePropFlags.ImageVAlign); } }
		public HAlign TextHAlign { get { return textHAlign; } set { textHAlign = value; Set(AppearancePropFlags.TextHAlign); } }
		public VAlign TextVAlign { get { return textVAlign; } set { textVAlign = value; Set(AppearancePropFlags.TextVAlign); } }
		public Alpha BackColorAlpha { get { return backColorAlpha; } set { backColorAlpha = value; Set(AppearancePropFlags.BackColorAlpha); } }
		public Alpha BorderAlpha { get { return borderAlpha; } set { borderAlpha = value; Set(AppearancePropFlags.BorderAlpha); } }
		public Alpha ForegroundAlpha { get { return foregroundAlpha; } set { foregroundAlpha = value; Set(AppearancePropFlags.ForegroundAlpha); } }
		public int AlphaLevel { get { return alphaLevel; } set { alphaLevel = value; Set(AppearancePropFlags.AlphaLevel); } }
		public Cursor Cursor { get { return cursor; } set { cursor = value; Set(AppearancePropFlags.Cursor); } }

		public FontData FontData { get { return fontData ?? (fontData = new FontData()); } }
		public bool HasFontData { get { return fontData != null && fontData.SetFlags != 0; } }

		/// <summary>A new font: the base font with this data's font settings; null when none is set.</summary>
		public Font CreateFont(Font baseFont)
		{
			return fontData == null ? null : fontData.CreateFont(baseFont);
		}

		/// <summary>Copies the values of source that are set and asked for into target, clearing their flags in requested.</summary>
		public static void Merge(ref AppearanceData target, ref AppearanceData source, ref AppearancePropFlags requested)
		{
			AppearancePropFlags f = source.set & requested;
			if (f != 0)
			{
				if ((f & AppearancePropFlags.BackColor) != 0) target.BackColor = source.backColor;
				if ((f & AppearancePropFlags.BackColor2) != 0) target.BackColor2 = source.backColor2;
				if ((f & AppearancePropFlags.BackGradientStyle) != 0) target.BackGradientStyle = source.backGradientStyle;
				if ((f & AppearancePropFlags.BorderColor) != 0) target.BorderColor = source.borderColor;
				if ((f & AppearancePropFlags.ForeColor) != 0) target.ForeColor = source.foreColor;
				if ((f & AppearancePropFlags.Image) != 0) target.Image = source.image;
				if ((f & AppearancePropFlags.ImageBackground) != 0) target.ImageBackground = source.imageBackground;
				if ((f & AppearancePropFlags.ImageHAlign) != 0) target.ImageHAlign = source.imageHAlign;
				if ((f & AppearancePropFlags.ImageVAlign) != 0) target.ImageVAlign = source.imageVAlign;
				if ((f & AppearancePropFlags.TextHAlign) != 0) target.TextHAlign = source.textHAlign;
				if ((f & AppearancePropFlags.TextVAlign) != 0) target.TextVAlign = source.textVAlign;
				if ((f & AppearancePropFlags.BackColorAlpha) != 0) target.BackColorAlpha = source.backColorAlpha;
				if ((f & AppearancePropFlags.BorderAlpha) != 0) target.BorderAlpha = source.borderAlpha;
				if ((f & AppearancePropFlags.ForegroundAlpha) != 0) target.ForegroundAlpha = source.foregroundAlpha;
				if ((f & AppearancePropFlags.AlphaLevel) != 0) target.AlphaLevel = source.alphaLevel;
				if ((f & AppearancePropFlags.Cursor) != 0) target.Cursor = source.cursor;
				requested &= ~f;
			}
			if (source.fontData != null && (requested & AppearancePropFlags.FontData) != 0)
				source.fontData.MergeInto(target.FontData, ref requested);
		}
	}

	/// <summary>A set of appearance values that can be merged into an AppearanceData.</summary>
	public abstract class AppearanceBase : SubObjectBase
	{
		internal AppearanceData data;

		public abstract void MergeData(ref AppearanceData appData, ref AppearancePropFlags requestedProps);
		public abstract FontData FontData { get; }
	}

	/// <summary>An appearance a designer or the code sets up; each change is told to its listeners.</summary>
	public class Appearance : AppearanceBase
	{
		bool fontHooked;
		object image;

		public Appearance() { }

		public override FontData FontData
		{
			get
			{
				FontData f = data.FontData;
				if (!fontHooked) f.SubObjectPropChanged += SubObjectPropChangeHandler;
				fontHooked = true;
				return f;
			}
		}

		void Changed(AppearancePropIds id) { NotifyPropChange(id); }

		public Color BackColor { get { return data.BackColor; } set { data.BackColor = value; Changed(AppearancePropIds.BackColor); } }
		public Color BackColor2 { get { return data.BackColor2; } set { data.BackColor2 = value; Changed(AppearancePropIds.BackColor2); } }
		/// <summary>
		/// This value is kept apart from the merged data and a set raises no change notification in
		/// this stub, unlike the library's Appearance, which notifies listeners and resolves it
		/// when merging.
		/// </summary>
		public Color BackColorDisabled2 { get; set; }
		public GradientStyle BackGradientStyle { get { return data.BackGradientStyle; } set { data.BackGradientStyle = value; Changed(AppearancePropIds.BackGradientStyle); } }
		public Alpha BackColorAlpha { get { return data.BackColorAlpha; } set { data.BackColorAlpha = value; Changed(AppearancePropIds.BackColorAlpha); } }
		public Color BorderColor { get { return data.BorderColor; } set { data.BorderColor = value; Changed(AppearancePropIds.BorderColor); } }
		public Color ForeColor { get { return data.ForeColor; } set { data.ForeColor = value; Changed(AppearancePropIds.ForeColor); } }
		/// <summary>The image as it was given (an image or an icon); elements draw it as an image.</summary>
		public object Image
		{
			get { return image; }
			set
			{
				image = value;
				// Anything other than an Image or Icon, such as an image-list index, which the
				// library's Appearance resolves through the control's image list, leaves the drawn
				// image null in this stub.
				data.Image = value is Icon ? ((Icon)value).ToBitmap() : value as Image;
				Changed(AppearancePropIds.Image);
			}
		}
		public Image ImageBackground { get { return data.ImageBackground; } set { data.ImageBackground = value; Changed(AppearancePropIds.ImageBackground); } }
		/// <summary>
		/// This stub does not notify listeners when the style is set and never merges it, unlike
		/// the library's Appearance, which does both.
		/// </summary>
		public ImageBackgroundStyle ImageBackgroundStyle { get; set; }
		public HAlign TextHAlign { get { return data.TextHAlign; } set { data.TextHAlign = value; Changed(AppearancePropIds.TextHAlign); } }

		public override void MergeData(ref AppearanceData appData, ref AppearancePropFlags requestedProps)
		{
			AppearanceData.Merge(ref appData, ref data, ref requestedProps);
		}
	}

	/// <summary>The appearances a control shares among its sub-objects.</summary>
	public class AppearancesCollection : System.Collections.CollectionBase
	{
		public AppearancesCollection() { }

		public int Add(AppearanceBase appearance) { return List.Add(appearance); }
		public bool Contains(AppearanceBase appearance) { return List.Contains(appearance); }
		public AppearanceBase this[int index] { get { return (AppearanceBase)List[index]; } }
	}

	/// <summary>Holds an appearance for an object, creating it when first asked for, and passes on its changes.</summary>
	public class AppearanceHolder : SubObjectBase
	{
		AppearanceBase appearance;

		public AppearanceHolder() { }

		/// <summary>The collection the appearance is kept in (the control's Appearances).</summary>
		public AppearancesCollection Collection { get; set; }

		public bool HasAppearance { get { return appearance != null; } }

		/// <summary>The appearance itself, whose changes the holder listens to.</summary>
		public AppearanceBase RootAppearance { get { return appearance; } }

		public AppearanceBase Appearance
		{
			get
			{
				if (appearance == null) Appearance = new Appearance();
				return appearance;
			}
			set
			{
				if (appearance == value) return;
				if (appearance != null) appearance.SubObjectPropChanged -= SubObjectPropChangeHandler;
				appearance = value;
				if (appearance != null)
				{
					appearance.SubObjectPropChanged += SubObjectPropChangeHandler;
					if (Collection != null && !Collection.Contains(appearance)) Collection.Add(appearance);
				}
				NotifyPropChange(AppearancePropIds.Appearance);
			}
		}

		public bool ShouldSerialize() { return appearance != null; }

		public void Reset()
		{
			if (appearance != null) appearance.SubObjectPropChanged -= SubObjectPropChangeHandler;
			appearance = null;
		}

		public AppearanceHolder Clone()
		{
			AppearanceHolder h = new AppearanceHolder();
			h.Collection = Collection;
			if (appearance != null) h.Appearance = appearance;
			return h;
		}
	}
}
