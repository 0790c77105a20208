// Stand-in for the component library's display enums (Infragistics.Win): the values the project's code names.
using System;

namespace Infragistics.Win
{
	public enum DefaultableBoolean { Default, True, False }
	public enum Alpha { Default, Opaque, Transparent, UseAlphaLevel }
	public enum ImageBackgroundStyle { Default, Centered, Stretched, Tiled }
	public enum HAlign { Default, Left, Center, Right }
	public enum VAlign { Default, Top, Middle, Bottom }
	public enum GradientStyle { Default, None, Vertical, Horizontal }
	public enum UIElementBorderStyle { Default, None, Solid, Dotted, Dashed, Inset, Raised, Etched, InsetSoft, RaisedSoft }
	public enum UIElementButtonStyle { Default, Button, Button3D, ButtonSoft, Flat }
	public enum UIElementButtonState { Normal, MouseOver, MouseDown, MouseDownAndOver }

	/// <summary>The modifier keys a key mapping requires or refuses.</summary>
	[Flags]
	public enum SpecialKeys { Shift = 1, Ctrl = 2, Control = 2, Alt = 4, ShiftCtrl = 3, AltShift = 5, AltCtrl = 6, All = 7 }

	/// <summary>The phases of drawing an element, in order; a draw filter asks for those it wants.</summary>
	[Flags]
	public enum DrawPhase
	{
		None = 0,
		BeforeDrawElement = 1,
		PreDrawBackground = 2,
		BeforeDrawBackColor = 4,
		AfterDrawBackColor = 8,
		BeforeDrawImageBackground = 0x10,
		AfterDrawImageBackground = 0x20,
		BeforeDrawTheme = 0x40,
		AfterDrawTheme = 0x80,
		BeforeDrawBorders = 0x100,
		AfterDrawBorders = 0x200,
		BeforeDrawImage = 0x400,
		AfterDrawImage = 0x800,
		BeforeDrawForeground = 0x1000,
		AfterDrawForeground = 0x2000,
		BeforeDrawChildElements = 0x4000,
		AfterDrawChildElements = 0x8000,
		AfterDrawElement = 0x10000,
		AllPhases = 0x1FFFF
	}

	/// <summary>Which appearance properties are asked for or set.</summary>
	[Flags]
	public enum AppearancePropFlags : long
	{
		BackColor = 1, BackColor2 = 2, BackGradientStyle = 4, BackHatchStyle = 8, BorderColor = 0x10,
		ForeColor = 0x20, Image = 0x40, ImageHAlign = 0x80, ImageVAlign = 0x100, TextHAlign = 0x200,
		TextVAlign = 0x400, FontName = 0x800, FontSize = 0x1000, FontSizeInPoints = 0x1000, FontBold = 0x2000,
		FontItalic = 0x4000, FontUnderline = 0x8000, FontStrikeout = 0x10000, BackColorAlpha = 0x20000,
		BorderAlpha = 0x40000, ForegroundAlpha = 0x80000, AlphaLevel = 0x100000, ImageBackground = 0x200000,
		Cursor = 0x400000, BackColorDisabled = 0x800000, ForeColorDisabled = 0x1000000,
		FontData = FontName | FontSize | FontBold | FontItalic | FontUnderline | FontStrikeout,
		AllRender = 0x3FFFFF & ~Cursor | BackColorDisabled | ForeColorDisabled,
		AllRenderAndCursor = AllRender | Cursor,
		ResolveAll = AllRenderAndCursor
	}

	public enum AppearancePropIds { BackColor, BackColor2, BackGradientStyle, BorderColor, ForeColor, Image, ImageHAlign, ImageVAlign, TextHAlign, TextVAlign, FontData, BackColorAlpha, ImageBackground, ImageBackgroundStyle, Cursor, BackColorDisabled2, AlphaLevel, Appearance }
	public enum FontDataPropIds { Name, Size, Bold, Italic, Underline, Strikeout }
}
