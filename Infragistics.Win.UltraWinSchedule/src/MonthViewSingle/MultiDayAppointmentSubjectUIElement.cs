using System;
using System.Drawing;

namespace Infragistics.Win.UltraWinSchedule.MonthViewSingle
{
	/// <summary>
	/// UIElement representing title
	/// </summary>
	public class MultiDayAppointmentSubjectUIElement : UIElement
	{
		// Constructors
		//
		/// <summary>
		/// The constructor for the Appointment Subject element
		/// </summary>
		/// <param name="parent"></param>
		public MultiDayAppointmentSubjectUIElement( UIElement parent ) : base (parent)
		{
		}
    
		// Overriden properties from base
		//
		#region Overriden Properties


		#region DrawBackColor

		/// <summary>
		/// Returns the back color to use for the element.
		/// </summary>
		/// <param name="drawParams">The draw params.</param>
		protected override void DrawBackColor( ref UIElementDrawParams drawParams )
		{
			// Do nothing as this element has already filled the background.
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

		#endregion // Overriden Properties

		// Positioning
		//
		#region Overriden Methods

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


		#endregion // PositionChildElements

		#endregion // Overriden Methods    

		// Private Methods
		//		
		#region Private Methods

		#region AddChildUIElements

		/// <summary>
		/// Method to add child UIElements
		/// </summary>
		private void AddChildUIElements()
		{
			// Work with the host control
			// 
			UltraMonthViewSingleBase monthView = (UltraMonthViewSingleBase)this.Control;

			// Work with the parent UIElement
			//
			MultiDayAppointmentUIElement multiDayAppointmentElement = (MultiDayAppointmentUIElement)this.Parent;
    
			//Add " (" + Location + ")" suffix
			String suffix = "";
			// A location is shown only when it is non-empty, and only its first line appears,
			// inside parentheses after the subject.
			if( multiDayAppointmentElement.Appointment.Location.Length > 0)
				suffix = " (" + monthView.GetFirstLineOfString(multiDayAppointmentElement.Appointment.Location) + ")";

			String Caption = monthView.GetFirstLineOfString( multiDayAppointmentElement.Appointment.Subject ) + suffix;

			// Create a text element to add to this MultiDayAppointmentSubjectUIElement
			// 
			// Resolve the AppointmentAppearance based on the monthView's context
			//

			AppearanceData appData = new AppearanceData( );
            // ResolveAll asks the resolver to fill every appearance property, including Image,
            // font and alignments.
            AppearancePropFlags requestedProps = 0;

            requestedProps |= AppearancePropFlags.ResolveAll;

			// Resolve the provided appearance data with the current context
			// 
			monthView.ResolveAppointmentAppearance(multiDayAppointmentElement.Appointment, ref appData, ref requestedProps);

			ImageUIElement imageElement = null;

			if ( appData.HasPropertyBeenSet( AppearancePropFlags.Image ) )
			{
				Image image = appData.Image;

				if ( image != null )
					imageElement = new ImageUIElement( this, image );

				// When the Image property is set but holds null, imageElement stays null and is
				// not added; the text layout below then treats it as if there were no image.
				if ( imageElement != null )
					this.ChildElements.Add( imageElement );

				// Align the image
				// 
				monthView.AlignImageUIElement( imageElement, monthView.ConvertHAlignVAlignToContentAlignment( appData.ImageHAlign, appData.ImageVAlign ) );
			}

			// A font created from the appearance data belongs to this method and is disposed at
			// the end, after the text element has been created.
			Font drawFont = monthView.Font;
			Font createdFnt = null;
			if ( appData.HasFontData )
			{
				createdFnt = appData.CreateFont( drawFont );
				if ( null != createdFnt )
					drawFont = createdFnt;
			}

			// Now create textelement with the appointment subject.
			//
			TextUIElement textElement = new TextUIElement( this, Caption );

			// Compute client area to display text and set the text element bounds.
			//
			if( appData.TextHAlign == HAlign.Center )
			{
				// With centered text the text spans the whole area and may overlap the image.
				textElement.Rect = this.RectInsideBorders;
			}
			else
			{
				if ( null == imageElement ) 
				{
					textElement.Rect = this.RectInsideBorders; 
				}
				else 
				{
					Rectangle cr = this.RectInsideBorders;

					int left = cr.Left, top = cr.Top, cx = cr.Width, cy = cr.Height; 

					// The text width is narrowed by the image width on the side where the image
					// sits, so the text does not overlap it.
					if( appData.ImageHAlign == HAlign.Left )
					{
						left += imageElement.Rect.Width;
						cx -= imageElement.Rect.Width;
					}
					else if ( appData.ImageHAlign == HAlign.Right ) 
					{
						cx -= imageElement.Rect.Width;   // No need to adjust left here since left HAlign is handled through Min value for cx.
					}

					textElement.Rect = new Rectangle( left, top, cx, cy );
				}
			}

			this.ChildElements.Add(textElement);
            
			// Add the reminder indicator if necessary.
			// 
			if ( monthView.ShowReminder( multiDayAppointmentElement.Appointment ) )
			{
				Size reminderSize = monthView.GetAppointmentReminderSize( multiDayAppointmentElement.Appointment );
				AppointmentReminderUIElement reminderElement = new AppointmentReminderUIElement( this, multiDayAppointmentElement.Appointment );
					
				// The reminder goes just after a left-aligned image, or otherwise at the text's
				// left edge, and is centered vertically.
				int topX = textElement.Rect.Left;
				if ( null != imageElement && appData.ImageHAlign == HAlign.Left )
					topX = imageElement.Rect.Right;

				int topY = this.RectInsideBorders.Top + this.RectInsideBorders.Height / 2 - reminderSize.Height / 2;
				reminderElement.Rect = new Rectangle( topX, topY, reminderSize.Width, reminderSize.Height );

				this.ChildElements.Add( reminderElement );

				// The text is then shifted right and narrowed by the reminder's width; for
				// example, a 100-px text area with a 16-px reminder becomes 84 px wide.
				textElement.Rect = new Rectangle( textElement.Rect.Left + reminderElement.Rect.Width, textElement.Rect.Top, textElement.Rect.Width - reminderElement.Rect.Width, textElement.Rect.Height );
			}

			if ( null != createdFnt )
				createdFnt.Dispose( );

		}

		#endregion // AddChildUIElements

		#region GetStartTimeAreaRect
		private Rectangle GetStartTimeAreaRect()
		{
			// This returns the rect of the first time element among the siblings, which is the
			// start time when both exist.
			foreach( UIElement uie in this.Parent.ChildElements )
				if( uie is MultiDayAppointmentTimeUIElement)
					return uie.Rect;

			// Should not reach here
			return new Rectangle(0,0,0,0);
		}

		#endregion // GetStartTimeAreaRect

		#endregion // Private Methods

	}
}
