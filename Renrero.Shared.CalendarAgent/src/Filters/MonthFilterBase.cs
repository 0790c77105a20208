/*
 * An abstract base for month and week view draw filters that keeps its drawing resources in static
 * fields, created once by the static constructor and shared by every subclass and instance.
 * GetPhasesToFilter claims phases for day-of-week headers, day cells, day numbers, appointment
 * elements and the more-activity indicator. The public DrawElement resolves the appointment
 * context and the rect, then hands off to the protected overload that subclasses override. The
 * base overload only tiles the overflow image into the more-activity indicator.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Drawing.Imaging;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using Pen = System.Drawing.Pen;

namespace Renrero.Shared.CalendarAgent.Filters
{
	/// <summary>
	/// Summary description for MonthFilterBase.
	/// </summary>
	public abstract class MonthFilterBase : ICFilter, IUIElementDrawFilter
	{

		#region Private Members

		/// <summary>
		/// These are static, so all instances share the same bitmaps, brushes and pens, and
		/// disposing one from any instance affects every filter.
		/// </summary>
		protected static Bitmap overflow;
		protected static Bitmap dayofweek;

		protected static Bitmap dayHeader;
		protected static Bitmap dayHeaderSelected;
		protected static Bitmap dayHeaderToday;

		protected static Brush dayBackgroundBrush;
		protected static Brush dayOffMonthBrush;
		protected static Brush daySelectedBrush;
		
		protected static Pen borderPen;
		protected static Pen todayPen;
		protected static Pen selectedPen;

		protected static ImageAttributes tileAttributes;


		protected static StringFormat format;
		#endregion //Private Members

		#region Constructors

		/// <summary>
		/// Runs once before the type is first used. If an image resource is missing it throws, and
		/// the type then fails with TypeInitializationException on every later use.
		/// </summary>
		static MonthFilterBase()
		{

			LoadImages();

			dayBackgroundBrush	= new SolidBrush( Color.FromArgb( 250,250,250 ) ); //day
			dayOffMonthBrush		= new SolidBrush( Color.FromArgb( 216, 216 ,216 ) );
			// A shared system brush, unlike the brushes created here.
			daySelectedBrush		= Brushes.White;
			borderPen				= new Pen( Color.FromArgb( 189, 189,189 ) ); //day
			todayPen				 = new Pen( Color.FromArgb( 0, 119, 255 ) );
			selectedPen			 = new Pen( Color.FromArgb( 248, 200, 24) );

			// A single-line text layout, right-aligned and centred vertically, available to
			// subclasses.
			format = new StringFormat(StringFormatFlags.NoWrap);
			format.LineAlignment = StringAlignment.Center;
			format.Alignment = StringAlignment.Far;

			tileAttributes = new ImageAttributes();
			tileAttributes.SetWrapMode(System.Drawing.Drawing2D.WrapMode.Tile);
		}

		public MonthFilterBase()
		{
		}


		#endregion //Constructors

		#region Base Class Overrides

		#region IUIElementDrawFilter Members

		/// <summary>
		/// Virtual so subclasses can change the phases. The week-view and single-month day types
		/// are both listed, so one filter serves either view.
		/// </summary>
		public virtual Infragistics.Win.DrawPhase GetPhasesToFilter( ref UIElementDrawParams drawParams )
		{
			if( drawParams.Element is Infragistics.Win.UltraWinSchedule.MonthViewSingle.DayOfWeekHeaderUIElement )
			{
				return Infragistics.Win.DrawPhase.AfterDrawImageBackground;
			}

			if ( drawParams.Element is Infragistics.Win.UltraWinSchedule.WeekView.DayUIElement || drawParams.Element is Infragistics.Win.UltraWinSchedule.MonthViewSingle.DayUIElement )
				return Infragistics.Win.DrawPhase.BeforeDrawTheme | Infragistics.Win.DrawPhase.AfterDrawBorders | Infragistics.Win.DrawPhase.AfterDrawImageBackground;

			if( drawParams.Element is Infragistics.Win.UltraWinSchedule.WeekView.DayNumberUIElement || drawParams.Element is Infragistics.Win.UltraWinSchedule.MonthViewSingle.DayNumberUIElement )
			{
				return Infragistics.Win.DrawPhase.BeforeDrawElement ;
			}

			if ( drawParams.Element is Infragistics.Win.UltraWinSchedule.MonthViewSingle.SingleDayAppointmentUIElement)
				return Infragistics.Win.DrawPhase.BeforeDrawElement;

			if ( drawParams.Element is Infragistics.Win.UltraWinSchedule.MonthViewSingle.MultiDayAppointmentUIElement)
				return Infragistics.Win.DrawPhase.BeforeDrawElement;

			if ( drawParams.Element is Infragistics.Win.UltraWinSchedule.MonthViewSingle.MoreActivityIndicatorUIElement )
				return Infragistics.Win.DrawPhase.AfterDrawChildElements | Infragistics.Win.DrawPhase.AfterDrawImageBackground;

			return Infragistics.Win.DrawPhase.None;
		}

		/// <summary>
		/// Resolves the context once and forwards it, so overrides receive the appointment (null
		/// when the element has none) and the element rect without looking them up.
		/// </summary>
		public virtual bool DrawElement( DrawPhase drawPhase, ref UIElementDrawParams drawParams )
		{
			Appointment appointment = drawParams.Element.GetContext( typeof( Appointment ) ) as Appointment;
			Rectangle rect = drawParams.Element.Rect;

			return this.DrawElement( drawPhase, ref drawParams, appointment, rect );
		}

		protected virtual bool DrawElement( DrawPhase drawPhase, ref UIElementDrawParams drawParams, Appointment appointment, Rectangle rect )
		{
			if ( drawParams.Element is Infragistics.Win.UltraWinSchedule.MonthViewSingle.MoreActivityIndicatorUIElement )
			{
				if ( (drawParams.DrawPhase & DrawPhase.AfterDrawImageBackground) == DrawPhase.AfterDrawImageBackground )
				{
					drawParams.DrawImage( overflow, drawParams.Element.Rect, false,tileAttributes );
				}
			}

			// True for every element, so elements filtered at BeforeDrawElement lose their default
			// drawing unless an override draws them.
			return true;

		}

		#endregion //IUIElementDrawFilter Members
		#endregion //Base Class Overrides

		private static void LoadImages()
		{
			// Resources are read from the assembly containing SingleMonthView, and the manifest
			// names must match exactly.
			System.Reflection.Assembly assembly = System.Reflection.Assembly.GetAssembly(typeof(SingleMonthView));

			dayHeader			  = new Bitmap(assembly.GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.SingleMonthView.MonthDateBg.png"));
			dayHeaderSelected = new Bitmap(assembly.GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.SingleMonthView.MonthDateBgSelected.png"));
			dayHeaderToday	  = new Bitmap(assembly.GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.SingleMonthView.MonthDateBgToday.png"));
			overflow = new Bitmap(assembly.GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.Overflow.png"));
			dayofweek = new Bitmap(assembly.GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.SingleMonthView.DayOfWeek.png"));
		}
	}
}
