namespace Infragistics.Win.UltraWinSchedule.MonthViewSingle
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	using Infragistics.Shared;
	using Infragistics.Win;
	using Infragistics.Win.UltraWinSchedule;

	/// <summary>
	///  Class representing a SingleDayAppointmentUIElement.
	/// </summary>

    public class SingleDayAppointmentUIElement : ResizableMultiDayActivityUIElement
	{
		// Resize Status flag for an ongoing appointment resize
		private bool isResizing = false;

		// ActivityDragInfo object
		private ActivityDragInfo dragInfo = new ActivityDragInfo();


		/// <summary>
		/// Creates a new instance of a SingleDayAppointmentUIElement.
		/// </summary>	
		/// <param name="parent">Parent UIElement</param>
		public SingleDayAppointmentUIElement( UIElement parent )
			: base( parent )
		{
		}


		/// <summary>
		/// Creates a new instance of a SingleDayAppointmentUIElement 
		/// containing an <see cref="Appointment"/>.
		/// </summary>	
		/// <param name="parent">Parent UIElement</param>
		/// <param name="appointment">The Appointment object to use as this element's primary context.</param>
        public SingleDayAppointmentUIElement( UIElement parent, Appointment appointment)
			: base( parent )
		{
			// The appointment is stored as the primary context. Appointment, SelectableItem and
			// BorderStyle all read it back by casting, so they fail if this constructor was not
			// used.
			this.PrimaryContext = appointment;
		}

		/// <summary>
		/// gets the <see cref="Appointment"/> associated with this element's primary context.
		/// </summary>
		public override ISelectableItem SelectableItem
		{
			get { return this.Appointment; }
		}


		/// <summary>
		/// Gets the <see cref="Appointment"/> associated with this element's primary context.
		/// </summary>
		public Appointment Appointment
		{
			get { return (Appointment)this.PrimaryContext; }
		}

		/// <summary>
		/// gets the <see cref="UIElementBorderStyle"/> to be used for this element's border.
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get 
			{
				// Only all-day events draw a solid border.
				return this.Appointment.AllDayEvent ? UIElementBorderStyle.Solid : UIElementBorderStyle.None;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the client area of child elements is clipped to the bounds of the element.
		/// </summary>
		protected override bool ClipChildren
		{
			get { 
		 
				// always clip, the child elements as these elements can be placed outside the
				// MonthAweekAreaUIElement
				return true; 
			}
		}

        /// <summary>
        /// Performs element-specific layout of child elements.
        /// </summary>
        protected override void PositionChildElements()
        {
			if ( this.childElementsCollection != null )
				childElementsCollection.Clear();

            AddChildUIElements();
        }
		
		/// <summary>
		/// Returns the <see cref="AppearanceData"/> for an element.
		/// </summary>
		/// <param name="appearance">AppearanceData to load</param>
		/// <param name="requestedProps">Flags specifying the AppearanceData elements to load.</param>
		/// <remarks>
		/// <p class="code">In general, the InitAppearance() method is used in conjunction with the ResolveAppearance() method. 
		/// The InitAppearance() method is used to cause an element to load its AppearanceData with the property values it wants to inherit 
		/// from its parent element. The ResolveAppearance() method is then called by the typical <see cref="Control"/> of an 
		/// <see cref="UIElement"/>. The ResolveAppearance() method will make sure that the appearance object is initialized with the values 
		/// the control has been set to display along with its current state. Please see help for the ResolveAppearance() method for more 
		/// information about how properties of the AppearanceData will be set.
		/// When an element is calculating its own default appearance, calls InitAppearance, thus loading the AppearanceData up with
		/// whatever its parent wants it to inherit. Then, it calls ResolveAppearance on its control. This will cause all palates to override
		/// the settings loaded in by the parent if not explicitly set and will make sure the return AppearanceData contains the default
		/// look for the element.</p>
		/// </remarks>
        protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
        {
            UltraMonthViewSingleBase monthView = (UltraMonthViewSingleBase)this.Control;
			monthView.ResolveAppointmentAppearance( this.Appointment, ref appearance, ref requestedProps );       
        }    
		
		
		/// <summary>
		/// Gets whether this particular element is adjustable.
		/// </summary>
		public override bool Adjustable
		{
			get
			{
				UltraMonthViewSingleBase mtView = (UltraMonthViewSingleBase)this.Control;

				// Locked appointments and those that are not all day events are not adjustable.
				if ( this.Appointment.Locked || !this.Appointment.AllDayEvent )
					return false;

				// The converted cursor point is not used. All-day events that are not locked are
				// always adjustable.
				Point p = Cursor.Position;
				p = this.Control.PointToClient( p );
					
				return true;
			}
		}

        private void AddChildUIElements()
        {
			// The time-range child is added first because its constructor fixes its width, and the
			// subject rectangle is computed from that width.
			if ( this.ShouldTimeRangeUIElementBeDrawn() )
			{
				SingleDayAppointmentTimeRangeUIElement timeRangeElement          = new SingleDayAppointmentTimeRangeUIElement(this);
				this.ChildElements.Add(timeRangeElement);

				SingleDayAppointmentSubjectUIElement actSubjectSubElement = new SingleDayAppointmentSubjectUIElement( this );
				actSubjectSubElement.Rect = 
					new Rectangle( this.RectInsideBorders.Left + timeRangeElement.Rect.Width, 
                                   this.RectInsideBorders.Top, 
								   this.RectInsideBorders.Width - timeRangeElement.Rect.Width, 
                                   this.RectInsideBorders.Height );

				this.ChildElements.Add( actSubjectSubElement );
			}
			else
			{
				SingleDayAppointmentSubjectUIElement actSubjectSubElement = 
					new SingleDayAppointmentSubjectUIElement( this );

				actSubjectSubElement.Rect = this.RectInsideBorders;

				this.ChildElements.Add( actSubjectSubElement );
			}
        }

		private bool ShouldTimeRangeUIElementBeDrawn()
		{
			// don't show the time range surface if the appointment is an allDayEvent
			if ( this.Appointment.AllDayEvent )
			{
				return false;
			}

			UltraMonthViewSingleBase monthView = (UltraMonthViewSingleBase)this.Control;
			
			if ( monthView.TimeDisplayStyle == TimeDisplayStyleEnum.None )
			{
				return false;
			}

			if ( monthView.TimeDisplayStyle != TimeDisplayStyleEnum.Clock )
			{
				// In text mode the time is shown only when the appointment is more than twice as
				// wide as the time string. For example, a string 40 wide needs an inner width of
				// at least 81.
				if ( this.RectInsideBorders.Width > monthView.MeasureString(this.GetTimeRangeDisplayString(false),this).Width * 2 )
				{
					return true;
				}
				return false;
			}

			// In clock mode there must be room for more than two clocks plus one pixel.
			if ( this.RectInsideBorders.Width > monthView.GetClockImageSizeConst() * 2 + 1 )
			{
				return true;
			} 
			
			return false;
		}

		/// <summary>
		/// When ignoreControlProperties is true, the result is always start-end with AM/PM
		/// designators, whatever the display style or end-time visibility.
		/// </summary>
		internal string GetTimeRangeDisplayString( bool ignoreControlProperties )
		{
			UltraMonthViewSingleBase monthView = (UltraMonthViewSingleBase)this.Control;

			// The system-setting style bypasses the AM/PM and 24-hour handling below and uses the
			// control's shared formatter.
			if ( monthView.TimeDisplayStyle == TimeDisplayStyleEnum.UseSystemSetting )
			{
				if ( monthView.AppointmentEndTimeVisible )
				{
					return UltraScheduleControlBase.GetFormattedAppointmentTime( this.Appointment, false ) + 
						"-" + 
						UltraScheduleControlBase.GetFormattedAppointmentTime( this.Appointment, true );
				}
				
				return UltraScheduleControlBase.GetFormattedAppointmentTime( this.Appointment, false );

			}

			string startString = "";
			string endString = "";
			string hyphenString = "";

			bool useAMPM = true;

			if ( ignoreControlProperties )
			{
				startString = monthView.GetTimeWithAMPMDesignator( this.Appointment.StartDateTime, true );
				endString = monthView.GetTimeWithAMPMDesignator( this.Appointment.EndDateTime, true );
				return startString + "-" + endString;
			}

			// Clock mode returns an empty string, because the times are drawn as images.
			if ( monthView.TimeDisplayStyle == TimeDisplayStyleEnum.Clock )
				return "";
			else if ( monthView.TimeDisplayStyle == TimeDisplayStyleEnum.Time24Hour )
				useAMPM = false;

			if ( useAMPM == true )
			{
				startString = monthView.GetTimeWithAMPMDesignator( this.Appointment.StartDateTime, true );
			}
			else
			{
				startString = this.Appointment.StartDateTime.ToString( "HH:mm" );
			}

			if ( monthView.AppointmentEndTimeVisible )
			{
				if ( useAMPM == true )
				{
					endString = monthView.GetTimeWithAMPMDesignator( this.Appointment.EndDateTime, true );
				}
				else
				{
					endString = this.Appointment.EndDateTime.ToString( "HH:mm" );
				}

				hyphenString = "-";
			}

			// When the end time is hidden, the hyphen and end string stay empty, so only the start
			// time is returned.
			return startString + hyphenString + endString;

		}


		// calculates and returns a rectangle for this SingleDayAppointmentUIElement instance where an edit 
		// controls would need to be positioned. 
		internal Rectangle GetEditControlRect()
		{
			UltraMonthViewSingleBase monthView = (UltraMonthViewSingleBase)this.Control;

			// This is the fallback left edge used when there is no subject child. Otherwise the
			// subject's left edge plus the default padding wins.
			int left = this.Rect.Left + monthView.GetDefaultPaddingConst();
			for ( int i = 0; i < this.ChildElements.Count; i++ )
			{
				if ( this.ChildElements[i] is SingleDayAppointmentSubjectUIElement )
				{
					SingleDayAppointmentSubjectUIElement subjectUIElement = (SingleDayAppointmentSubjectUIElement)this.ChildElements[i];
					left = subjectUIElement.Rect.Left + monthView.GetDefaultPaddingConst();
					break;
				}
			}//end for

			// pad the editor by 2 on the top and bottom so that the 
			// highlighted (HasFocus) area can remain visible
			int top = this.Rect.Top + 2;
			int height = this.Rect.Height - 4;
			// The width runs to the inner right edge, so it shrinks as the left edge moves right
			// past the time range.
			int width = this.RectInsideBorders.Right - left;

			return new Rectangle(left, top, width, height );
		}//end GetEditControlRect


		#region Resizing
		/// <summary>
		/// Handles the OnMouseDown event and determines whether the mouse was pressed over the border portions
		/// of an item, triggering a resize if this is so.
		/// </summary>
		/// <param name="args">The XY coords of the mouseclick.</param>
		/// <param name="adjustableArea">True if the mouse is in an adjustable area of the item.</param>
		/// <param name="captureMouseForElement">An out param to the captured element.</param>
		/// <returns>True if the click was captured, otherwise returns false.</returns>
		protected override bool OnMouseDown(MouseEventArgs args, bool adjustableArea, ref UIElement captureMouseForElement)
		{
			if (args.Button == MouseButtons.Left) 
			{
				if ( adjustableArea)
				{
					// Capturing the mouse sends later move and up events to this element until the
					// resize ends.
					captureMouseForElement = this;		
					this.isResizing = true;

					UltraMonthViewSingleBase monthView = (UltraMonthViewSingleBase)this.Control;
					DateTime startDate = this.Appointment.StartDateTime.Date;

					Point point = new System.Drawing.Point(args.X,args.Y);
					
					//Depending on whether the mouse is in the left or right, set the appropriate boolean to true.
					if ( this.PointInRightAdjustableArea(point) )
					{
						this.IsRightResize = true;							
						this.IsLeftResize = false;
					}
					else 
					{
						this.IsRightResize = false;
						this.IsLeftResize = true;
					}						
					
					// Both drag dates start at the appointment's start day. Moves within that day
					// do nothing until the pointer reaches a different day.
					this.dragInfo.StartDragDate = startDate;
					this.dragInfo.LastDragDate = startDate;
						
					return true;
				}		
			}

			return base.OnMouseDown( args, adjustableArea, ref captureMouseForElement );
		}
		
		/// <summary>
		/// Handles the OnMouseMove event and checks to see if a resize is in process, 
		/// resizing the item appropriately if so.
		/// </summary>
		/// <param name="args">The XY coord of the click as well as other params</param>
		protected override void OnMouseMove(MouseEventArgs args)
		{
			if ( this.isResizing )
			{			
				UltraMonthViewSingleBase monthView = (UltraMonthViewSingleBase)this.Control;

				DateTime currentDate;

				// This element is also used by the week view control, so hit testing depends on
				// the concrete control type.
				if (monthView is UltraMonthViewSingle)
				{
					UltraMonthViewSingle monthSingle = (UltraMonthViewSingle)monthView;
					DayUIElement monthDayElement = monthSingle.GetDayUIElementFromPoint(args.X,args.Y);

					// Poor man's hit testing, cheap and quick, good enough
					if ( monthDayElement == null )
					{
						// Pointer positions outside any day leave the appointment unchanged.
						return;
					}
					currentDate = monthDayElement.Date;
				}
				else
				{
					UltraWeekView weekElement = (UltraWeekView)monthView;
                    Infragistics.Win.UltraWinSchedule.WeekView.DayUIElement weekDayElement = weekElement.GetDayUIElementFromPoint(args.X, args.Y );

					// Poor man's hit testing, cheap and quick, good enough
					if ( weekDayElement == null )
					{
						return;
					}

					currentDate = weekDayElement.Date;
				}

				if (monthView.RemoveTime(currentDate) != this.dragInfo.LastDragDate)
				{
					Point p = new Point(args.X,args.Y);

					if ( this.IsRightResize )
					{
						// A right resize moves only the date of the apparent end and keeps its
						// hour, minute and second. Milliseconds are dropped.
						this.Appointment.ApparentEndDateTime = new System.DateTime(currentDate.Year,currentDate.Month,currentDate.Day, this.Appointment.EndDateTime.Hour, this.Appointment.EndDateTime.Minute, this.Appointment.EndDateTime.Second);
					}
					else
					{
									
						// A left resize moves the start date and keeps its time of day.
						this.Appointment.StartDateTime = new System.DateTime(currentDate.Year,currentDate.Month,currentDate.Day, this.Appointment.StartDateTime.Hour, this.Appointment.StartDateTime.Minute, this.Appointment.StartDateTime.Second);
						
					}

					// The whole control's children are marked dirty so every appointment element
					// is laid out again across the weeks.
					monthView.GetControlUIElement().DirtyChildElements( true );						

					// Storing only the date means the next update happens only when the pointer
					// enters another day.
					this.dragInfo.LastDragDate = currentDate.Date;
				}
			}
		}
		
		/// <summary>
		/// Handles the OnMouseUp event and checks to see if a resize is in process, 
		/// stopping the resize if so.
		/// </summary>
		/// <param name="args">Mouse event args</param>
		protected override bool OnMouseUp(MouseEventArgs args)
		{
			if ( this.isResizing )
			{			
				// Releasing the button always ends the resize, and the event is reported as
				// handled without reaching the base class.
				isResizing = false;
				return true;
			}
			return base.OnMouseUp( args );
		}

		#endregion //Resizing


	}//end class SingleDayAppointmentUIElement
}
