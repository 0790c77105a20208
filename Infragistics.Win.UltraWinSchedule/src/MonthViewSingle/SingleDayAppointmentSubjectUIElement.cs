/*
 * Lays out the subject strip inside a single-day appointment element and shows the appointment
 * tooltip on hover. The element draws no background or border itself. It reads the appointment
 * from its parent, which must be a SingleDayAppointmentUIElement. Each layout pass clears and
 * rebuilds the children: an optional image, a text element holding the subject plus the location
 * in parentheses, and an optional reminder glyph. Entering the element shows a tooltip anchored to
 * the parent's rectangle, and leaving it hides the tooltip.
 */
using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule.MonthViewSingle
{
	/// <summary>
	/// 
	/// </summary>
	public class SingleDayAppointmentSubjectUIElement : UIElement
	{
		#region Constructor

		/// <summary>
		/// 
		/// </summary>
		/// <param name="parent"></param>
		public SingleDayAppointmentSubjectUIElement( UIElement parent ) : base( parent )
		{
		}

		#endregion // Constructor

		#region DrawBackColor

		/// <summary>
		/// 
		/// </summary>
		/// <param name="drawParams"></param>
		protected override void DrawBackColor( ref UIElementDrawParams drawParams )
		{
			// Do not draw background.
			//
		}

		#endregion // DrawBackColor

		#region BorderStyle

		/// <summary>
		/// 
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get
			{
				return UIElementBorderStyle.None;
			}
		}

		#endregion // BorderStyle

		#region ClipChildren
		
		/// <summary>
		/// 
		/// </summary>
		protected override  bool ClipChildren
		{
			get
			{
				return true;
			}
		}

		#endregion // ClipChildren

		#region PositionChildElements

		/// <summary>
		/// 
		/// </summary>
		protected override  void PositionChildElements( )
		{
			// Clearing first keeps children from piling up across layout passes, so every pass
			// positions them fresh against the current RectInsideBorders.
			if ( null != this.childElementsCollection )
				this.childElementsCollection.Clear( ); 
			AddChildUIElements( );
		}

		#endregion // PositionChildElements

		#region OnMouseEnter

		/// <summary>
		/// 
		/// </summary>
		protected override void OnMouseEnter()
		{
			// This cast throws InvalidCastException if the element is ever parented by anything
			// other than a SingleDayAppointmentUIElement.
			SingleDayAppointmentUIElement singleDayAppointmentUIElement = (SingleDayAppointmentUIElement)this.Parent;

			// Don't do anything if this is an all day event
			//
			if ( singleDayAppointmentUIElement.Appointment.AllDayEvent )
			{
				base.OnMouseEnter();
				return;
			}

			UltraMonthViewSingleBase view = (UltraMonthViewSingleBase)Control;

			// FindForm returns null when the control is not on a form; the active-form test below
			// is then skipped rather than suppressing the tooltip.
			Form f = view.FindForm( );
			// Don't display the appointment tool tip while editing, while the form is not active,
			// while dragging or when appointment tool tips are turned off.
			//
			if ( view.IsInEditMode || 
				( null != f && Form.ActiveForm != f ) ||
				view.isDraggingActivity ||
				! view.ShouldDisplayAppointmentTooltips )
			{
				base.OnMouseEnter();
				return;
			}

			view.toolTip.ToolTipText = UltraScheduleControlBase.GetAppointmentToolTipText( singleDayAppointmentUIElement.Appointment );
			// The tooltip starts at the parent's top-left, converted to screen coordinates, with a
			// fixed width of 152 and the parent's height. For example, a parent at (40,60) in a
			// control whose client origin is at screen (100,200) gives a tooltip rectangle of
			// (140,260,152,height).
			Point pt = view.PointToScreen( new Point( this.Parent.Rect.X, this.Parent.Rect.Y ) );
			Rectangle rect = this.Parent.Rect;
			rect.Width = 152;
			rect.X = pt.X;
			rect.Y = pt.Y;
			view.toolTip.Show( rect );

			base.OnMouseEnter();
		}

		#endregion // OnMouseEnter
	
		#region OnMouseLeave

		/// <summary>
		/// 
		/// </summary>
		protected override void OnMouseLeave()
		{
			UltraMonthViewSingleBase view = (UltraMonthViewSingleBase)Control;
			// Hide runs on every leave, whether or not the enter handler actually showed a
			// tooltip.
			view.toolTip.Hide();
			
			base.OnMouseLeave();
		}

		#endregion // OnMouseLeave

		#region AddChildUIElements

		private void AddChildUIElements( )
		{
			UltraMonthViewSingleBase view = (UltraMonthViewSingleBase)Control;
			SingleDayAppointmentUIElement singleDayAppointmentUIElement = (SingleDayAppointmentUIElement)this.Parent;

			// Appointment.Location Text element
			//
			string locationText = "";
			// Only the first line of each string is used. For example, subject "Lunch" with
			// location "Cafe" becomes "Lunch (Cafe)", while an empty location adds nothing.
			if ( singleDayAppointmentUIElement.Appointment.Location.Length > 0 )
			{
				locationText = " (" + view.GetFirstLineOfString( singleDayAppointmentUIElement.Appointment.Location ) + ")";
			}

			// Appointment.Subject Text element
			//
			string appointmentSubjectText = view.GetFirstLineOfString( singleDayAppointmentUIElement.Appointment.Subject ) + locationText;
			
			AppearanceData appData = new AppearanceData( );
			AppearancePropFlags flags = (AppearancePropFlags)0;
			// Must specify AppearancePropFlags.AllRender here.
			//
			flags = AppearancePropFlags.AllRender;
			// Requesting AllRender makes the image, its alignment and the font data resolve here,
			// independent of whatever subset a draw pass asks for.
			view.ResolveAppointmentAppearance( singleDayAppointmentUIElement.Appointment, ref appData, ref flags );

			ImageUIElement imageEl = null;
			
			if ( appData.HasPropertyBeenSet( AppearancePropFlags.Image ) )
			{
				Image image = appData.Image;

				if ( null != image )
				{
					imageEl = new ImageUIElement( this, (Image)image );

					this.ChildElements.Add( imageEl );

					// The view places the image from its horizontal and vertical alignment, and
					// the text rectangle below is then carved around the image's width.
					view.AlignImageUIElement( imageEl, view.ConvertHAlignVAlignToContentAlignment( appData.ImageHAlign, appData.ImageVAlign ) );
				}
			}
			
			Font font = view.Font;
            Font fontToDispose = null;
			if ( appData.HasFontData )
			{
				fontToDispose = appData.CreateFont( font ); // CreateFont takes care of whether font needs to be cloned.
				if ( null != fontToDispose )
					font = fontToDispose;
			}

			TextUIElement textElement = new TextUIElement( this, appointmentSubjectText );

			if ( null == imageEl )
				textElement.Rect = this.RectInsideBorders;
			else
			{
				int xOffsetForText, widthOffsetForText;
				xOffsetForText = this.RectInsideBorders.Left;
				int top = this.RectInsideBorders.Top;
				int width = this.RectInsideBorders.Width;
				int height = this.RectInsideBorders.Height;

				// Example with an inner left of 10, width 100 and a 16-wide image: Left alignment
				// gives text at x=26 with width 84. Right alignment gives x=10 with width 84. Any
				// other alignment leaves the text at the full width of 100, spanning the image.
				if ( appData.ImageHAlign == Infragistics.Win.HAlign.Left )
				{
					xOffsetForText += imageEl.Rect.Width;
					widthOffsetForText = width - imageEl.Rect.Width;
				}
				else if ( appData.ImageHAlign == Infragistics.Win.HAlign.Right )
				{
					widthOffsetForText = width - imageEl.Rect.Width;
				}
				else
					widthOffsetForText = width;

				textElement.Rect = new Rectangle(xOffsetForText, top, widthOffsetForText, height);
			}

			this.ChildElements.Add( textElement );

			if ( view.ShowReminder( singleDayAppointmentUIElement.Appointment ) )
			{
				AppointmentReminderUIElement reminderElement = null;

				Size reminderSize = view.GetAppointmentReminderSize( singleDayAppointmentUIElement.Appointment );

				reminderElement = new AppointmentReminderUIElement( this, singleDayAppointmentUIElement.Appointment );

				int left   = textElement.Rect.Left;
				// The reminder is vertically centred. For example, an inner top of 20, an inner
				// height of 18 and a reminder height of 10 give top = 20 + 9 − 5 = 24.
				int top    = this.RectInsideBorders.Top + this.RectInsideBorders.Height / 2 - reminderSize.Height / 2;

				reminderElement.Rect = new Rectangle( left, top, reminderSize.Width, reminderSize.Height );
				
				// The text is then shifted right and narrowed by the reminder's width, so the
				// reminder sits at the text's former left edge, after any left-aligned image.
				this.ChildElements.Add( reminderElement );

				// Readjust the text element.
				//
				textElement.Rect = new Rectangle( textElement.Rect.Left + reminderSize.Width,
					textElement.Rect.Top, textElement.Rect.Width - reminderSize.Width, textElement.Rect.Height );
			}

			// clean up font if we cloned.
			if ( null != fontToDispose )
				fontToDispose.Dispose();
		}

		#endregion // AddChildUIElements
	}
}
