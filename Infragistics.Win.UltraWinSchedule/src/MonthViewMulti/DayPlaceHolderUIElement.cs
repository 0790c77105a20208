#region Using directives

using System.Windows.Forms;

using Infragistics.Shared;





#endregion Using directives

namespace Infragistics.Win.UltraWinSchedule.MonthViewMulti
{	
	/// <summary>
	/// A <see cref="UIElement"/> derived class that represents an abstract day with no calendar context.
	/// </summary>
	public class DayPlaceHolderUIElement : UIElement
	{
		
		#region Member Variables

		private UltraMonthViewMultiBase			monthViewMulti		= null;
		private int								position			= 0;
		private int								visibleWeek			= 0;
		
		#endregion Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="DayPlaceHolderUIElement"/> class.
		/// </summary>
		/// <param name="parent">Specifies the parent element.</param>
		/// <param name="position">Specifies the zero-based position within the parent week.</param>
		/// <param name="visibleWeek">Zero-based index of week within <see cref="VisibleMonth"/></param>
		public DayPlaceHolderUIElement( UIElement parent, int position, int visibleWeek ) : base( parent )
		{
			this.monthViewMulti		= (UltraMonthViewMultiBase)base.ControlElement.UltraControl;
			this.position			= position;
			this.visibleWeek		= visibleWeek;
		}

		#endregion Constructor

		#region Reset

		internal void Reset(  int position,  int visibleWeek )
		{
			this.position			= position;
			this.visibleWeek		= visibleWeek;			
		}

		#endregion Reset

		#region Overrides

			#region BorderStyle

		/// <summary>
		/// Returns or sets the border style of this element.
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get
			{
				return this.monthViewMulti.BorderStyleDayResolved;
			}
		}

			#endregion BorderStyle
			
			#region BorderSides

		/// <summary>
		/// Returns or sets the border sides of this element.
		/// </summary>
		public override Border3DSide BorderSides
		{
			get
			{
				return CalculateBorderSides();
			}
		}
		
		private Border3DSide CalculateBorderSides()
		{
			// Without the partial day border each placeholder draws all four sides; otherwise
			// sides are chosen so neighbouring cells do not double the shared lines.
			if( !monthViewMulti.MonthSizeInfo.IsPartialDayBorder )
				return Border3DSide.All;

			Border3DSide borderSides = Border3DSide.Right;
			VisibleMonth visibleMonth = this.VisibleMonth;

			// Only the first week draws a top edge, and only when no day-of-week header supplies
			// that line.
			if ( visibleWeek == 0 && !visibleMonth.HasDayOfWeekHeader )
				borderSides |= Border3DSide.Top;

			// The leftmost placeholder draws its own left edge only when no week number column
			// sits beside it.
			if( !monthViewMulti.WeekNumbersVisible &&
				position == 0 )
				borderSides |= Border3DSide.Left;

			return borderSides | Border3DSide.Bottom;
		}

			#endregion BorderSides

			#region Properties

		private VisibleMonth		VisibleMonth
		{
			get
			{	
				return this.GetContext( typeof(VisibleMonth), true ) as VisibleMonth;
			}
		}

			#endregion Properties

		#endregion Overrides
	}
}
