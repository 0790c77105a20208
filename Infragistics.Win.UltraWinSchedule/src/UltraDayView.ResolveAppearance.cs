/*
 * Resolves the appearances used to paint the parts of the day view and computes the layout sizes
 * those parts depend on. Each Resolve method takes an AppearanceData and a set of requested
 * property flags by reference. It merges appearance sources in a fixed order, fills requested
 * properties that are still unset with fixed defaults, and clears the flag of each property it
 * fills, so later steps only supply what is still missing. The layout properties measure font text
 * to get a time slot height, then derive slot counts, the visible range, the heading height and
 * the day area width from it. TimeSlotHeight and DayHeaderHeight are cached behind dirty flags,
 * while the images and the metrics object are created on first use and kept in fields.
 */
using System;
using System.Diagnostics;
using System.Drawing;

namespace Infragistics.Win.UltraWinSchedule
{
    /// <summary>
    /// UltraDayView Class
    /// </summary>
    public partial class UltraDayView : Infragistics.Win.UltraWinSchedule.UltraScheduleControlBase, Infragistics.Shared.IUltraLicensedComponent, ISelectionManager,
        IInPlaceTextBoxOwner, System.ComponentModel.ISupportInitialize, ISilentTextBoxOwner
	{
		#region Private Methods (Resolve Appearance)

		/// <summary>
		/// Resolves the time slot descriptor column. The descriptor's own appearance is merged
		/// first, then the control appearance, then fixed defaults. Back and fore colors fall back
		/// to the control's BackColor and ForeColor, and the font falls back to the LARGE_ font
		/// constants of TimeSlotDescriptorUIElement.
		/// </summary>
		internal void ResolveTimeSlotDescriptorAppearance( ref AppearanceData appearanceData, ref AppearancePropFlags requestedProps )
		{
			if ( this.HasTimeSlotDescriptorAppearance )
			{
				// Resolve the providers appearance...
				//
				this.timeSlotDescriptorAppearanceHolder.Appearance.MergeData( ref appearanceData, ref requestedProps );
			}

			// The hatch style is removed from the request after the descriptor appearance has had
			// its chance, so a hatch can come only from the descriptor appearance and never from
			// the control appearance.
			if ( (requestedProps & AppearancePropFlags.BackHatchStyle) != 0 )
				requestedProps = requestedProps & ~AppearancePropFlags.BackHatchStyle; 
		
			if ( this.HasAppearance )
			{
				// Resolve the controls appearance...
				//
				this.appearanceHolder.Appearance.MergeData( ref appearanceData, ref requestedProps );
			}

			// When neither appearance supplied a back color and both alpha and back color are
			// requested, the background is made transparent. The BackColorAlpha flag stays in
			// requestedProps even though it now has a value.
			if ( (requestedProps & AppearancePropFlags.BackColorAlpha) != 0
				&&
				!appearanceData.HasPropertyBeenSet( AppearancePropFlags.BackColorAlpha )
				&&
				(requestedProps & AppearancePropFlags.BackColor) != 0 
				&& 
				!appearanceData.HasPropertyBeenSet( AppearancePropFlags.BackColor ) )
				appearanceData.BackColorAlpha = Alpha.Transparent;

			if ( (requestedProps & AppearancePropFlags.BackColor) != 0 
				&& 
				!appearanceData.HasPropertyBeenSet( AppearancePropFlags.BackColor ) )
			{
				// Reading the control's BackColor is wrapped so that any exception falls back to
				// SystemColors.Control instead of failing the paint.
				try
				{
					appearanceData.BackColor = this.BackColor;
				}
				catch
				{
					appearanceData.BackColor = System.Drawing.SystemColors.Control;
				}

				// we need to mask out the flag
				//
				requestedProps = requestedProps & ~AppearancePropFlags.BackColor;
			}

			// The same fallback pattern applies to the fore color, using SystemColors.ControlText
			// when reading ForeColor throws.
			if ( (requestedProps & AppearancePropFlags.ForeColor) != 0 
				&& 
				!appearanceData.HasPropertyBeenSet( AppearancePropFlags.ForeColor ) )
			{
				try
				{
					appearanceData.ForeColor = this.ForeColor;
				}
				catch
				{
					appearanceData.ForeColor = System.Drawing.SystemColors.ControlText;
				}
			
				requestedProps = requestedProps & ~AppearancePropFlags.ForeColor;
			}

			// The remaining font properties are filled one at a time, each only if requested and
			// still unset, so a name supplied by an appearance can sit alongside a default size,
			// bold, italic, strikeout or underline.
			if ( (requestedProps & AppearancePropFlags.FontName) != 0 
				&& 
				!appearanceData.HasPropertyBeenSet( AppearancePropFlags.FontName ) )
			{
				appearanceData.FontData.Name = Infragistics.Win.UltraWinSchedule.DayView.TimeSlotDescriptorUIElement.LARGE_FONT_NAME;
				requestedProps = requestedProps & ~AppearancePropFlags.FontName;
			}

			if ( (requestedProps & AppearancePropFlags.FontSizeInPoints) != 0 
				&& 
				!appearanceData.HasPropertyBeenSet( AppearancePropFlags.FontSizeInPoints ) )
			{
				appearanceData.FontData.SizeInPoints = Infragistics.Win.UltraWinSchedule.DayView.TimeSlotDescriptorUIElement.LARGE_FONT_SIZE;
				requestedProps = requestedProps & ~AppearancePropFlags.FontSizeInPoints;
			}

			if ( (requestedProps & AppearancePropFlags.FontBold) != 0 
				&& 
				!appearanceData.HasPropertyBeenSet( AppearancePropFlags.FontBold ) )
			{
				appearanceData.FontData.Bold = Infragistics.Win.UltraWinSchedule.DayView.TimeSlotDescriptorUIElement.LARGE_FONT_BOLD;
				requestedProps = requestedProps & ~AppearancePropFlags.FontBold;
			}

			if ( (requestedProps & AppearancePropFlags.FontItalic) != 0 
				&& 
				!appearanceData.HasPropertyBeenSet( AppearancePropFlags.FontItalic ) )
			{
				appearanceData.FontData.Italic = Infragistics.Win.UltraWinSchedule.DayView.TimeSlotDescriptorUIElement.LARGE_FONT_ITALIC;
				requestedProps = requestedProps & ~AppearancePropFlags.FontItalic;
			}

			if ( (requestedProps & AppearancePropFlags.FontStrikeout) != 0 
				&& 
				!appearanceData.HasPropertyBeenSet( AppearancePropFlags.FontStrikeout ) )
			{
				appearanceData.FontData.Strikeout = Infragistics.Win.UltraWinSchedule.DayView.TimeSlotDescriptorUIElement.LARGE_FONT_STRIKEOUT;
				requestedProps = requestedProps & ~AppearancePropFlags.FontStrikeout;
			}

			if ( (requestedProps & AppearancePropFlags.FontUnderline) != 0 
				&& 
				!appearanceData.HasPropertyBeenSet( AppearancePropFlags.FontUnderline ) )
			{
				appearanceData.FontData.Underline = Infragistics.Win.UltraWinSchedule.DayView.TimeSlotDescriptorUIElement.LARGE_FONT_UNDERLINE;
				requestedProps = requestedProps & ~AppearancePropFlags.FontUnderline;
			}
		}

		/// <summary>
		/// Priority runs from the edit appearance (only while the appointment is being edited), to
		/// the selected appointment appearance, the appointment's own appearance, and then the
		/// calendar look's appointment appearance. Back color and alignment defaults are applied
		/// before the control appearance is merged, so the control appearance can never supply
		/// those three. It can still supply the font name, the font size and the fore color.
		/// </summary>
		internal void ResolveAppointmentAppearance( Appointment appointment, ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			if ( AppointmentInEdit( appointment ) && this.HasEditAppearance )
				this.EditAppearance.MergeData( ref appearance, ref requestedProps );

			if ( appointment.IsSelected && this.CalendarLook.HasSelectedAppointmentAppearance )
				this.CalendarLook.SelectedAppointmentAppearance.MergeData( ref appearance,ref requestedProps );
								 
			if ( appointment.HasAppearance )
				appointment.Appearance.MergeData( ref appearance, ref requestedProps );
								  
			if ( this.CalendarLook.HasAppointmentAppearance )
				this.CalendarLook.AppointmentAppearance.MergeData(ref appearance, ref requestedProps );

			// The default back color is SystemColors.Window, text aligns left and top, and fore
			// color is SystemColors.WindowText.
			if ( (requestedProps & AppearancePropFlags.BackColor) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ) )
			{
				appearance.BackColor = System.Drawing.SystemColors.Window;
				requestedProps = requestedProps & ~AppearancePropFlags.BackColor;
			}

			if ( (requestedProps & AppearancePropFlags.TextHAlign) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.TextHAlign ) )
			{
				appearance.TextHAlign = HAlign.Left;
				requestedProps = requestedProps & ~AppearancePropFlags.TextHAlign;
			}

			if ( (requestedProps & AppearancePropFlags.TextVAlign) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.TextVAlign ) )
			{
				appearance.TextVAlign = VAlign.Top;
				requestedProps = requestedProps & ~AppearancePropFlags.TextVAlign;
			}

			if ( this.HasAppearance )
				this.Appearance.MergeData( ref appearance, ref requestedProps );

			if ( (requestedProps & AppearancePropFlags.FontName) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.FontName ) )
			{
				appearance.FontData.Name = Infragistics.Win.UltraWinSchedule.DayView.AppointmentUIElement.FONT_NAME;
				requestedProps = requestedProps & ~AppearancePropFlags.FontName;
			}

			if ( (requestedProps & AppearancePropFlags.FontSizeInPoints) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.FontSizeInPoints ) )
			{
				appearance.FontData.SizeInPoints = Infragistics.Win.UltraWinSchedule.DayView.AppointmentUIElement.FONT_SIZE;
				requestedProps = requestedProps & ~AppearancePropFlags.FontSizeInPoints;
			}

			if ( (requestedProps & AppearancePropFlags.ForeColor) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.ForeColor ) )
			{
				appearance.ForeColor = System.Drawing.SystemColors.WindowText;
				requestedProps = requestedProps & ~AppearancePropFlags.ForeColor;
			}
		}

		/// <summary>
		/// The object is tested for Appointment and then for Holiday. For any other type, or for
		/// null, only the fixed defaults and the control appearance are applied.
		/// </summary>
		internal void ResolveAllDayEventAppearance( object allDayEvent, ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			if ( allDayEvent is Appointment )
			{
				if ( AppointmentInEdit( (Appointment) allDayEvent ) && this.HasEditAppearance )
					this.EditAppearance.MergeData( ref appearance, ref requestedProps );

				// For a selected appointment with no back color from the selected appearance,
				// White is set here, before the appointment's own appearance is merged, so that
				// appearance cannot override it.
				if ( ((Appointment)allDayEvent).Selected )
				{
					if ( this.CalendarLook.HasSelectedAppointmentAppearance )
						this.CalendarLook.SelectedAppointmentAppearance.MergeData( ref appearance, ref requestedProps );

					if ( (requestedProps & AppearancePropFlags.BackColor) != 0 
						&& 
						!appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ) )
					{
						appearance.BackColor = System.Drawing.Color.White;
						requestedProps = requestedProps & ~AppearancePropFlags.BackColor;
					}
				}

				if ( ((Appointment)allDayEvent).HasAppearance )
					((Appointment)allDayEvent).Appearance.MergeData( ref appearance, ref requestedProps );
												
				// The all-day event appearance is merged ahead of the general appointment
				// appearance, so it wins for appointments shown in the all-day area.
				if ( this.CalendarLook.HasAllDayEventAppearance )
					this.CalendarLook.AllDayEventAppearance.MergeData( ref appearance, ref requestedProps );
												
				if ( this.CalendarLook.HasAppointmentAppearance )
					this.CalendarLook.AppointmentAppearance.MergeData( ref appearance, ref requestedProps );
			}
			else if ( allDayEvent is Holiday )
			{
				// Holidays follow the same path as appointments: the selected holiday appearance,
				// a White back color while selected, the holiday's own appearance, and then the
				// calendar look's holiday appearance.
				if ( ((Holiday)allDayEvent).Selected )
				{
					if ( this.CalendarLook.HasSelectedHolidayAppearance )
						this.CalendarLook.SelectedHolidayAppearance.MergeData( ref appearance, ref requestedProps );
				
					if ( (requestedProps & AppearancePropFlags.BackColor) != 0 && 
						!appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ) )
					{
						appearance.BackColor = System.Drawing.Color.White;
						requestedProps = requestedProps & ~AppearancePropFlags.BackColor;
					}
				}

				if ( ((Holiday)allDayEvent).HasAppearance )
					((Holiday)allDayEvent).Appearance.MergeData( ref appearance, ref requestedProps );
								
				if ( this.CalendarLook.HasHolidayAppearance )
					this.CalendarLook.HolidayAppearance.MergeData( ref appearance, ref requestedProps );
			}

			// Defaults that do not depend on the item's type start here. Back color, border color
			// and alignment are fixed before the control appearance is merged, so the control
			// appearance cannot change them.
			if ( (requestedProps & AppearancePropFlags.BackColor) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ) )
			{
				appearance.BackColor = System.Drawing.SystemColors.Control;
				requestedProps = requestedProps & ~AppearancePropFlags.BackColor;
			}

			if ( (requestedProps & AppearancePropFlags.BorderColor) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.BorderColor ) )
			{
				appearance.BorderColor = System.Drawing.SystemColors.WindowFrame;
				requestedProps = requestedProps & ~AppearancePropFlags.BorderColor;
			}

			if ( (requestedProps & AppearancePropFlags.TextHAlign) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.TextHAlign ) )
			{
				appearance.TextHAlign = HAlign.Center;
				requestedProps = requestedProps & ~AppearancePropFlags.TextHAlign;
			}

			if ( (requestedProps & AppearancePropFlags.TextVAlign) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.TextVAlign ) )
			{
				appearance.TextVAlign = VAlign.Middle;
				requestedProps = requestedProps & ~AppearancePropFlags.TextVAlign;
			}

			if ( this.HasAppearance )
				this.Appearance.MergeData( ref appearance, ref requestedProps );

			if ( (requestedProps & AppearancePropFlags.ForeColor) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.ForeColor ) )
			{
				appearance.ForeColor = System.Drawing.SystemColors.WindowText;
				requestedProps = requestedProps & ~AppearancePropFlags.ForeColor;
			}

			if ( (requestedProps & AppearancePropFlags.FontName) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.FontName ) )
			{
				appearance.FontData.Name = Infragistics.Win.UltraWinSchedule.DayView.AllDayEventUIElement.FONT_NAME;
				requestedProps = requestedProps & ~AppearancePropFlags.FontName;
			}

			if ( (requestedProps & AppearancePropFlags.FontSizeInPoints) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.FontSizeInPoints ) )
			{
				appearance.FontData.SizeInPoints = Infragistics.Win.UltraWinSchedule.DayView.AllDayEventUIElement.FONT_SIZE;
				requestedProps = requestedProps & ~AppearancePropFlags.FontSizeInPoints;
			}

			// The alpha defaults come after the control appearance, so alpha values set on the
			// control still apply. Only if they are unset does UseAlphaLevel fill them.
			if ( (requestedProps & AppearancePropFlags.BackColorAlpha) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.BackColorAlpha ) )
			{
				appearance.BackColorAlpha = Alpha.UseAlphaLevel;
				requestedProps = requestedProps & ~AppearancePropFlags.BackColorAlpha;
			}

			if ( (requestedProps & AppearancePropFlags.ForegroundAlpha) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.ForegroundAlpha ) )
			{
				appearance.ForegroundAlpha = Alpha.UseAlphaLevel;
				requestedProps = requestedProps & ~AppearancePropFlags.ForegroundAlpha;
			}
		}

		/// <summary>
		/// Every font flag is stripped first, so this resolution never returns font data, even when
		/// a source has font values.
		/// </summary>
		internal void ResolveAllDayEventAreaAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			requestedProps = requestedProps & ~(AppearancePropFlags.FontName|AppearancePropFlags.FontBold|AppearancePropFlags.FontItalic|
				AppearancePropFlags.FontUnderline|AppearancePropFlags.FontStrikeout|AppearancePropFlags.FontSizeInPoints);

			if ( this.HasAllDayEventAreaAppearance )
				this.AllDayEventAreaAppearance.MergeData( ref appearance, ref requestedProps );

			// Defaults of a ControlDark back color, UseAlphaLevel alpha and no gradient are
			// applied before the control appearance, so the control can only supply properties
			// outside these, such as fore color.
			if ( (requestedProps & AppearancePropFlags.BackColor) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ) )
			{
				appearance.BackColor = System.Drawing.SystemColors.ControlDark;
				requestedProps = requestedProps & ~AppearancePropFlags.BackColor;
			}

			if ( (requestedProps & AppearancePropFlags.BackColorAlpha) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.BackColorAlpha ) )
			{
				appearance.BackColorAlpha = Alpha.UseAlphaLevel;
				requestedProps = requestedProps & ~AppearancePropFlags.BackColorAlpha;
			}

			if ( (requestedProps & AppearancePropFlags.BackGradientStyle) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.BackGradientStyle ) )
			{
				appearance.BackGradientStyle = GradientStyle.None;
				requestedProps = requestedProps & ~AppearancePropFlags.BackGradientStyle;
			}

			// The hatch style is dropped so that it cannot come from the control appearance below.
			if ( (requestedProps & AppearancePropFlags.BackHatchStyle) != 0 )
				requestedProps = requestedProps & ~AppearancePropFlags.BackHatchStyle; 
			
			if ( this.HasAppearance )
				this.Appearance.MergeData( ref appearance, ref requestedProps );
		}
	  
		/// <summary>
		/// Resolves the hour labels of the descriptor column. Font defaults come from
		/// HourUIElement, with the first argument true when more than one time slot falls within a
		/// descriptor, and they are applied before the control appearance, so the control
		/// appearance cannot change those font properties.
		/// </summary>
		internal void ResolveHourElementAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			if ( this.HasTimeSlotDescriptorAppearance )
				this.TimeSlotDescriptorAppearance.MergeData( ref appearance, ref requestedProps );

			if ( this.TimeSlotsPerDescriptor > 1 )
				Infragistics.Win.UltraWinSchedule.DayView.HourUIElement.SetFontAppearanceDefaults( true, ref appearance, ref requestedProps );
			else
				Infragistics.Win.UltraWinSchedule.DayView.HourUIElement.SetFontAppearanceDefaults( false, ref appearance, ref requestedProps );

			if ( this.HasAppearance )
				this.Appearance.MergeData( ref appearance, ref requestedProps );
		}

		/// <summary>
		/// Resolves the minute labels. Font size is masked out while the descriptor appearance is
		/// merged, so the descriptor's font size never reaches the minute labels, while its other
		/// properties still do.
		/// </summary>
		internal void ResolveMinuteElementAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			if ( this.HasTimeSlotDescriptorAppearance )
			{
				requestedProps = requestedProps & ~AppearancePropFlags.FontSizeInPoints;
				this.TimeSlotDescriptorAppearance.MergeData( ref appearance, ref requestedProps );
				// The size flag is restored so that SetFontAppearanceDefaults or the control
				// appearance can supply the size. This sets the flag even when the caller had not
				// requested it.
				requestedProps = requestedProps | AppearancePropFlags.FontSizeInPoints;
			}

			// The first argument is always false here, whatever the number of slots per
			// descriptor.
			Infragistics.Win.UltraWinSchedule.DayView.HourUIElement.SetFontAppearanceDefaults( false, ref appearance, ref requestedProps );

			if ( this.HasAppearance )
				this.Appearance.MergeData( ref appearance, ref requestedProps );
		}

		/// <summary>
		/// Resolves the day header. The calendar look's day header appearance comes first. Back
		/// color, alpha, gradient and hatch are settled before the control appearance, while
		/// alignment, fore color and font defaults are applied only after it, so the control
		/// appearance can supply these.
		/// </summary>
		internal void ResolveDayHeaderAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			if( this.CalendarLook.HasDayHeaderAppearance )
				this.CalendarLook.DayHeaderAppearance.MergeData( ref appearance, ref requestedProps );

			if ( (requestedProps & AppearancePropFlags.BackColor) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ) )
			{
				appearance.BackColor = System.Drawing.SystemColors.Control;
				requestedProps = requestedProps & ~AppearancePropFlags.BackColor;
			}

			if ( (requestedProps & AppearancePropFlags.BackColorAlpha) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.BackColorAlpha ) )
			{
				appearance.BackColorAlpha = Alpha.UseAlphaLevel;
				requestedProps = requestedProps & ~AppearancePropFlags.BackColorAlpha;
			}

			if ( (requestedProps & AppearancePropFlags.BackGradientStyle) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.BackGradientStyle ) )
			{
				appearance.BackGradientStyle = GradientStyle.None;
				requestedProps = requestedProps & ~AppearancePropFlags.BackGradientStyle;
			}

			if ( (requestedProps & AppearancePropFlags.BackHatchStyle) != 0 )
			{
				requestedProps = requestedProps & ~AppearancePropFlags.BackHatchStyle; 
			}

			if ( this.HasAppearance )
			{
				// Resolve the controls appearance...
				//
				this.Appearance.MergeData( ref appearance, ref requestedProps );
			}

			if ( (requestedProps & AppearancePropFlags.TextHAlign) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.TextHAlign ) )
			{
				appearance.TextHAlign = HAlign.Center;
				requestedProps = requestedProps & ~AppearancePropFlags.TextHAlign;
			}

			if ( (requestedProps & AppearancePropFlags.TextVAlign) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.TextVAlign ) )
			{
				appearance.TextVAlign = VAlign.Middle;
				requestedProps = requestedProps & ~AppearancePropFlags.TextVAlign;
			}

			if ( (requestedProps & AppearancePropFlags.ForeColor) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.ForeColor ) )
			{
				appearance.ForeColor = System.Drawing.SystemColors.ControlText;
				requestedProps = requestedProps & ~AppearancePropFlags.ForeColor;
			}

			// The back color flag was already cleared by the default above, so this block finds
			// nothing left to fill.
			if ( (requestedProps & AppearancePropFlags.BackColor) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ) )
			{
				appearance.BackColor = System.Drawing.SystemColors.Control;
				requestedProps = requestedProps & ~AppearancePropFlags.BackColor;
			}

			if ( (requestedProps & AppearancePropFlags.FontName) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.FontName ) )
			{
				appearance.FontData.Name = Infragistics.Win.UltraWinSchedule.DayView.DayHeaderUIElement.FONT_NAME;
				requestedProps = requestedProps & ~AppearancePropFlags.FontName;
			}

			if ( (requestedProps & AppearancePropFlags.FontSizeInPoints) != 0 
				&& 
				!appearance.HasPropertyBeenSet( AppearancePropFlags.FontSizeInPoints ) )
			{
				appearance.FontData.SizeInPoints = Infragistics.Win.UltraWinSchedule.DayView.DayHeaderUIElement.FONT_SIZE;
				requestedProps = requestedProps & ~AppearancePropFlags.FontSizeInPoints;
			}
		}

		#endregion // Private Methods (Resolve Appearance)

		#region Props That Aren't Persisted

		/// <summary>
		/// The metrics object is created on the first read, with this control as its owner, and
		/// reused afterwards.
		/// </summary>
		internal Infragistics.Win.UltraWinSchedule.DayView.TimeSlotDescriptorAreaMetrics TimeSlotDescriptorAreaMetrics
		{
			get
			{
				if ( this.timeSlotDescriptorAreaMetrics == null )
					this.timeSlotDescriptorAreaMetrics = new Infragistics.Win.UltraWinSchedule.DayView.TimeSlotDescriptorAreaMetrics( this ); 
				return this.timeSlotDescriptorAreaMetrics;
			}
		}
		
        /// <summary>
        /// Returns the height taken by the day header and the all-day area, grown so that the time
        /// slot area below it holds only whole slots. Example: a header of 20 plus an all-day area
        /// of 30 gives 50. An inside height of 500 leaves 450. With 48 slots of 20 the slots need
        /// 960, and with no minimum this gives 50 + 450 % 20 = 60, leaving 440, which is exactly 22
        /// slots.
        /// </summary>
        internal int HeadingAreaHeight
        {
            get
            {
				int headingAreaHeightAvailable = this.DayHeaderHeight + this.AllDayEventManager.AllDayEventAreaHeight;
				int extraSpace;
				int totalHeightAvailable;
				int totalHeightNeeded;
				int minimumHeightToDisplay;

				extraSpace = this.ControlUIElement.RectInsideBorders.Height - headingAreaHeightAvailable;		
				totalHeightNeeded = this.TotalTimeSlots * this.TimeSlotHeight;

				// When the space is larger than all slots together, the surplus goes to the
				// heading. Example: an inside height of 2000 leaves an extra of 1950. The heading
				// grows by 1950 - 960 = 990 to 1040, and the extra is capped at 960.
				if(extraSpace > totalHeightNeeded)
				{
					headingAreaHeightAvailable += extraSpace - totalHeightNeeded;
					extraSpace = totalHeightNeeded;
				}
					
				// determine if a minimum height has been specified
				minimumHeightToDisplay = this.TimeSlotHeight * this.MinimumVisibleTimeSlotsResolved;

				// we need to check if a chunk, minimumheighttoDisplay fits in the space left or not and set
				// the height of hte area correctly. we do not want to set a space that is only enough to
				// partially display a slot, but should calculate the correct height based on the whole
				// number of slots we can fit in that space.
				if(minimumHeightToDisplay  > 0 && extraSpace < minimumHeightToDisplay)
				{	// calculate the total height available for display
					// This branch uses the default all-day area height rather than the current
					// one, to decide how much room the minimum number of slots really has.
					totalHeightAvailable = this.DayHeaderHeight + DEFAULT_ALL_DAY_EVENT_AREA_HEIGHT;
					int heightAvailableToDisplayTimeSlotArea = this.ControlUIElement.RectInsideBorders.Height - totalHeightAvailable;

					// if a chunk of the indicated minimum height can fit in the rest of the space we do not need
					// to calculate it to a round figure and can begin display at the all day event area area
					// top that we have calcualte as total height available.
					if(heightAvailableToDisplayTimeSlotArea <= minimumHeightToDisplay)
					{
						// determine the height available for the last partial slot appearing in the slot area.
						headingAreaHeightAvailable = heightAvailableToDisplayTimeSlotArea%this.TimeSlotHeight;
						// we need to add to this height the header and all day event area heights that we calculated
						headingAreaHeightAvailable += totalHeightAvailable;

					}
					else
					{	// calculate the  height available after subtracting all the minimum allowable  height
						//	to get the remainder space left over and deduct  increase the available heading area
						// by the remainder. this will ensure that heading area covers enough space to include the
						// miniimum allowable area the user has calculated for us in addition to any partial slot.
						headingAreaHeightAvailable = heightAvailableToDisplayTimeSlotArea - minimumHeightToDisplay + totalHeightAvailable;

					}
				}			
				else
				{	// we need to check if the extra space left is enough to display a single slot. if it isnt there
					// is no point in displaying any part of the slot so we reduce the heading area height to just 
					// cover the header and all day event area height. if there is space to diplay a single slot the heading 
					//	area should cover the last partial slot.
					if(extraSpace < this.TimeSlotHeight)
						headingAreaHeightAvailable += extraSpace;
					else
						headingAreaHeightAvailable += extraSpace % this.TimeSlotHeight;					

				}
			              
                return headingAreaHeightAvailable;
            }
        }

		/// <summary>
		/// TimeSlotsPerDescriptor
		/// </summary>
		internal int TimeSlotsPerDescriptor
		{
			get
			{
				// The interval enum is cast to an integer and divides 60. Example: a cast value of
				// 15 gives 4 slots per descriptor, and 30 gives 2.
				return 60 / (int)this.timeSlotInterval;
			}
		}

		/// <summary>
		/// TimeSlotHeight
		/// </summary>
		internal int TimeSlotHeight
		{
			get
			{
				// The height is recomputed only when marked dirty. The inTimeSlotHeight_get flag
				// stops a nested read during the computation from starting again; such a read gets
				// the current field value instead.
				if ( this.timeSlotHeightDirty && !inTimeSlotHeight_get )
				{
					inTimeSlotHeight_get = true;

					// The font size is the largest among the appointment default, the calendar
					// look's appointment appearance and the control appearance. The name is the
					// first non-null one, in that same order, falling back to the appointment
					// default.
					float textHeight = Infragistics.Win.UltraWinSchedule.DayView.AppointmentUIElement.FONT_SIZE;
					string strFont = "";

					if ( this.CalendarLook.HasAppointmentAppearance )
					{
						if ( this.CalendarLook.AppointmentAppearance.FontData.SizeInPoints > textHeight )
							textHeight = this.CalendarLook.AppointmentAppearance.FontData.SizeInPoints;

						if ( strFont.Length == 0 && 
							this.CalendarLook.AppointmentAppearance.FontData.Name != null )
						{
							strFont = this.CalendarLook.AppointmentAppearance.FontData.Name;
						}
					}

					if ( this.HasAppearance )
					{
						if ( this.Appearance.FontData.SizeInPoints > textHeight )
							textHeight = this.Appearance.FontData.SizeInPoints;

						if ( strFont.Length == 0 && 
							this.Appearance.FontData.Name != null )
						{
							strFont = this.Appearance.FontData.Name;
						}
					}

					AppearanceData dummy = new AppearanceData();

					if ( strFont.Length == 0 )
						strFont = Infragistics.Win.UltraWinSchedule.DayView.AppointmentUIElement.FONT_NAME;


					Size textSize;

					// If the font cannot be built or measured with the chosen name, the
					// measurement is retried with Tahoma at the same size.
					try
					{
						System.Drawing.Font font = new System.Drawing.Font(  strFont, (float)textHeight );
						textSize = this.MeasureString ( dummy, font, "Wy" );
						font.Dispose();
	 				}
					catch
					{
						System.Drawing.Font font = new System.Drawing.Font( "Tahoma", (float)textHeight );
						textSize = this.MeasureString ( dummy, font, "Wy" );
						font.Dispose();
					}		

					// The height of "Wy" covers both ascender and descender, and 5 pixels of
					// padding are added. Example: a text height of 13 gives 18.
					this.timeSlotHeight = textSize.Height + 5;

					// Slots are stretched so that one descriptor is at least the hour label height
					// plus 4. Example: with 2 slots of 18 (36) and an hour height of 40, 44 > 36,
					// so the height becomes 44 / 2 = 22.
					if ( ((float)this.TimeSlotDescriptorAreaMetrics.HourSize.Height + 4 >
						this.timeSlotHeight * this.TimeSlotsPerDescriptor ) )
					{
						this.timeSlotHeight = (int)((float)(this.TimeSlotDescriptorAreaMetrics.HourSize.Height + 4) / this.TimeSlotsPerDescriptor );
					}

					this.timeSlotHeightDirty = false;
					inTimeSlotHeight_get = false;
				}
				// This runs on every read, even when the cache is clean, and raises the stored
				// height so the slots fill the metrics area. Example: a height of 960 over 48
				// slots is 20, and Max(22, 20) keeps 22.
				int slotsHeight = this.TimeSlotDescriptorAreaMetrics.Height/ this.TotalTimeSlots ;
				this.timeSlotHeight  = Math.Max( this.timeSlotHeight  , slotsHeight);
				return this.timeSlotHeight;
			}
		}

		/// <summary>
		/// TimeSlotDescriptorHeight
		/// </summary>
		internal int TimeSlotDescriptorHeight
		{
			get
			{
				// Example: 22 pixel slots with 2 slots per descriptor make a descriptor 44 high.
				return this.TimeSlotHeight * this.TimeSlotsPerDescriptor;
			}
		}

		/// <summary>
		/// TotalTimeSlots
		/// </summary>
		internal int TotalTimeSlots
		{
			get
			{
				// There are 24 descriptors per day. Example: 4 slots per descriptor gives 96
				// slots.
				return this.TimeSlotsPerDescriptor * 24;
			}
		}

		/// <summary>
		/// TotalVisibleTimeSlots
		/// </summary>
		internal int TotalVisibleTimeSlots
		{
			get
			{
				// Only whole slots are counted, because of the integer division. Example: 450 / 20
				// = 22. A zero area height returns 0 before TimeSlotHeight is read.
				int availableHeight = this.TimeSlotDescriptorAreaMetrics.Height;

				if ( availableHeight == 0 )
					return 0;

				return availableHeight / this.TimeSlotHeight;
			}
		}

		/// <summary>
		/// TotalVisibleTimeSlotDescriptors
		/// </summary>
		internal int TotalVisibleTimeSlotDescriptors
		{
			get
			{
				int availableHeight = this.TimeSlotDescriptorAreaMetrics.Height;

				if ( availableHeight == 0 )
					return 0;

				// Counts descriptors that are at least partly visible. Example: with 4 slots of 10
				// per descriptor and an area of 200, a first slot at position 2 adds 1 and uses
				// 20. A last slot at position 1 adds 1 and uses 20. The remaining 160 / 40 adds 4,
				// giving 6.
				int descriptorCount = 0;
				int slotPosition = 0;

				// a partially shown descriptor at the top counts as one
				slotPosition = this.GetTimeSlotPositionInDescriptor( this.firstVisibleTimeSlotIndex );
				if ( slotPosition != 0 )
				{
					descriptorCount++;
					availableHeight -= (this.TimeSlotsPerDescriptor - slotPosition) * this.TimeSlotHeight;
				}

				// a partially shown descriptor at the bottom counts as one
				slotPosition = this.GetTimeSlotPositionInDescriptor( this.LastVisibleTimeSlotIndex );
				if ( slotPosition != this.TimeSlotsPerDescriptor - 1 )
				{
					descriptorCount++;
					availableHeight -= (slotPosition + 1) * this.TimeSlotHeight;
				}

				descriptorCount += availableHeight / this.TimeSlotDescriptorHeight;

				return descriptorCount;
			}
		}

		/// <summary>
		/// FirstVisibleTimeSlotIndex
		/// </summary>
		internal int FirstVisibleTimeSlotIndex
		{
			get
			{ 
				// The stored index is clamped when read, so a shrinking slot count or growing area
				// never leaves it past the last allowed value.
				if ( this.firstVisibleTimeSlotIndex > this.LargestAllowableFirstVisibleTimeSlotIndex )
					this.firstVisibleTimeSlotIndex = this.LargestAllowableFirstVisibleTimeSlotIndex;

				return this.firstVisibleTimeSlotIndex;
			}
			set
			{
				if ( value != this.firstVisibleTimeSlotIndex )
				{
                    // A value outside the range is clamped to 0 or to the largest allowed index
                    // before being used to index TimeSlots.
                    int ActualFirstVisibleTimeSlotIndex = 0;
                    if (value < 0)
                        ActualFirstVisibleTimeSlotIndex = 0;
                    else if (value > this.LargestAllowableFirstVisibleTimeSlotIndex)
                        ActualFirstVisibleTimeSlotIndex = this.LargestAllowableFirstVisibleTimeSlotIndex;
                    else
                        ActualFirstVisibleTimeSlotIndex = value;

					BeforeDayViewScrollEventArgs e = new BeforeDayViewScrollEventArgs( this.TimeSlots[ ActualFirstVisibleTimeSlotIndex ] );

					if ( !this.initializing )
					{
						this.FireEvent( DayViewEventIds.BeforeScroll, e );
					}

					// While initializing, no events fire and a cancel is ignored, so the index is
					// always applied.
					if( !e.Cancel || this.initializing )
					{
                        this.firstVisibleTimeSlotIndex = ActualFirstVisibleTimeSlotIndex;
						
						// Child elements are dirtied and the element is invalidated, so that
						// layout and painting pick up the new first slot.
						this.ControlUIElement.DirtyChildElements(false);  
						this.ControlUIElement.Invalidate(true);

						if ( !this.initializing )
						{
							AfterDayViewScrollEventArgs afterEventArgs = new AfterDayViewScrollEventArgs( this.TimeSlots[ this.firstVisibleTimeSlotIndex ] );
							this.FireEvent( DayViewEventIds.AfterScroll, afterEventArgs );
						}

						// Check to see if we should end the current edit since we've scrolled
						// and we don't know what will happen.
						//
						if ( this.InPlaceApptEditManager.EditInProgress )
						{
							// An appointment edited in the all-day area does not move with time
							// slot scrolling, so the editor is left alone.
							if ( this.DisplayAppointmentInAllDayEventArea( this.InPlaceApptEditManager.Appointment ) )
								return;

							// If the edited appointment is still visible, only the editor moves to
							// the element's in-place location; otherwise the edit is ended.
							if ( this.IsAppointmentInView( this.InPlaceApptEditManager.Appointment, this.InPlaceApptEditManager.AppointmentDate ) )
							{
								// just reposition the editor
								UIElement uiElement = this.GetUIElementFromAppointment(  this.InPlaceApptEditManager.Appointment, this.InPlaceApptEditManager.AppointmentDate );
								Debug.Assert(uiElement != null);
								if (uiElement != null)
									((System.Windows.Forms.Control)this.InPlaceApptEditManager.Editor).Location = ((Infragistics.Win.UltraWinSchedule.DayView.AppointmentUIElement)uiElement).InPlaceEditorLocation;
							}
							else
								this.InPlaceApptEditManager.EndCurrentEdit(true);
						}
					}
				}
			}
		}

		/// <summary>
		/// LastVisibleTimeSlotIndex
		/// </summary>
		internal int LastVisibleTimeSlotIndex
		{
			get
			{
				// This uses the raw field rather than the clamped getter. Example: a first slot of
				// 10 with 22 visible gives 31.
				return this.firstVisibleTimeSlotIndex + this.TotalVisibleTimeSlots - 1;
			}
		}

		/// <summary>
		/// LargestAllowableFirstVisibleTimeSlotIndex
		/// </summary>
		internal int LargestAllowableFirstVisibleTimeSlotIndex
		{
			get
			{
				// Example: with 96 slots and 20 visible this gives 76, so the last visible slot is
				// 95. When nothing is visible it gives 95, the last slot.
				return System.Math.Min(  this.TotalTimeSlots - 1, this.TotalTimeSlots -  this.TotalVisibleTimeSlots );
			}
		}

		/// <summary>
		/// TimeSlotDescriptorSmallFont
		/// </summary>
		/// <returns>
		/// a new font created from the small time slot descriptor font name, size,
		/// bold, italic, strikeout and underline defaults.
		/// </returns>
		internal System.Drawing.Font TimeSlotDescriptorSmallFont
		{
			get
			{
				// Each read builds a new Font from the SMALL_ constants, and the caller owns it
				// and must dispose it.
				System.Drawing.FontStyle fontStyle = System.Drawing.FontStyle.Regular;
				
				if( Infragistics.Win.UltraWinSchedule.DayView.TimeSlotDescriptorUIElement.SMALL_FONT_BOLD == DefaultableBoolean.True )
					fontStyle |= System.Drawing.FontStyle.Bold;
				if( Infragistics.Win.UltraWinSchedule.DayView.TimeSlotDescriptorUIElement.SMALL_FONT_ITALIC == DefaultableBoolean.True )
					fontStyle |= System.Drawing.FontStyle.Italic;
				if( Infragistics.Win.UltraWinSchedule.DayView.TimeSlotDescriptorUIElement.SMALL_FONT_STRIKEOUT == DefaultableBoolean.True )
					fontStyle |= System.Drawing.FontStyle.Strikeout;
				if( Infragistics.Win.UltraWinSchedule.DayView.TimeSlotDescriptorUIElement.SMALL_FONT_UNDERLINE == DefaultableBoolean.True )
					fontStyle |= System.Drawing.FontStyle.Underline;
				
				System.Drawing.Font tmpFont = new System.Drawing.Font( Infragistics.Win.UltraWinSchedule.DayView.TimeSlotDescriptorUIElement.SMALL_FONT_NAME, 
					(float) Infragistics.Win.UltraWinSchedule.DayView.TimeSlotDescriptorUIElement.SMALL_FONT_SIZE, fontStyle );

				return tmpFont;

			}
		}

		/// <summary>
		/// NeedScrollBar
		/// </summary>
		internal bool NeedScrollBar
		{
			get
			{
				// The scroll bar is needed only when it is enabled and the whole slots that fit
				// are fewer than the total.
				if ( !this.ScrollbarVisible )
					return false;
				return this.TotalVisibleTimeSlots < this.TotalTimeSlots ;

			}
		}

		/// <summary>
		/// ScrollBarWidth
		/// </summary>
		internal int ScrollBarWidth
		{
			get
			{
				// The scroll bar is configured before being checked, so the width reflects the
				// current state: the system vertical scroll bar width when it exists, and 0
				// otherwise.
				this.ConfigureScrollBar();

				return this.scrollBar == null ? 0 :
					System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
			}
		}

		internal Infragistics.Win.UltraWinScrollBar.ScrollBarInfo ScrollBar
		{
			get
			{
				// ConfigureScrollBar runs on every read, before the field is returned.
				this.ConfigureScrollBar();

				return this.scrollBar;
			}
		}

		#endregion // Props That Aren't Persisted

		#region DayAreaMetrics
		
		/// <summary>
		/// DayAreaHeight
		/// </summary>
		internal int DayAreaHeight
		{
			get { return this.TimeSlotDescriptorAreaMetrics.Height ; }
		}
		
		/// <summary>
		/// DayAreaWidth
		/// </summary>
		internal int DayAreaWidth
		{
			get
			{
				// Example: an inside width of 600, minus a scroll bar of 17 and a descriptor
				// column of 50, gives 533.
				System.Drawing.Rectangle insideBorders = this.ControlUIElement.RectInsideBorders;
				return insideBorders.Width - this.ScrollBarWidth - this.TimeSlotDescriptorAreaMetrics.Width;
			}
		}

		/// <summary>
		/// HeadingAreaWidth
		/// </summary>
		internal int HeadingAreaWidth
		{
			get
			{ 
				return this.DayAreaWidth;
			}
		}

		/// <summary>
		/// DayHeaderHeight
		/// </summary>
		/// <returns>
		/// the height of the day header text plus a margin of 2 pixels.
		/// </returns>
		internal int DayHeaderHeight
		{
			get
			{
				// The size and font name are chosen as for TimeSlotHeight, but from the day header
				// defaults and the calendar look's day header appearance. The result is cached
				// until the dirty flag is set again.
				if ( this.dayHeaderHeightDirty )
				{
					// Get the greatest text height from the day header font...
					//
					float dayHeaderTextHeight = Infragistics.Win.UltraWinSchedule.DayView.DayHeaderUIElement.FONT_SIZE;
					string strFont = "";

					if ( this.CalendarLook.HasDayHeaderAppearance )
					{
						if ( this.CalendarLook.DayHeaderAppearance.FontData.SizeInPoints > dayHeaderTextHeight )
							dayHeaderTextHeight = this.CalendarLook.DayHeaderAppearance.FontData.SizeInPoints;
						if ( strFont.Length == 0 && this.CalendarLook.DayHeaderAppearance.FontData.Name != null )
							strFont = this.CalendarLook.DayHeaderAppearance.FontData.Name;
					}

					if ( this.HasAppearance )
					{
						if ( this.Appearance.FontData.SizeInPoints > dayHeaderTextHeight )
							dayHeaderTextHeight = this.Appearance.FontData.SizeInPoints;
						if ( strFont.Length == 0 && this.Appearance.FontData.Name != null )
							strFont = this.Appearance.FontData.Name;
					}
					
					if ( strFont.Length == 0 )
						strFont = Infragistics.Win.UltraWinSchedule.DayView.DayHeaderUIElement.FONT_NAME;

					System.Drawing.Font font = new System.Drawing.Font(  strFont, dayHeaderTextHeight );
					Size basetextSize = this.MeasureString ( new AppearanceData(), font, "Wy"  );
					font.Dispose();				

					// Example: a "Wy" height of 15 gives a header of 17.
					this.dayHeaderHeight = (basetextSize.Height + 2);
					
					this.dayHeaderHeightDirty = false;
				}

				return this.dayHeaderHeight;
			}
		}

		internal System.Drawing.Image ReminderImage
		{
			get
			{
				// The bell icon is read once from the resources stored next to UltraDayView's type
				// and converted to a bitmap. The icon and stream are then released, and only the
				// bitmap is kept.
				if ( this.reminderImage == null )
				{
					System.Type typ = typeof(UltraDayView);
					System.IO.Stream stm = typ.Module.Assembly.GetManifestResourceStream( typ, "bell.ico" );
					System.Drawing.Icon icon = new System.Drawing.Icon(stm);
					this.reminderImage = icon.ToBitmap();
					icon.Dispose();
					stm.Close();
				}

				return this.reminderImage;
			}
		}
	
		internal System.Drawing.Image MoreItemsUpImage
		{
			get
			{
				// The indicator is created on first use; the argument is false for up and true for
				// down.
				if ( null == this.moreItemsUpImage )
					this.moreItemsUpImage =  MoreActivityIndicator.GetMoreActivityIndicator( false );

				return this.moreItemsUpImage;
			}
		}

		internal System.Drawing.Image MoreItemsDownImage
		{
			get
			{
				if ( null == this.moreItemsDownImage )
					this.moreItemsDownImage = MoreActivityIndicator.GetMoreActivityIndicator( true );

				return this.moreItemsDownImage;
			}
		}

		internal bool ShowMoreItemsUpIndicator
		{
			get
			{
				// A plain flag that other code sets and reads when deciding whether to draw the up
				// indicator.
				return this.showMoreItemsUpIndicator;
			}
			set
			{
				this.showMoreItemsUpIndicator = value;
			}
		}

		internal bool ShowMoreItemsDownIndicator
		{
			get
			{
				return this.showMoreItemsDownIndicator;
			}
			set
			{
				this.showMoreItemsDownIndicator = value;
			}
		}

		#endregion
		
		/// <summary>
		/// Returns the stored manager. HeadingAreaHeight reads its all-day area height.
		/// </summary>
		internal AllDayEventManager AllDayEventManager
		{
			get
			{
				return this.allDayEventManager;
			}
		}
	}
}
