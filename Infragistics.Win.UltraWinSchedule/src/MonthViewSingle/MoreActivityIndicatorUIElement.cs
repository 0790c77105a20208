using System;
using System.Drawing;

namespace Infragistics.Win.UltraWinSchedule.MonthViewSingle
{
	/// <summary>
	/// Summary description for MoreActivityIndicatorUIElement.
	/// </summary>
	public class MoreActivityIndicatorUIElement : UIElement
	{

		/// <summary>
		/// This is the day that the indicator is tied to; it is passed with the click event and
		/// used to find the day cell.
		/// </summary>
		private DateTime		date;
		

		#region Constructor

		/// <summary>
		/// Constructor for UI element of MoreActivityIndicator.
		/// </summary>
		/// <param name="parent">Parent of this UIElement.</param>
		/// <param name="date">Date on which this indicator is present.</param>
		public MoreActivityIndicatorUIElement(UIElement parent, DateTime date) : base( parent ) 
		{
			this.date = date;
		}
		#endregion

		#region OnClick
		/// <summary>
		/// Resolves this click action.
		/// </summary>
		protected override void OnClick( )
		{
			UltraMonthViewSingleBase control = (UltraMonthViewSingleBase)this.Control;
		
			// The host is cast to the shared base type, so both the month view and the week view
			// raise the click event.
			MoreActivityIndicatorClickedEventArgs eventArgs = new MoreActivityIndicatorClickedEventArgs( control, this.Date );

			control.OnMoreActivityIndicatorClicked(eventArgs);
			base.OnClick();
		}

		#endregion

		#region PositionChildElements

		/// <summary>
		/// Positions the childs of the this UIElement.
		/// </summary>
		protected override void PositionChildElements( )
		{
			// clear items 
			if ( this.childElementsCollection != null )
				this.childElementsCollection.Clear();

			// The indicator sets its own Rect to the image size, anchored to the bottom-right
			// corner of the day's inner area.
			Image indicator = MoreActivityIndicator.GetMoreActivityIndicator( true );

			ImageUIElement indicatorEl = new ImageUIElement(this, indicator);
			//Create a retec of the svae size as that of the indicator image, but it shoul dbe the parent of the day
			Rectangle indicatorRect = new Rectangle ( this.GetDayUIElementRectInsideBorders().Right - indicator.Width,this.GetDayUIElementRectInsideBorders().Bottom - indicator.Height , indicator.Width, indicator.Height );
			//Set the rect
			this.Rect = indicatorRect;

			// The child's rect is assigned only after this.Rect has been set, so it reflects the
			// new bounds.
			indicatorEl.Rect = this.RectInsideBorders;

			this.ChildElements.Add(indicatorEl);
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Date Property for the MoreActivityIndicatorUIElement.
		/// </summary>
		public DateTime Date
		{
			get {return date;}
		}

		#endregion		

		#region Helper Methods

		/// <summary>
		/// Returns the rect of the DayUIElement.
		/// </summary>
		/// <returns>Returns the DayUIElement rect.</returns>
		private Rectangle GetDayUIElementRectInsideBorders()
		{
			UIElement dayUIElement = null;
			if(this.Control is UltraMonthViewSingle)
			{
				UltraMonthViewSingle control = this.Control as UltraMonthViewSingle;
				dayUIElement = control.FindDayUIElement(this.Date);
			}
			else
			{
				// Any host that is not an UltraMonthViewSingle is assumed to be an UltraWeekView;
				// with another host, the as cast gives null and the call throws.
				UltraWeekView control = this.Control as UltraWeekView;
				dayUIElement = control.FindDayUIElement(this.Date);
			}


			if(dayUIElement != null)
				return dayUIElement.RectInsideBorders;

			// When no day element is found, an empty rectangle is returned, which places the
			// indicator at negative coordinates sized to the image.
			return new System.Drawing.Rectangle();					
				
		}

		#endregion
	}
}
