/*
 * A custom draw filter for the Infragistics day view that repaints time slots, day headers, the
 * all-day area, appointments and the top-left corner with embedded bitmaps and fixed greys.
 * GetPhasesToFilter chooses the phases for each element type and also remembers the parent of the
 * day headers. DrawElement then branches on the element type for every phase that was requested.
 * State is shared across calls: the dark flag is reset by the top-left area and flipped by each
 * hour descriptor. The selected time-slot range, which appointment drawing may overwrite, drives
 * both the slot outlines and the header highlighting, so slot and all-day drawing invalidate the
 * headers.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinSchedule.DayView;
using Pen = System.Drawing.Pen;

namespace Renrero.Shared.CalendarAgent.Filters
{
	/// <summary>
	/// Summary description for DayView.
	/// </summary>
	public class DayView : ICFilter, IUIElementDrawFilter
	{
		/// <summary>
		/// Bitmaps are loaded by LoadImages for each instance. The first four are day-header
		/// backgrounds, chosen by selection, by today, or by whether the day of the year is odd or
		/// even.
		/// </summary>
		Bitmap dayofweek;
		Bitmap dayofweekdark;
		Bitmap today;
		Bitmap selectedday;
		
		/// <summary>
		/// The top-left corner is drawn with topleft at its own height and topleftbottom filling
		/// the rest below it.
		/// </summary>
		Bitmap topleft;
		Bitmap topleftbottom;

		/// <summary>
		/// overflow fills ImageUIElement, and hourlight and hourdark alternate between successive
		/// time-slot descriptors.
		/// </summary>
		Bitmap overflow;
		Bitmap hourlight;
		Bitmap hourdark;

		Brush selectedBrush;
		/// <summary>
		/// Outlines selected time slots and selected all-day cells.
		/// </summary>
		Pen selectedPen;

		/// <summary>
		/// A shade toggle shared across calls. It is reset to false when the top-left area paints
		/// and flipped after each descriptor, so descriptors run light, dark, light from that
		/// point. This holds only if the top-left area paints before the descriptors in each pass.
		/// </summary>
		bool dark=false;
		/// <summary>
		/// Set by GetPhasesToFilter when a day header is queried. Until then it stays null and
		/// InvalidateDayHeaders does nothing.
		/// </summary>
		UIElement dayHeaderParent = null;


		public DayView()
		{
			LoadImages();

			selectedBrush = new SolidBrush( Color.FromArgb( 248, 200, 24 ) );
			selectedPen = new Pen( Color.FromArgb( 248, 200, 24 ) );
		}

		/// <summary>
		/// Called for each element before painting. The returned flags decide which phases reach
		/// DrawElement, and element types not listed get None and keep their default painting.
		/// </summary>
		public Infragistics.Win.DrawPhase GetPhasesToFilter( ref UIElementDrawParams drawParams)
		{
			if ( drawParams.Element is AppointmentUIElement )
			{
				return DrawPhase.BeforeDrawElement;
			}

			if ( drawParams.Element is AppointmentSelectedUIElement )
				return DrawPhase.BeforeDrawElement;

			if ( drawParams.Element is AllDayEventUIElement )
				return DrawPhase.BeforeDrawElement;

			if ( drawParams.Element is AppointmentToolButton )
				return DrawPhase.AfterDrawElement | DrawPhase.AfterDrawImage;

			if ( drawParams.Element is DayViewAppointmentTimeUIElement )
				return DrawPhase.AfterDrawImageBackground;

			if ( drawParams.Element is DayHeaderUIElement )
			{
				// Overwritten each time any header is queried, so it always refers to the
				// container of the most recent header.
				dayHeaderParent = drawParams.Element.Parent;
				return DrawPhase.AfterDrawForeground | DrawPhase.AfterDrawImageBackground | DrawPhase.AfterDrawBackColor;
			}

			if ( drawParams.Element is ImageUIElement )
				return DrawPhase.AfterDrawImage;

			if ( drawParams.Element is TimeSlotUIElement )
				return DrawPhase.AfterDrawForeground | DrawPhase.AfterDrawBackColor;

			if ( drawParams.Element is TimeSlotDescriptorUIElement )
				return DrawPhase.AfterDrawForeground | DrawPhase.AfterDrawImageBackground;

			if ( drawParams.Element is AllDayEventAreaDayUIElement )
				return DrawPhase.AfterDrawForeground | DrawPhase.AfterDrawBorders | DrawPhase.AfterDrawBackColor;
			if ( drawParams.Element is DayHeaderAreaUIElement )
				return DrawPhase.AfterDrawForeground | DrawPhase.AfterDrawBorders;

			if ( drawParams.Element is TopLeftAreaUIElement )
				return DrawPhase.AfterDrawImageBackground;

			return DrawPhase.None;
		}

		public bool DrawElement( DrawPhase drawPhase, ref UIElementDrawParams drawParams )
		{
			// Resolved once for every element and phase. The appointment is null for elements
			// without one, and only the AppointmentUIElement branch uses it.
			Appointment appointment = drawParams.Element.GetContext( typeof( Appointment ) ) as Appointment;
			Rectangle rect = drawParams.Element.Rect;
			// Every DrawImage call below receives this tile wrap mode, so pixels at the edge of a
			// scaled image are tiled rather than clamped.
			ImageAttributes ia = new System.Drawing.Imaging.ImageAttributes();
			ia.SetWrapMode(System.Drawing.Drawing2D.WrapMode.Tile);

			if ( drawParams.Element is ImageUIElement )
			{
				if ( (drawParams.DrawPhase & DrawPhase.AfterDrawImage) == DrawPhase.AfterDrawImage )
					drawParams.DrawImage(overflow,drawParams.Element.Rect,false,ia);
			}

			if ( drawParams.Element is TopLeftAreaUIElement )
			{
				if ( (drawParams.DrawPhase & DrawPhase.AfterDrawImageBackground) == DrawPhase.AfterDrawImageBackground )
				{
					dark = false;

					// Example: a 100 px corner with a 20 px topleft draws topleft at its top, then
					// topleftbottom with height 80. The Y value of 20 is absolute, which places it
					// directly under topleft when the area starts at y 0.
					rect.Height = topleft.Height;
					drawParams.DrawImage(topleft,rect,true,ia);
					rect.Height = drawParams.Element.Rect.Height - topleft.Height;
					rect.Y = topleft.Height;
					drawParams.DrawImage(topleftbottom,rect,true,ia);

				}
			}


			if (drawParams.Element is TimeSlotDescriptorUIElement && (drawParams.DrawPhase & DrawPhase.AfterDrawImageBackground) == DrawPhase.AfterDrawImageBackground)
			{
				Rectangle slotrect = (drawParams.Element as TimeSlotDescriptorUIElement).Rect;

				if ( dark )
					drawParams.DrawImage(hourdark,slotrect,true,ia);
				else
					drawParams.DrawImage(hourlight,slotrect,true,ia);

				// Separator line along the descriptor's bottom pixel row.
				drawParams.Graphics.DrawLine(Pens.DarkGray,drawParams.Element.Rect.Left,drawParams.Element.Rect.Bottom-1,drawParams.Element.Rect.Right,drawParams.Element.Rect.Bottom-1 );

				dark = !dark;
			}


			if ( drawParams.Element is AllDayEventUIElement )
			{
				AppointmentFilter.DrawSingleAppointment( ref drawParams );
			}

			if (drawParams.Element is TimeSlotUIElement	&&
				 (drawParams.DrawPhase & DrawPhase.AfterDrawBackColor) == DrawPhase.AfterDrawBackColor)
			{
				DateTime slotDateTime = ((TimeSlotUIElement) drawParams.Element).StartDateTime;
				TimeSlot slot			  = (TimeSlot) drawParams.Element.GetContext( typeof(TimeSlot), true );
				// The interval is taken in whole minutes; for example, 30 gives 00:30:00. It is
				// used to work out where the neighbouring slots start.
				TimeSpan slotInterval = new TimeSpan( 0, (int) slot.DayView.TimeSlots.TimeSlotInterval, 0 );
				UltraDayView dayView = drawParams.Element.Control as UltraDayView;

				bool isSelected = false;
				// Both bounds are inclusive, so a slot starting exactly at the range end also
				// counts as selected.
				if ( slotDateTime >= dayView.SelectedTimeSlotRange.StartDateTime		&&
					slotDateTime <= dayView.SelectedTimeSlotRange.EndDateTime)
				{
					isSelected = true;

					// Selection changes the header images, so the headers are invalidated for
					// every selected slot that is painted.
					InvalidateDayHeaders();
				}
				// The shade depends on both slot parity and day-of-year parity, giving alternating
				// rows and alternating day columns. Example: unselected slot 3 on day 41 is 240
				// grey, slot 4 on day 42 is 245, and selected slots lighten to white or 250.
				if (slot.Index % 2 == 0)
				{
					if (isSelected)
						drawParams.AppearanceData.BackColor = Color.White;
					else if (slotDateTime.DayOfYear % 2 == 0)
						drawParams.AppearanceData.BackColor = Color.FromArgb(245, 245, 245);
					else
						drawParams.AppearanceData.BackColor = Color.FromArgb(250, 250, 250);
				}
				else
				{
					if (isSelected)
						drawParams.AppearanceData.BackColor = Color.FromArgb(250, 250, 250);
					else if (slotDateTime.DayOfYear % 2 == 0)
						drawParams.AppearanceData.BackColor = Color.FromArgb(235, 235, 235);
					else
						drawParams.AppearanceData.BackColor = Color.FromArgb(240, 240, 240);
				}
				// Painted in AfterDrawBackColor, so this fill covers the framework's own back
				// colour.
				drawParams.DrawBackColor( drawParams.Element.Rect );

				if ( isSelected )
				{
					// The outline is inset one pixel from the left and the right and one pixel at
					// the bottom, so its lines stay inside the slot.
					Rectangle SpecifiedDayRect = new Rectangle( rect.Left + 1, rect.Top, rect.Width - 2, rect.Height - 1 );
					drawParams.Graphics.DrawLine( selectedPen, SpecifiedDayRect.Left, SpecifiedDayRect.Top, SpecifiedDayRect.Left, SpecifiedDayRect.Bottom );
					drawParams.Graphics.DrawLine( selectedPen, SpecifiedDayRect.Right, SpecifiedDayRect.Top, SpecifiedDayRect.Right, SpecifiedDayRect.Bottom );
					DateTime slotBeforeDateTime = slotDateTime.Subtract (slotInterval);
					// The top edge is drawn only where the selection begins. Example with
					// 30-minute slots and a range of 09:00-10:00: 09:00 gets the top line because
					// 08:30 is before the range, 10:00 gets the bottom line because 10:30 is after
					// it, and 09:30 gets only its sides.
					if ( (slot.Index == 0) || (slotBeforeDateTime < dayView.SelectedTimeSlotRange.StartDateTime))
					{
						drawParams.Graphics.DrawLine( selectedPen, SpecifiedDayRect.Left, SpecifiedDayRect.Top, SpecifiedDayRect.Right, SpecifiedDayRect.Top );
					}
					DateTime slotAfterDateTime = slotDateTime.Add(slotInterval);
					if ( (slot.Index == slot.DayView.TimeSlots.Count - 1) || (slotAfterDateTime > dayView.SelectedTimeSlotRange.EndDateTime))
					{
						drawParams.Graphics.DrawLine( selectedPen, SpecifiedDayRect.Left, SpecifiedDayRect.Bottom, SpecifiedDayRect.Right, SpecifiedDayRect.Bottom );
					}


				}

				// A left divider is drawn on every slot, selected or not.
				drawParams.Graphics.DrawLine(Pens.Gray,drawParams.Element.Rect.Left, drawParams.Element.Rect.Top,drawParams.Element.Rect.Left, drawParams.Element.Rect.Bottom );
			}

			if (drawParams.Element is AppointmentUIElement)
			{
				UltraDayView control = drawParams.Element.Control as UltraDayView;

				// Appointments shorter than one slot interval use the single-appointment drawing,
				// and longer ones use the large day-view layout.
				if ( appointment.IsSmallerThanInterval( control.TimeSlotInterval ) )
				{
					AppointmentFilter.DrawSingleAppointment( ref drawParams );
				}
				else
				{
					AppointmentFilter.DrawLargeDayViewAppointment( ref drawParams );
				}

				// A selected appointment's span is copied into the selected time-slot range, which
				// the slot and header branches then read to highlight it.
				if ( control.CalendarInfo.SelectedAppointments.Contains( appointment ) )
				{
					control.SelectedTimeSlotRange.StartDateTime = appointment.StartDateTime;
					control.SelectedTimeSlotRange.EndDateTime = appointment.EndDateTime;
				}
			}

			if ( drawParams.Element is DayHeaderUIElement )
			{
				DayHeaderUIElement dh = (DayHeaderUIElement) drawParams.Element;
				UltraDayView control = (UltraDayView) drawParams.Element.Control;
				VisibleDay visibleDay = control.VisibleDays[dh.PublicVisibleDayIndex];

				bool alt = (visibleDay.Date.DayOfYear % 2 == 0);

				if ((drawParams.DrawPhase & DrawPhase.AfterDrawImageBackground) == DrawPhase.AfterDrawImageBackground)
				{
					Rectangle dayRect = drawParams.Element.Rect;
					// The rect grows 2 px up and left while its right and bottom edges stay put,
					// because X and Width change by the same amount.
					dayRect.X -= 2;
					dayRect.Y -= 2;
					dayRect.Width += 2;
					dayRect.Height += 2;

					#region Selection Changes

					bool isAppointmentDay = false;

					// Iterate through the appointments and see if they overlap the Date.
					//
					foreach ( Appointment app in control.CalendarInfo.SelectedAppointments )
					{
						// Day-of-year and year are compared separately, and any selected
						// appointment that passes both tests marks this header as selected.
						if ( app.StartDateTime.DayOfYear <= visibleDay.Date.DayOfYear && app.ApparentEndDate.DayOfYear >= visibleDay.Date.DayOfYear )
						{
							if ( app.StartDateTime.Year <= visibleDay.Date.Year &&
								app.ApparentEndDate.Year >= visibleDay.Date.Year )
							{
								// see if the app displays the date
								//
								isAppointmentDay = true;
							}
						}
					}

					// The range start is truncated to midnight so a day whose range begins mid-day
					// still matches. For example, a 14:00 start compares equal to that visible
					// day's midnight Date.
					DateTime selectedTimeSlotRangeStartDateTime = new DateTime
						(
						control.SelectedTimeSlotRange.StartDateTime.Year,
						control.SelectedTimeSlotRange.StartDateTime.Month,
						control.SelectedTimeSlotRange.StartDateTime.Day,
						0, 0, 0, 0
						);
						// if the day is selected.
						//
					if ( control.SelectedVisibleDays.Contains( visibleDay ) ||
						((visibleDay.Date >= selectedTimeSlotRangeStartDateTime &&
							visibleDay.Date <= control.SelectedTimeSlotRange.EndDateTime) ||
							isAppointmentDay) )
					{
						drawParams.DrawImage(selectedday,dayRect,true,ia);
					}
						// if the day is today
						//
					else
					if (visibleDay.Date.DayOfYear == DateTime.Now.DayOfYear &&
						visibleDay.Date.Year == DateTime.Now.Year)
					{
						drawParams.DrawImage(today,dayRect,true,ia);
					}
					else
					{
						//draw the default image
						drawParams.DrawImage( alt ? dayofweekdark : dayofweek , dayRect,true,ia);
					}
					#endregion //Selection Changes

				}
			}

			if (drawParams.Element is AllDayEventAreaDayUIElement)
			{
				AllDayEventAreaDayUIElement dh = (AllDayEventAreaDayUIElement) drawParams.Element;
				UltraDayView control = (UltraDayView) drawParams.Element.Control;
				VisibleDay visibleDay = control.VisibleDays[dh.PublicVisibleDayIndex];

				bool alt = (visibleDay.Date.DayOfYear % 2 == 0);
				bool isSelected = false;

				// Selection is tested by reference against the day view's selected visible days.
				foreach (VisibleDay vd in control.SelectedVisibleDays)
				{
					if ( vd == visibleDay )
						isSelected = true;
				}

				if (isSelected)
				{
					drawParams.AppearanceData.BackColor = Color.White;
				}
				else
				if (alt)
				{
					drawParams.AppearanceData.BackColor = Color.FromArgb(230,230,230);
				}
				else
				{
					drawParams.AppearanceData.BackColor = Color.FromArgb(235,235,235);
				}

				drawParams.DrawBackColor(drawParams.Element.Rect);

				if ( isSelected )
				{
					// Uses the element rect captured at the top of DrawElement.
					drawParams.Graphics.DrawRectangle( selectedPen, rect );
				}

				// Runs on every all-day cell paint, whether or not the cell is selected.
				InvalidateDayHeaders();

			}

			// True for every element. For the BeforeDrawElement phases this skips the framework's
			// default drawing, so appointments appear only as AppointmentFilter draws them.
			return true;
		}

		private void LoadImages()
		{
			// Each instance reads its own copy of every image from this assembly's manifest. A
			// name that does not match a resource makes GetManifestResourceStream return null and
			// the Bitmap constructor throw.
			today = new Bitmap(Assembly.GetAssembly(typeof(DayView)).GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.SingleMonthView.MonthDateBgToday.png"));
			selectedday = new Bitmap(Assembly.GetAssembly(typeof(DayView)).GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.SingleMonthView.MonthDateBgSelected.png"));
			dayofweek = new Bitmap(Assembly.GetAssembly(typeof(DayView)).GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.SingleMonthView.DayOfWeek.png"));
			dayofweekdark = new Bitmap(Assembly.GetAssembly(typeof(DayView)).GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.SingleMonthView.MonthTitle.bmp"));
			overflow = new Bitmap(Assembly.GetAssembly(typeof(DayView)).GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.Overflow.png"));
			hourdark = new Bitmap(Assembly.GetAssembly(typeof(DayView)).GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.DayView.HourDark.bmp"));
			hourlight = new Bitmap(Assembly.GetAssembly(typeof(DayView)).GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.DayView.HourLight.bmp"));
			topleft = new Bitmap(Assembly.GetAssembly(typeof(DayView)).GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.DayView.TopLeft.bmp"));
			topleftbottom = new Bitmap(Assembly.GetAssembly(typeof(DayView)).GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.DayView.TopLeftBottom.bmp"));

		}

		/// <summary>
		/// Does nothing if called before any DayHeaderUIElement has set dayHeaderParent.
		/// </summary>
		private void InvalidateDayHeaders()
		{
			if (dayHeaderParent == null)
				return;
			// Every header child is invalidated as well as their container, so the whole header
			// row repaints and re-evaluates its selection images.
			foreach (Object e in dayHeaderParent.ChildElements)
			{
				if (e is DayHeaderUIElement)
				{
					((DayHeaderUIElement)e).Invalidate();
				}
			}
			dayHeaderParent.Invalidate();
		}
	}
}
