/*
 * Lays out and paints one appointment in the day view as a left color bar, an optional reminder
 * icon, an optional appearance image and wrapped text made of a time range plus the subject.
 * PositionChildElements builds the child elements and then calls MeasureAppointmentText, which
 * records whether the text fits and, if it does not, a widened rectangle that OnMouseEnter passes
 * to the day view's tooltip. DrawForeground paints the outline and the color bar, filling only the
 * share of the bar that the appointment's visible minutes cover; GetVisibleApptAndSlotMinutes and
 * GetPixelOffsetIntoTimeSlot supply those minutes and that offset. OnMouseDown records which
 * button was pressed and whether the press hit the top or bottom resize band. SelectableItem reads
 * that state to start a resize instead of selecting the appointment, and OnDoubleClick opens the
 * appointment dialog only after a left press.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Infragistics.Win.UltraWinSchedule.Serialization;
using System.Runtime.CompilerServices;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Shared;
using Infragistics.Shared.Serialization;
using System.Text;

namespace Infragistics.Win.UltraWinSchedule.DayView
{
	public class AppointmentUIElement : UIElement
	{
		internal static readonly string FONT_NAME = "Tahoma";
		internal static readonly int FONT_SIZE = 8;
		internal static readonly DefaultableBoolean FONT_BOLD		= DefaultableBoolean.False;
		internal static readonly DefaultableBoolean FONT_ITALIC		= DefaultableBoolean.False;
		internal static readonly DefaultableBoolean FONT_UNDERLINE	= DefaultableBoolean.False;
		internal static readonly DefaultableBoolean FONT_STRIKEOUT	= DefaultableBoolean.False;
		/// <summary>
		/// The reminder icon, the text area and the color bar hit test all start this far from the
		/// inner left edge, which is the color bar plus a 2 pixel gap; for example, a 6 pixel bar
		/// gives 8.
		/// </summary>
		internal static readonly int LEFT_MARGIN	= TimeSlotUIElement.COLOR_BAR_WIDTH + 2;

		/// <summary>
		/// Tooltip area for text that does not fit; written only when MeasureAppointmentText finds
		/// the text too tall, and read only while AppointmentTextFits is false.
		/// </summary>
		private Rectangle	appointmentTextRect;
		private bool		appointmentTextFits = false;
		/// <summary>
		/// Button of the most recent press; OnDoubleClick opens the dialog only when this is the
		/// left button.
		/// </summary>
		private MouseButtons lastMouseDownButton = 0;
		/// <summary>
		/// Both set in OnMouseDown and read by SelectableItem, which turns a press in a resize band
		/// into the start of a resize.
		/// </summary>
		private bool		operationIsResize = false;
		private bool		resizingFromBottom = false;


		/// <summary>
		/// The appointment is held as the primary context; the Appointment property casts it back.
		/// </summary>
		public AppointmentUIElement(UIElement parent, Appointment appointment) : base(parent)
		{
			this.PrimaryContext = appointment;
		}

		#region PositionChildElements

		protected override void PositionChildElements()
		{
			Rectangle availableRect			= new Rectangle(0, 0, 0, 0);
			Rectangle reminderRect			= new Rectangle(0, 0, 0, 0);
			Rectangle imageRect				= new Rectangle(0, 0, 0, 0);
			// The old collection is kept so that an existing text element can be reused below;
			// image elements are always created anew.
			UIElementsCollection	childElements = this.ChildElements;

			// Clear the element's child elements cache since this method never uses it
			this.childElementsCollection = null;

			// If this is the appointment currently being edited, then don't bother
			// adding any child elements.
			if (this.DayView.AppointmentInEdit(this.Appointment))
				return;

			bool hasReminder = (this.Appointment.Reminder != null && this.Appointment.Reminder.Enabled);

			// If the appointment has a reminder and is in the view, add an image
			// element
			if (hasReminder)
			{
				// The icon sits LEFT_MARGIN right of and 4 pixels below the inner top-left corner
				// at its own size. Without a reminder, reminderRect keeps zero size, and the text
				// offsets below rely on that zero.
				ImageUIElement imageElement = new ImageUIElement(this, this.DayView.ReminderImage);
				reminderRect		= this.RectInsideBorders;
				reminderRect.X		+= LEFT_MARGIN;
				reminderRect.Y		+= 4;
				reminderRect.Width = this.DayView.ReminderImage.Width;
				reminderRect.Height = this.DayView.ReminderImage.Height;
				imageElement.Rect = reminderRect;
				this.ChildElements.Add(imageElement);
			}

			AppearanceData appearance = new AppearanceData();
			AppearancePropFlags requestedProps = AppearancePropFlags.ImageHAlign | AppearancePropFlags.ImageVAlign | AppearancePropFlags.Image;
			this.InitAppearance(ref appearance, ref requestedProps);

			bool hasImage = (appearance.Image!=null && appearance.Image is Image);
			Image image = null;

			// These stay 0 when there is no image; every later branch that reads them also checks
			// hasImage.
			HAlign imageHAlign =  0;
			VAlign imageVAlign = 0;


			if (hasImage)
			{
				image = appearance.Image;
				ImageUIElement imageElement = new ImageUIElement(this, image);

				if (appearance.ImageHAlign == HAlign.Default)
					imageHAlign = HAlign.Left;
				else
					imageHAlign = appearance.ImageHAlign;

				if (appearance.ImageVAlign == VAlign.Default)
					imageVAlign = VAlign.Top;
				else
					imageVAlign = appearance.ImageVAlign;

				// The image area is inset by LEFT_MARGIN + 2 on the left and by 2 on each other
				// side. For example, with an inner rect at X=0 that is 100 wide and a LEFT_MARGIN
				// of 7, the area starts at X=9 and is 89 wide.
				imageRect = RectInsideBorders;
				imageRect.X += LEFT_MARGIN + 2;
				imageRect.Width -= LEFT_MARGIN + 2;
				imageRect.Width -= 2;
				imageRect.Y += 2;
				imageRect.Height -= 2;
				imageRect.Height -= 2;

				// An image narrower than the area shrinks the area to its width, and the alignment
				// places it. For Center, an 89 pixel area and a 16 pixel image give X += 36. A
				// wider image leaves the area at full width.
				switch (imageHAlign)
				{
					case HAlign.Left : 
					case HAlign.Default :
						if (image.Width < imageRect.Width)
							imageRect.Width = image.Width;
						break;
					case HAlign.Center : 
						if (image.Width < imageRect.Width)
						{
							imageRect.X			= imageRect.X + ((imageRect.Width - image.Width)/2);
							imageRect.Width		= image.Width;
						}
						break;
					case HAlign.Right :
						if (image.Width < imageRect.Width)
						{
							imageRect.X			= imageRect.Right - image.Width;
							imageRect.Width		= image.Width;
						}
						break;
				}

				switch (imageVAlign)
				{
					case VAlign.Default :
					case VAlign.Top :
						// This tests the unresolved ImageHAlign, so Default counts as Left. When a
						// reminder icon exists, the image is stacked 4 pixels below it and runs to
						// the inner bottom edge instead of being sized to the image.
						if (hasReminder &&
							(appearance.ImageHAlign==HAlign.Left ||
							appearance.ImageHAlign==HAlign.Default))
						{
							imageRect.Y		= reminderRect.Bottom + 4;
							Rectangle rectInBorders = this.RectInsideBorders;
							imageRect.Height	= rectInBorders.Bottom - imageRect.Y;
						}
						else
							if (image.Height < imageRect.Height)
								imageRect.Height = image.Height;
						break;

					case VAlign.Middle :
						if (image.Height < imageRect.Height)
						{
							imageRect.Y = imageRect.Y + ((imageRect.Height - image.Height)/2);
							imageRect.Height = image.Height;
						}
						break;

					case VAlign.Bottom :
						if (image.Height < imageRect.Height)
						{
							imageRect.Y = imageRect.Bottom - image.Height;
							imageRect.Height = image.Height;
						}
						break;
				}

				imageElement.Rect = imageRect;
				this.ChildElements.Add(imageElement);
			}

			// A reused text element has its alignment reset. A new one starts with the subject,
			// but that text is replaced below either way.
			TextUIElement textElement = (TextUIElement)UIElement.ExtractExistingElement(childElements, typeof(TextUIElement), true);
			if (textElement == null)
				textElement = new TextUIElement(this, this.Appointment.Subject);
			else
			{
				textElement.TextHAlign = HAlign.Default;
				textElement.TextVAlign = VAlign.Default;
			}

			textElement.MultiLine = true;
			textElement.WrapText = true;

			int slotMinutes = 0;
			int apptMinutes = 0;
			this.GetVisibleApptAndSlotMinutes(out slotMinutes, out apptMinutes);
			// The time range is left out of the text when the visible appointment minutes equal
			// the slot minutes computed by GetVisibleApptAndSlotMinutes.
			bool hideTimesInSummary = (slotMinutes == apptMinutes);

			// The extra 25 characters of capacity leave room for the "start-end " prefix.
			StringBuilder sbText;
			if (this.Appointment.Subject != null)
				sbText = new StringBuilder(this.Appointment.Subject.Length + 25);
			else
				sbText = new StringBuilder(25);

			if (!hideTimesInSummary)
			{
				sbText.Append(UltraScheduleControlBase.GetFormattedAppointmentTime(this.Appointment, false));
				sbText.Append("-");
				sbText.Append(UltraScheduleControlBase.GetFormattedAppointmentTime(this.Appointment, true));
				sbText.Append(" ");
			}

			sbText.Append(this.Appointment.Subject);

			textElement.Text = sbText.ToString();

			// The text area starts LEFT_MARGIN in and 2 pixels down; its right and bottom edges
			// stay on the inner rect.
			availableRect = this.RectInsideBorders;
			availableRect.X += LEFT_MARGIN;
			availableRect.Width -= LEFT_MARGIN;
			availableRect.Y += 2;
			availableRect.Height -= 2;
			int offset = 0;

			// The image alignments are resolved by now, so every pairing of Left, Center or Right
			// with Top, Middle or Bottom reaches one of the image branches. The last branch is
			// therefore taken only when there is no image. For a left image, the text shifts right
			// by the wider of the reminder and the image plus 2; for example, a 16 pixel reminder
			// and a 20 pixel image give a shift of 22.
			if (hasImage &&
				( (imageHAlign==HAlign.Left && imageVAlign==VAlign.Top) ||
				(imageHAlign==HAlign.Left && imageVAlign==VAlign.Middle) ||
				(imageHAlign==HAlign.Left && imageVAlign==VAlign.Bottom) ) )
			{
				offset = Math.Max(reminderRect.Width, imageRect.Width) + 2;
				availableRect.X += offset;
				availableRect.Width -= offset;
			}
			else if (hasImage && imageHAlign==HAlign.Center && imageVAlign==VAlign.Top)
			{
				offset = Math.Max(reminderRect.Height, imageRect.Height) + 2;
				availableRect.Y += offset;
				availableRect.Height -= offset;
			}
			else if (hasImage &&
				( (imageHAlign==HAlign.Right && imageVAlign==VAlign.Top) ||
				(imageHAlign==HAlign.Right && imageVAlign==VAlign.Middle) ||
				(imageHAlign==HAlign.Right && imageVAlign==VAlign.Bottom) ) )
			{
				offset = reminderRect.Width > 0 ? reminderRect.Width + 2 : 0;
				availableRect.X += offset;
				availableRect.Width -= offset;
				availableRect.Width -= imageRect.Width - 2;
			}
			else if (hasImage && imageHAlign==HAlign.Center && imageVAlign==VAlign.Middle)
			{
				offset = reminderRect.Width;
				availableRect.X		+= offset;
				availableRect.Width	-= offset;
			}
			else if (hasImage && imageHAlign==HAlign.Center && imageVAlign==VAlign.Bottom)
			{
				offset = reminderRect.Width;
				availableRect.X					+= offset;
				availableRect.Width				-= offset;
				if (imageRect.Height!= 0) availableRect.Height	-= imageRect.Height + 4;
			}
			else if (hasReminder)
			{
				availableRect.X += this.DayView.ReminderImage.Width + 2;
				availableRect.Width -= this.DayView.ReminderImage.Width + 2;
			}

			textElement.Rect = availableRect;
			// The same string and rect used for layout are measured, so AppointmentTextFits
			// matches what is drawn.
			this.MeasureAppointmentText(sbText.ToString(), availableRect);
			this.ChildElements.Add(textElement);
		}

		#endregion PositionChildElements

		#region ClipChildren

		protected override bool ClipChildren { get { return true; } }

		#endregion ClipChildren

		#region DrawBorders

		/// <summary>
		/// Left empty on purpose, so the base border is skipped; DrawForeground draws the outline
		/// itself.
		/// </summary>
		protected override void DrawBorders(ref UIElementDrawParams drawParams)
		{
			// don't want the default behavior of drawing a border around the appointment element
		}

		#endregion DrawBorders

		#region InitAppearance

		protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			// The day view's appointment appearance is resolved before the base call fills the
			// remaining properties.
			this.DayView.ResolveAppointmentAppearance(this.Appointment, ref appearance, ref requestedProps);
			base.InitAppearance(ref appearance, ref requestedProps);
		}

		#endregion InitAppearance

		#region DrawForeground

		protected override void DrawForeground(ref UIElementDrawParams drawParams)
		{
			Pen darkPen				= drawParams.GetPen(DrawCache.PenType.ColorPen, SystemColors.ControlDarkDark);
			Pen borderPen			= drawParams.GetPen(DrawCache.PenType.ColorPen, drawParams.AppearanceData.BorderColor);
			Rectangle rectInBorders = this.RectInsideBorders;

			// Draw the appointment border
			drawParams.Graphics.DrawRectangle(borderPen, rectInBorders);
			// After the outline, a vertical line at COLOR_BAR_WIDTH separates the color bar from
			// the body.
			drawParams.Graphics.DrawLine(borderPen, new Point(rectInBorders.Left + TimeSlotUIElement.COLOR_BAR_WIDTH,rectInBorders.Top), new Point(rectInBorders.Left + TimeSlotUIElement.COLOR_BAR_WIDTH, rectInBorders.Bottom));

			// The whole bar is first painted with the idle color one pixel inside the outline.
			// barBackRect keeps the unshifted top so that the colored part can be sized and moved
			// from it below.
			Rectangle barBackRect	= this.RectInsideBorders;
			barBackRect.X			= barBackRect.X + 1;
			barBackRect.Width		= TimeSlotUIElement.COLOR_BAR_WIDTH - 1;
			Rectangle barRect		= barBackRect;
			barRect.Y				= barRect.Y + 1;
			barRect.Height			= barRect.Height - 1;
			SolidBrush barBackBrush = drawParams.CreateSolidBrush(this.DayView.IdleTimeBarColor);
			drawParams.Graphics.FillRectangle(barBackBrush, barRect);
			barBackBrush.Dispose();


			int slotMinutes = 0; 
			int apptMinutes = 0;
			this.GetVisibleApptAndSlotMinutes(out slotMinutes, out apptMinutes);

			// A zero-minute appointment gets no bar fill, only a 6 pixel tall right triangle at
			// the top of the bar, filled with BarColor and outlined in ControlDarkDark.
			if (apptMinutes == 0)
			{
				// appointment with a 0 duration; draw triangle at the start of
				// the appointment
				Point[] points = new Point[3];
				points[0] = new Point(barBackRect.X - 1, barBackRect.Y);
				points[1] = new Point(barBackRect.Right, barBackRect.Y);
				points[2] = new Point(barBackRect.Right, barBackRect.Y + 6);

				SolidBrush triangleBrush = drawParams.CreateSolidBrush(this.Appointment.BarColor);
				drawParams.Graphics.FillPolygon(triangleBrush, points);
				drawParams.Graphics.DrawPolygon(darkPen, points);

				triangleBrush.Dispose();
				return;
			}
			else if (apptMinutes != slotMinutes - 1)
			{
				// only one part of it is visible so calcualate the height
				float percentWithInSlots = 0;

				if (apptMinutes > slotMinutes)
					percentWithInSlots = 1;
				else
					percentWithInSlots = (float)apptMinutes/(float)slotMinutes;

				barBackRect.Y += GetPixelOffsetIntoTimeSlot();
				barBackRect.Height = Convert.ToInt32(barBackRect.Height * percentWithInSlots);

				if (barBackRect.Y + barBackRect.Height > this.RectInsideBorders.Bottom)
					barBackRect.Y = this.RectInsideBorders.Bottom - barBackRect.Height;
			}


			SolidBrush backBrush = drawParams.CreateSolidBrush(this.Appointment.BarColor);
			drawParams.Graphics.FillRectangle(backBrush, barBackRect);
			backBrush.Dispose();
		}

		#endregion DrawForeground

		#region OnMouseEnter

		protected override void OnMouseEnter()
		{
			base.OnMouseEnter ();

			// The tooltip is shown only when the text is clipped and no resize is in progress; it
			// covers the widened rect found by MeasureAppointmentText.
			if (!this.AppointmentTextFits && ! this.DayView.AppointmentResizeData.Resizing)
				this.DayView.DisplayAppointmentToolTip(this.Appointment, this.appointmentTextRect);
		}

		#endregion OnMouseEnter

		#region OnMouseLeave

		protected override void OnMouseLeave()
		{
			base.OnMouseLeave ();

			// This mirrors OnMouseEnter, so the tooltip is hidden only when one could have been
			// shown.
			if (!this.AppointmentTextFits)
				this.DayView.HideAppointmentToolTip();
		}

		#endregion OnMouseLeave

		#region OnDoubleClick

		protected override void OnDoubleClick(bool adjustableArea)
		{
			base.OnDoubleClick (adjustableArea);

			if (this.DayView.AutoAppointmentDialog && this.lastMouseDownButton == MouseButtons.Left)
			{
				// Any in-place edit is ended, with true passed, before the dialog opens.
				this.DayView.InPlaceApptEditManager.EndCurrentEdit(true);
				this.DayView.CalendarInfo.DisplayAppointmentDialog(this.Appointment);
			}
		}

		#endregion OnDoubleClick

		#region OnMouseDown

		protected override bool OnMouseDown(MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement)
		{
			// if point is with-in adjustable area, then starting resizing
			this.operationIsResize = PointInAdjustableArea(new Point(e.X, e.Y), out this.resizingFromBottom);

			bool returnValue = base.OnMouseDown (e, adjustableArea, ref captureMouseForElement);

			this.lastMouseDownButton = e.Button;
			return returnValue;
		}

		#endregion OnMouseDown

		#region Cursor

		public override Cursor Cursor
		{
			get
			{
				// If the appointment is in a calendar that is locked, then use the regular windows arrow
				// cursor
				if (this.Appointment.Locked)
					return base.Cursor;

				Point mouseLoc = this.DayView.PointToClient(Cursor.Position);

				bool pointInLowerAdjustableArea;
				// The resize bands are tested before the color bar, so near a top or bottom corner
				// the bar gets SizeNS rather than SizeAll.
				if (this.PointInAdjustableArea(mouseLoc, out pointInLowerAdjustableArea))
				{
					return Cursors.SizeNS;
				}
				else if (this.PointInColorBar(mouseLoc))
				{
					return Cursors.SizeAll;
				}

				return base.Cursor; 
			}
		}

		#endregion Cursor

		#region SelectableItem

		public override ISelectableItem SelectableItem
		{
			get 
			{
				// Every read in resize mode calls StartResize on the day view, so reading this
				// property has a side effect. The slot is found by probing 3 pixels inside the top
				// or bottom edge, next to the left edge; if no slot is found, the result is null
				// and no resize starts.
				if (this.operationIsResize)
				{
					TimeSlotUIElement timeSlotInOrAtAdjustableArea;
					if (this.resizingFromBottom)
						timeSlotInOrAtAdjustableArea = this.DayView.TimeSlotNearestPoint(new Point(this.RectInsideBorders.X + 3, this.RectInsideBorders.Bottom - 3), true);
					else
						timeSlotInOrAtAdjustableArea = this.DayView.TimeSlotNearestPoint(new Point(this.RectInsideBorders.X + 3, this.RectInsideBorders.Y + 3), true);

					if (timeSlotInOrAtAdjustableArea == null)
						return null;

					this.DayView.AppointmentResizeData.StartResize(this.resizingFromBottom, this.Appointment, timeSlotInOrAtAdjustableArea.OverallPosition);

					SelectableTimeSlot retValue = new SelectableTimeSlot(this.DayView, 
						timeSlotInOrAtAdjustableArea.StartDateTime, 
						timeSlotInOrAtAdjustableArea.EndDateTime, 
						SelectableTimeSlotType.AppointmentResizing,
						timeSlotInOrAtAdjustableArea.OverallPosition);

					return retValue;
				}

				return this.Appointment; 
			}
		}

		#endregion SelectableItem

		#region GetVisibleApptAndSlotMinutes
		/// <summary>
		/// Both counts cover only the visible part of the appointment on the parent's date. The
		/// slot indices are clamped to the visible range, and the start and end times are clamped
		/// to those slots' bounds. For example, with 30 minute slots and indices 4 to 5,
		/// slotMinutes is 2*30-1 = 59, and an appointment from 9:10 to 9:40 inside them gives
		/// apptMinutes 30.
		/// </summary>
		private void GetVisibleApptAndSlotMinutes(out int slotMinutes, out int apptMinutes)
		{
			DateTime dateOfCurrentSlots = (DateTime)base.Parent.GetContext(typeof(DateTime));
			int startIndex = System.Math.Max(this.DayView.GetStartingTimeSlotIndexForAppointmentOnDate(this.Appointment, dateOfCurrentSlots), this.DayView.FirstVisibleTimeSlotIndex);
			int endIndex = System.Math.Min(this.DayView.GetEndingTimeSlotIndexForAppointmentOnDate(this.Appointment, dateOfCurrentSlots), this.DayView.LastVisibleTimeSlotIndex);
			DateTime startingDateTime = this.DayView.GetStartingDateTimeForAppointmentOnDay(this.Appointment, dateOfCurrentSlots);
			if (startingDateTime < this.DayView.TimeSlots[startIndex].GetStartDateTimeOnDate(dateOfCurrentSlots))
				startingDateTime = this.DayView.TimeSlots[startIndex].GetStartDateTimeOnDate(dateOfCurrentSlots);
			DateTime endingDateTime = this.DayView.GetEndingDateTimeForAppointmentOnDay(this.Appointment, dateOfCurrentSlots);
			if (endingDateTime > this.DayView.TimeSlots[endIndex].GetEndDateTimeOnDate(dateOfCurrentSlots))
				endingDateTime = this.DayView.TimeSlots[endIndex].GetEndDateTimeOnDate(dateOfCurrentSlots);

			TimeSpan duration = endingDateTime - startingDateTime;

			apptMinutes = Convert.ToInt32(duration.TotalMinutes);
			slotMinutes = (endIndex - startIndex + 1) * ((int)this.DayView.TimeSlotInterval) - 1;
		}

		#endregion GetVisibleApptAndSlotMinutes

		#region GetPixelOffsetIntoTimeSlot
		/// <summary>
		/// The result is the pixel distance from the top of the start slot to the appointment's
		/// start. With 30 minute slots, a 9:10 start in the 9:00 slot and 20 pixel slots, it is
		/// 10/30*20, about 6.67, which rounds to 7. Seconds of the slot start are dropped.
		/// </summary>
		private int GetPixelOffsetIntoTimeSlot()
		{
			int slotOffset = this.DayView.TimeSlots.GetTimeSlotFromTime(this.Appointment.StartDateTime);
			DateTime roundedUpStartTime = new DateTime(
					this.Appointment.StartDateTime.Year,
					this.Appointment.StartDateTime.Month,
					this.Appointment.StartDateTime.Day,
					this.DayView.TimeSlots[slotOffset].StartTime.Hour,
					this.DayView.TimeSlots[slotOffset].StartTime.Minute,
					0);

			TimeSpan offsetTimeSpan = new TimeSpan(0);

			// We need to do the following check because if the slots make up entire days, then
			// the day the appt falls on might not have any slots relating to it, in which case,
			// we need to return 0 because the whole appt is visible.
			if (this.Appointment.StartDateTime.Date == (DateTime)base.Parent.GetContext(typeof(DateTime)))
				offsetTimeSpan = this.Appointment.StartDateTime - roundedUpStartTime;

			float percentIntoTimeSlot = (float)offsetTimeSpan.TotalMinutes / (int)this.DayView.TimeSlotInterval;

			return Convert.ToInt32(percentIntoTimeSlot * this.DayView.TimeSlotHeight);
		}

		#endregion GetPixelOffsetIntoTimeSlot
    
		#region MeasureAppointmentText
		private void MeasureAppointmentText(string apptText, Rectangle availableRect)
		{
			SizeF	resultSize;
			AppearanceData	fontAppearance = new AppearanceData();
			AppearancePropFlags requestedProps = AppearancePropFlags.AllRenderAndCursor;
			bool createdFont;
			Font font;
			// A reference graphics for the day view is used so that measuring needs no paint
			// event; it is disposed at the end.
			Graphics g		= Infragistics.Win.DrawUtility.CreateReferenceGraphics(this.DayView);

			// Resolve all appointment appaerance, in case the FontData prop was set at the
			// day cell or appt level
			this.DayView.ResolveAppointmentAppearance(this.Appointment, ref fontAppearance, ref requestedProps);
			font = fontAppearance.CreateFont(this.DayView.Font);
			// When CreateFont returns null, the day view's own font is used. Only a font created
			// here is disposed.
			if (font == null)
			{
				createdFont = false;
				font = this.DayView.Font;
			}
			else
				createdFont = true;

			resultSize = g.MeasureString(apptText, font, availableRect.Width);

			// The text fits when its wrapped height, rounded, is no taller than the text area.
			this.appointmentTextFits = Convert.ToInt32(resultSize.Height) <= availableRect.Height;

			if (!this.AppointmentTextFits)
			{
				// For the tooltip, the text is measured again at the full inner width plus
				// COLOR_BAR_WIDTH + 5, starting at the bar's right edge.
				int rectWidth = this.RectInsideBorders.Width + 
					(TimeSlotUIElement.COLOR_BAR_WIDTH + 5);

				resultSize = g.MeasureString(apptText, 
					font, 
					rectWidth);

				this.appointmentTextRect		= this.RectInsideBorders;
				this.appointmentTextRect.X	+= TimeSlotUIElement.COLOR_BAR_WIDTH;
				this.appointmentTextRect.Width	= rectWidth;
				this.appointmentTextRect.Height = Convert.ToInt32(resultSize.Height);
			}
			g.Dispose();
			if (createdFont)
				font.Dispose();
		}
		#endregion MeasureAppointmentText

		#region PointInAdjustableArea
		/// <summary>
		/// Each band is 8 pixels tall, centered on the top or bottom inner edge, and leaves out the
		/// color bar columns. For example, an inner rect at Y=100 that is 60 tall gives rows 96 to
		/// 103 and 156 to 163. When the rect is under 8 pixels tall the bands overlap, and a point
		/// in both reports the lower band.
		/// </summary>
		private bool PointInAdjustableArea(Point mouseLoc, out bool pointInLowerAdjustableArea)
		{
			Rectangle upperAdjustableArea = this.RectInsideBorders;
			upperAdjustableArea.X = upperAdjustableArea.X + TimeSlotUIElement.COLOR_BAR_WIDTH;
			upperAdjustableArea.Width = upperAdjustableArea.Width - TimeSlotUIElement.COLOR_BAR_WIDTH;
			upperAdjustableArea.Offset(0, -4);
			upperAdjustableArea.Height = 8;

			Rectangle lowerAdjustableArea = this.RectInsideBorders;
			lowerAdjustableArea.X = lowerAdjustableArea.X + TimeSlotUIElement.COLOR_BAR_WIDTH;
			lowerAdjustableArea.Width = lowerAdjustableArea.Width - TimeSlotUIElement.COLOR_BAR_WIDTH;
			lowerAdjustableArea.Offset(0, lowerAdjustableArea.Height - 4);
			lowerAdjustableArea.Height = 8;

			pointInLowerAdjustableArea = lowerAdjustableArea.Contains(mouseLoc);

			return upperAdjustableArea.Contains(mouseLoc) || lowerAdjustableArea.Contains(mouseLoc);
		}
		#endregion PointInAdjustableArea

		#region PointInColorBar
		internal bool PointInColorBar(Point point)
		{
			Rectangle colorBarRect = this.RectInsideBorders;
			// The width includes the 2 pixel gap after the bar.
			colorBarRect.Width = LEFT_MARGIN; // Width of the white bar on the left of the appt
			return colorBarRect.Contains(point);
		}
		#endregion PointInColorBar

		#region PointInBodyArea
		internal bool PointInBodyArea(Point point)
		{
			// The body is the horizontal complement of PointInColorBar within the inner rect.
			Rectangle bodyRect	= this.RectInsideBorders;
			bodyRect.X			+= LEFT_MARGIN;
			bodyRect.Width		-= LEFT_MARGIN;
			return bodyRect.Contains(point);
		}
		#endregion PointInBodyArea

		internal UltraDayView DayView
		{
			get { return (UltraDayView)this.Control; }
		}

		internal Appointment Appointment
		{
			get { return (Appointment)this.PrimaryContext; }
			set { this.PrimaryContext = value; }
		}

		/// <summary>
		/// True if the appt text fits in the available rect
		/// </summary>
		internal bool AppointmentTextFits
		{
			get { return this.appointmentTextFits; }
		}

		internal Rectangle InPlaceEditorBounds
		{
			get
			{
				Point editorLocation	=this.InPlaceEditorLocation;
				Size editorSize			= this.InPlaceEditorSize;

				return new Rectangle(editorLocation.X, editorLocation.Y, editorSize.Width, editorSize.Height);
			}
		}

		internal Point InPlaceEditorLocation
		{
			get
			{
				Rectangle rect = this.RectInsideBorders;
				// The editor starts 2 pixels right of the color bar and 1 pixel below the top;
				// together with InPlaceEditorSize, its right and bottom edges line up with the
				// inner rect.
				return new Point(rect.Left + TimeSlotUIElement.COLOR_BAR_WIDTH + 2, rect.Y + 1);
			}
		}

		internal Size InPlaceEditorSize
		{
			get
			{
				Rectangle rect = this.RectInsideBorders;
				return new Size (rect.Width -(TimeSlotUIElement.COLOR_BAR_WIDTH + 2), rect.Height - 1);
			}
		}
	}
}
