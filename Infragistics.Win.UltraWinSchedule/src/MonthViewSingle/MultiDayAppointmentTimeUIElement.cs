using System;
using System.Drawing;

namespace Infragistics.Win.UltraWinSchedule.MonthViewSingle
{
	/// <summary>
	/// TimeArea UIElement
	/// </summary>
	public class MultiDayAppointmentTimeUIElement : UIElement
	{
    
		// Private data members
		//
		private bool isStartTime = true;

		/// <summary>
		/// Constructors
		/// </summary>
		/// <param name="parent"></param>
		public MultiDayAppointmentTimeUIElement( UIElement parent ) : base( parent )
		{
		}
		/// <summary>
		/// Constructors
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="isStartTime"></param>
		public MultiDayAppointmentTimeUIElement( UIElement parent, bool isStartTime ) : base( parent )
		{
			// The rect is computed here in the constructor because the parent's layout needs the
			// element's size before PositionChildElements runs.
			this.isStartTime = isStartTime;

			UltraMonthViewSingleBase monthView = (UltraMonthViewSingleBase)this.Control;

			int clockSizeConst     = monthView.GetClockImageSizeConst();
			int appointmentPadding = monthView.GetAppointmentPaddingConst( );

			// Work with the parent UIElement
			//
			MultiDayAppointmentUIElement multiDayAppointmentElement = (MultiDayAppointmentUIElement)this.Parent;

			// txtSize stays empty in Clock mode, so the height then comes from the clock size
			// alone.
			int txtWidth = 0;
			Size txtSize = new Size();

			// Resolve the DateTime of the start or end time areas depending on isStartTime
			// 
			if ( monthView.TimeDisplayStyle != TimeDisplayStyleEnum.Clock )
			{
				DateTime appointmentTime; 
				if(isStartTime)
					appointmentTime = multiDayAppointmentElement.Appointment.StartDateTime;
				else
					appointmentTime = multiDayAppointmentElement.Appointment.EndDateTime;

				if (monthView.TimeDisplayStyle == TimeDisplayStyleEnum.Time12Hour)
				{
					// Determine the size display area based on measurement string
					// 
					txtSize = monthView.MeasureString( monthView.GetTimeWithAMPMDesignator( appointmentTime, true ), this.Parent );
				}
				else if ( monthView.TimeDisplayStyle == TimeDisplayStyleEnum.Time24Hour)
				{
					// Determine the size display area based on measurement string
					// 
					txtSize = monthView.MeasureString( appointmentTime.ToString( "HH:mm" ), this.Parent );
				}
				else if ( monthView.TimeDisplayStyle == TimeDisplayStyleEnum.UseSystemSetting)
				{
					// Determine the size display area based on measurement string
					// 
					txtSize = monthView.MeasureString( UltraScheduleControlBase.GetFormattedAppointmentTime(multiDayAppointmentElement.Appointment, !isStartTime), this.Parent );
				}
				
				// This measures the same string that AddChildUIElements later draws, so the width
				// fits the text.
				txtWidth = txtSize.Width;
			}
			else  // The clock image size
			{
				txtWidth = clockSizeConst;
			}

			// Compute the element's height
			//
			int height = Math.Max( txtSize.Height, clockSizeConst );

			// Work out the starting x.
			//
			int x = 0;

			// The start time is placed at the left edge and the end time at the right edge, each
			// inset by half the padding.
			if( this.isStartTime )
				x = multiDayAppointmentElement.RectInsideBorders.Left  + appointmentPadding / 2;
			else 
				x = multiDayAppointmentElement.RectInsideBorders.Right - txtWidth - appointmentPadding / 2;

			// Find upper y
			//
			height += appointmentPadding;
				
			// Compute height and position the display area
			//
			int top  = multiDayAppointmentElement.RectInsideBorders.Top + 
				(int) ( Math.Ceiling( (double) ( multiDayAppointmentElement.RectInsideBorders.Height / 2 ) ) - 
				Math.Ceiling( (double) ( clockSizeConst / 2 ) ) ) + 1;

			// Work with the rect for this UIElement.
			// 
			Rect = new Rectangle( x, top, txtWidth + appointmentPadding, height );
		}

		// Private Methods
		//
		#region Private Methods

		#region DrawBackColor

		/// <summary>
		/// Returns the back color to use for the element.
		/// </summary>
		/// <param name="drawParams">The draw params.</param>
		protected override void DrawBackColor( ref UIElementDrawParams drawParams )
		{
			// Do nothing as this multi day appointment ui element has already drawn the background.
			// 
		}

		#endregion // DrawBackColor

		#region BorderStyle
		/// <summary>
		/// Returns the border style of this UIElement.
		/// </summary>
		public override UIElementBorderStyle BorderStyle 
		{
			get { return UIElementBorderStyle.None; }
		}

		#endregion // BorderStyle
    
		#region ClipChildren

		/// <summary>
		/// Returns ClipChildren.
		/// </summary>
		protected override bool ClipChildren
		{
			get
			{
				return true;
			}
		}

		#endregion // ClipChildren

		#region PositionChildElements

		/// <summary>
		/// Positions the childs of the this UIElement.
		/// </summary>
		protected override void PositionChildElements( )
		{
			// clear items 
			if ( this.childElementsCollection != null )
				this.childElementsCollection.Clear();

			// Work areas
			//
			this.AddChildUIElements( );
		}

		#endregion //PositionChildElements

		#region Cursor

		/// <summary>
		/// Gets the cursor to display when the mouse hovers over this UI element.
		/// </summary>
		/// <remarks>
		/// <para class="body">Whenever the mouse cursor hovers over a UIElement, it's <see cref="Cursor"/> property is queried. This provides a hook to allow the UIElement to show a different cursor to the operator than what is shown on the grid's <see cref="Control"/>.</para>
		/// </remarks>
		/// <seealso cref="TextUIElement.Cursor"/>		
		/// <seealso cref="EmbeddableUIElementBase.GetContext(Type)"/>
		public override System.Windows.Forms.Cursor Cursor
		{
			get
			{
				// An appointment appearance cursor overrides the default SizeAll move cursor.
				UltraMonthViewSingleBase monthView = (UltraMonthViewSingleBase)this.Control;
				MultiDayAppointmentUIElement multiDayAppointmentElement = (MultiDayAppointmentUIElement)this.Parent;
				AppearanceData appData = new AppearanceData();
				AppearancePropFlags requestedProps = AppearancePropFlags.Cursor;
				monthView.ResolveAppointmentAppearance(multiDayAppointmentElement.Appointment, ref appData, ref requestedProps);
				if (appData.Cursor != null)
					return appData.Cursor;
				
				return System.Windows.Forms.Cursors.SizeAll;
			}
		}

		#endregion //Cursor

		#region AddChildUIElements

		/// <summary>
		/// Method used to add child UIElements
		/// </summary>
		private void AddChildUIElements()
		{
			// Work with the host control
			// 
			UltraMonthViewSingleBase monthView = (UltraMonthViewSingleBase)this.Control;
			int clockSizeConst = monthView.GetClockImageSizeConst();
			int appointmentPadding = monthView.GetAppointmentPaddingConst();

			// Work with the parent UIElement
			//
			MultiDayAppointmentUIElement multiDayAppointmentElement = (MultiDayAppointmentUIElement)this.Parent;
			
			// Create a text element to add to this MultiDayAppointmentTimeUIElement
			// 
			if ( monthView.TimeDisplayStyle != TimeDisplayStyleEnum.Clock )
			{
				DateTime appointmentTime;
				if(isStartTime)
					appointmentTime = multiDayAppointmentElement.Appointment.StartDateTime;
				else
					appointmentTime = multiDayAppointmentElement.Appointment.EndDateTime;

				string appointmentTimeString = "";
				if (monthView.TimeDisplayStyle == TimeDisplayStyleEnum.Time12Hour)
				{
					appointmentTimeString = monthView.GetTimeWithAMPMDesignator( appointmentTime, true );
				}
				else if ( monthView.TimeDisplayStyle == TimeDisplayStyleEnum.Time24Hour )
				{
					// HH:mm uses a 24-hour clock with two-digit hours and minutes, matching the
					// string measured in the constructor.
					appointmentTimeString = appointmentTime.ToString("HH:mm");
				}
				else if ( monthView.TimeDisplayStyle == TimeDisplayStyleEnum.UseSystemSetting )
				{
					appointmentTimeString = UltraScheduleControlBase.GetFormattedAppointmentTime(multiDayAppointmentElement.Appointment, !isStartTime);
				}
						
				TextUIElement textElement = new TextUIElement( this, appointmentTimeString );
				this.ChildElements.Add( textElement );

				// determine the size display area based on measurement string
				// 
				Size displaySize = monthView.MeasureString( appointmentTimeString, this.Parent );

				if ( textElement != null )
				{
					textElement.Rect = this.RectInsideBorders;
				}
			}
			else  // monthView.TimeDisplayStyle = TimeDisplayStyleEnum.Clock
			{
				// Work with the host control
				//
				UltraMonthViewSingleBase monthViewSingle = this.Control as UltraMonthViewSingleBase;
				AppearanceData appData;
				appData = new AppearanceData();
				AppearancePropFlags requestedProps = AppearancePropFlags.ResolveAll;

				// Resolve the provided appearance data with the current context and current operational state.
				//
				MultiDayAppointmentUIElement appElement = (MultiDayAppointmentUIElement) this.Parent;
				Appointment appointment = appElement.Appointment;
				monthViewSingle.ResolveAppointmentAppearance( appointment, ref appData, ref requestedProps );

				// Retrieve an image with a clock on it that indicates the time.
				//
				DateTime time;
				if(isStartTime)
					time = appointment.StartDateTime;
				else
					time = appointment.EndDateTime;
				// Clock mode draws an image of the time, using the resolved appearance, instead of
				// text.
				Image image = Clock.GetClockImage( time, appData );

				// Create the element that displays the image.
				// 
				ImageUIElement imgElement = new ImageUIElement( this, image );
				this.ChildElements.Add( imgElement );
				imgElement.Rect = this.RectInsideBorders;
			}

		}

		#endregion // AddChildUIElements
    
		#endregion // Private Methods

	
	}
}
