#region Using directives

using System;
using System.Windows.Forms;
using System.Drawing;

using Infragistics.Shared;


#endregion Using directives

namespace Infragistics.Win.UltraWinSchedule.MonthViewMulti
{
	/// <summary>
	/// A <see cref="UIElement"/> derived class that represents a day of week header element in a <see cref="UltraCalendarInfo"/>.
	/// </summary>
	public class DayOfWeekHeaderUIElement : TextUIElement
	{
		
		#region Member Variables

		private DayOfWeek			dayOfWeek		= null;
		private UltraMonthViewMultiBase			monthViewMulti	= null;
		
		#endregion Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="DayOfWeekHeaderUIElement"/> class.
		/// </summary>
		/// <param name="parent">Specifies the parent element.</param>
		/// <param name="dayOfWeek">Specifies the associated <see cref="DayOfWeek"/>.</param>
		public DayOfWeekHeaderUIElement( UIElement parent, DayOfWeek dayOfWeek ) : base( parent, string.Empty )
		{
			this.dayOfWeek			= dayOfWeek;
			// The day of week doubles as the element context so lookups by DayOfWeek find this
			// header.
			base.PrimaryContext		= dayOfWeek;

			this.monthViewMulti		= (UltraMonthViewMultiBase)base.ControlElement.UltraControl;

			this.Text				= this.monthViewMulti.GetDayOfWeekCaption( this.dayOfWeek );
			
		}

		#endregion Constructor
		
		#region Static Constructor
		
		static DayOfWeekHeaderUIElement()
		{
			// Shared defaults for every header: transparent back, window-text border, centred
			// text.
			defaultAppData = new AppearanceData();
			defaultAppData.BackColor	= Color.Transparent;
			defaultAppData.BorderColor	= SystemColors.WindowText;
			defaultAppData.TextHAlign	= HAlign.Center;
			defaultAppData.TextVAlign	= VAlign.Middle;			
		}

		#endregion Static Constructor

		#region Reset

		internal void Reset(  DayOfWeek dayOfWeek )
		{
			this.dayOfWeek			= dayOfWeek;
			base.PrimaryContext		= dayOfWeek;
			
            // UWCHC09116
            // Recalculate the text when we reset.
            //
            this.Text				= this.monthViewMulti.GetDayOfWeekCaption( this.dayOfWeek );			           
		}


		#endregion Reset

		#region Properties

		/// <summary>
		/// The <see cref="DayOfWeek"/> object for this day of the week header.
		/// </summary>
		public DayOfWeek DayOfWeek 
		{
			get
			{
				return this.dayOfWeek;
			}
		}
			
		/// <summary>
		/// Returns the border style of the <see cref="DayOfWeekHeaderUIElement"/>.
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get
			{				
				return UIElementBorderStyle.Solid;
			}
		}

		/// <summary>
		/// Returns the border sides of the <see cref="DayOfWeekHeaderUIElement"/>.
		/// </summary>
		public override Border3DSide BorderSides
		{
			get
			{
				// In terms of border drawing, a day of week header corresponds
				// closest to a column heading, so default to header borders
				// 
				return Border3DSide.Bottom;
			}
		}
		
			#endregion Properties	

		#region Overrides

				#region InitAppearance

		/// <summary>
		/// InitAppearance
		/// </summary>
		/// <param name="appearance">AppearanceData</param>
		/// <param name="requestedProps">AppearancePropFlags</param>
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			// Enabled follows the day of week each time appearance is resolved, so a change shows
			// up on the next paint.
			this.Enabled = dayOfWeek.Enabled;
			this.monthViewMulti.ResolveDayOfWeekHeaderAppearance( dayOfWeek.DayOfTheWeek, ref appearance, ref requestedProps, false );
		}

				#endregion InitAppearance	

				#region DrawBackColor

		/// <summary>
		/// DrawBackColor
		/// </summary>
		/// <param name="drawParams">UIElementDrawParams</param>
		protected override void DrawBackColor( ref UIElementDrawParams drawParams )
		{
			drawParams.DrawBackColor( this.RectInsideBorders );
		}

				#endregion DrawBackColor	    				
				
				#region SelectableItem

		/// <summary>
		/// Returns the selectable item that this element is.
		/// </summary>
		public override ISelectableItem SelectableItem
		{
			get
			{
				// With month selection on, clicking a header selects the whole month; otherwise
				// selection falls through to the parent.
				if( this.monthViewMulti.AllowMonthSelection )
				{
					MonthUIElement monthUIElem = (MonthUIElement)this.GetAncestor( typeof(MonthUIElement)  );
					return monthUIElem.VisibleMonth.Month;
				}

				if( this.Parent != null )
					return this.Parent.SelectableItem;

				return null;
			}
		}

				#endregion SelectableItem				
		
				#region AdjustTextDisplayRect

		/// <summary>
		/// Method used to resize the text rect which will be used in calculating the desired text rect.
		/// </summary>
		/// <param name="displayRect">Current text display rectangle</param>		
		protected override void AdjustTextDisplayRect( ref Rectangle displayRect )
		{
			AppearanceData appearance = new Infragistics.Win.AppearanceData();
			AppearancePropFlags requestedAppearance = AppearancePropFlags.TextHAlign | AppearancePropFlags.TextVAlign;

			Size textAdjustment = this.monthViewMulti.MonthSizeInfo.TextUIElementAdjustment;
			this.InitAppearance( ref appearance, ref requestedAppearance );
			
			// Widened by the adjustment; for centre or right alignment the rect also moves left by
			// that amount. Example: adjustment 2, X 10, width 20 gives X 8, width 22.
			displayRect.Width += textAdjustment.Width;
			switch ( appearance.TextHAlign )
			{
				case Infragistics.Win.HAlign.Left:
					break;
				default:
				case Infragistics.Win.HAlign.Center:
				case Infragistics.Win.HAlign.Right:
					displayRect.X -= textAdjustment.Width;
					break;
			}

			// Top alignment moves the text up, bottom moves it down, middle leaves it.
			switch ( appearance.TextVAlign )
			{
				case Infragistics.Win.VAlign.Top:
					displayRect.Y -= textAdjustment.Height;
					break;
				case Infragistics.Win.VAlign.Middle:
					break;
				default:
				case Infragistics.Win.VAlign.Bottom:
					displayRect.Y += textAdjustment.Height;
					break;
			}
		}

				#endregion AdjustTextDisplayRect
				
				#region DrawForeground

		/// <summary>
		/// <see cref="TextUIElement"/>Draws the foreground of the this element.
		/// </summary>
		/// <param name="drawParams">UIElementDrawParams</param>
		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			if ( this.monthViewMulti.OverrideFontSettings )
				monthViewMulti.InitializeFontOverride( ref drawParams.AppearanceData );
		
			base.DrawForeground( ref drawParams );
		}

				#endregion DrawForeground

		#endregion Overrides
	
		#region Fields

		static internal AppearanceData defaultAppData;

		#endregion
	}

}
