using System;
using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule.MonthViewSingle
{
	#region MultiDayAppointmentUIElement

	/// <summary>
	/// 
	/// </summary>
	public class MultiDayAppointmentUIElement : ResizableMultiDayActivityUIElement
	{
		/// <summary>
		/// Cleared when the appointment starts before the displayed range, which hides the left
		/// border and blocks resizing from the left edge.
		/// </summary>
		private bool hasStartDate = false;
		/// <summary>
		/// Cleared when the appointment ends after the displayed range, which hides the right
		/// border and blocks resizing from the right edge.
		/// </summary>
		private bool hasEndDate = false;

		/// <summary>
		/// Set only by a left-button press on an adjustable area and cleared on mouse up; mouse
		/// moves change dates only while it is set.
		/// </summary>
		private bool isResizing = false;
		/// <summary>
		/// Holds the day under the last mouse move so that dates are changed only when the pointer
		/// crosses into a different day.
		/// </summary>
		private ActivityDragInfo dragInfo = new ActivityDragInfo( );

		#region Constructor

		/// <summary>
		/// 
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="appointment"></param>
		/// <param name="hasStartDate"></param>
		/// <param name="hasEndDate"></param>
		public MultiDayAppointmentUIElement( UIElement parent, Appointment appointment, bool hasStartDate, bool hasEndDate ) : base( parent )
		{
			PrimaryContext = (object)appointment;
			this.hasStartDate = hasStartDate;
			this.hasEndDate = hasEndDate;
		}

		#endregion // Constructor

		#region SelectableItem

		/// <summary>
		/// 
		/// </summary>
		public override ISelectableItem SelectableItem 
		{
			get
			{
				return Appointment;
			}
		}

		#endregion // SelectableItem

		#region Appointment

		/// <summary>
		/// 
		/// </summary>
		public Appointment Appointment 
		{
			get
			{
				return (Appointment)this.PrimaryContext;
			}
		}

		#endregion // Appointment

		#region HasStartDate

		/// <summary>
		/// Indicates whether the start date is present in the currently displayed month.
		/// </summary>
		public bool HasStartDate
		{
			get
			{
				return this.hasStartDate;
			}
			set
			{
				this.hasStartDate = value;
			}
		}

		#endregion // HasStartDate

		#region HasEndDate

		/// <summary>
		/// Indicates whether the end date is present in the currently displayed month.
		/// </summary>
		public bool HasEndDate
		{
			get
			{
				return this.hasEndDate;
			}
			set
			{
				this.hasEndDate = value;
			}
		}

		#endregion // HasEndDate

		#region BorderSides

		/// <summary>
		/// Sides on which borders should be drawn.
		/// </summary>
		public override Border3DSide BorderSides
		{
			get
			{
				Border3DSide sides = (Border3DSide)0;
				

				// Sides whose date lies outside the displayed range are removed, so an appointment
				// that runs past the view looks open-ended on that side.
				sides = Border3DSide.All;

				if ( ! HasStartDate )
					sides &= ~Border3DSide.Left;

				if ( ! HasEndDate )
					sides &= ~Border3DSide.Right;

				return sides;
			}
		}

		#endregion // BorderSides

		#region BorderStyle

		/// <summary>
		/// 
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get
			{
				return  UIElementBorderStyle.Solid ;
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
			if ( null != this.childElementsCollection )
				this.childElementsCollection.Clear( ); 
			AddChildUIElements( );
		}

		#endregion // PositionChildElements

		#region InitAppearance

		/// <summary>
		/// 
		/// </summary>
		/// <param name="appearance"></param>
		/// <param name="requestedProps"></param>
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			UltraMonthViewSingleBase view = (UltraMonthViewSingleBase)this.Control;
			view.ResolveAppointmentAppearance( 
				this.Appointment, ref appearance, ref requestedProps );
		}

		#endregion // InitAppearance

		#region Adjustable
		
		/// <summary>
		/// Get's an indication of whether or not this element can be resized. 
		/// </summary>
		public override bool Adjustable
		{
			get
			{
				UltraMonthViewSingleBase ctl = (UltraMonthViewSingleBase)this.Control;

				// The cursor is converted to client coordinates because the adjustable-area tests
				// compare it with element rectangles.
				Point pt = Cursor.Position;
				pt = ctl.PointToClient( pt );

				if ( this.Appointment.Locked )
					return false;

				// With neither end date shown, no edge can be dragged.
				if ( ! this.hasStartDate && ! this.hasEndDate )
					return false;

				// Resizing is refused only on the edge whose date is not shown; the other edge can
				// still be dragged.
				if ( this.PointInLeftAdjustableArea( pt ) && ! this.HasStartDate )
					return false;
				else if ( this.PointInRightAdjustableArea( pt ) && ! this.HasEndDate )
					return false;

				return true;
			}
		}

		#endregion // Adjustable

		// Overrode the OnMouseDown from base UIElement in order to allow resizing of the
		// activity element.
		//
		#region OnMouseDown

		/// <summary>
		/// 
		/// </summary>
		/// <param name="args"></param>
		/// <param name="adjustableArea"></param>
		/// <param name="captureMouseForElement"></param>
		protected override bool OnMouseDown(System.Windows.Forms.MouseEventArgs args, bool adjustableArea, ref UIElement captureMouseForElement)
		{
			// Only the left mouse button resizes the activity element.
			//
			if ( MouseButtons.Left == args.Button && adjustableArea )
			{
				// Capturing the mouse keeps move and up events coming to this element while the
				// pointer is over other days.
				captureMouseForElement = this;

				this.isResizing = true;

				// Figure out where the user pressed down on the activity element and keep
				// track of the left and right edges of the resized activity element.
				//
				UltraMonthViewSingleBase view = (UltraMonthViewSingleBase)this.Control;

				// Get the date from the day element that contains the point in case this
				// element is displayed in multiple month/weeks.
				//
				DateTime startDate;

				if ( view is UltraMonthViewSingle )
				{
					UltraMonthViewSingle ultraMonthViewSingle = (UltraMonthViewSingle)view;
					// The day under the pointer gives the starting date, because a multi-day
					// element can cover several days or weeks.
					DayUIElement dayEl = ultraMonthViewSingle.GetDayUIElementFromPoint( args.X, args.Y );
					if ( null == dayEl )
						return true; // May be we shouldn't do this...
					startDate = dayEl.Date;							
				}
				else
				{
					Infragistics.Win.UltraWinSchedule.WeekView.DayUIElement dayUIElement = this.Parent as Infragistics.Win.UltraWinSchedule.WeekView.DayUIElement;
					if ( null == dayUIElement )
						return true; // May be we shouldn't do this...
					startDate = dayUIElement.Date;
				}

				Point pt = new Point(args.X, args.Y);
				// A press on the right area moves the end date, and any other adjustable press
				// moves the start date.
				if ( PointInRightAdjustableArea( pt ) )
				{
					this.IsRightResize = true;
					this.IsLeftResize = false;
				}
				else
				{
					this.IsRightResize = false;
					this.IsLeftResize = true;
				}
				
				this.dragInfo.StartDragDate = startDate;
				// Starting LastDragDate at the pressed day stops the first move inside that same
				// day from changing anything.
				dragInfo.LastDragDate = startDate; 
					
				return true;
			}

			return base.OnMouseDown(args, adjustableArea, ref captureMouseForElement);
		}

		#endregion // OnMouseDown

		#region OnMouseMove

		/// <summary>
		/// 
		/// </summary>
		/// <param name="args"></param>
		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs args)
		{
			if ( this.isResizing )
			{
				UltraMonthViewSingleBase view = (UltraMonthViewSingleBase)this.Control;

				DateTime currentDate;

				// Get the date from the month/week day element.
				//
				// ----------------------------------------------------------------------------------
				if ( view is UltraMonthViewSingle )
				{
					UltraMonthViewSingle ultraMonthViewSingle = (UltraMonthViewSingle)view;
					DayUIElement dayEl = ultraMonthViewSingle.GetDayUIElementFromPoint( args.X, args.Y );
					if ( null == dayEl )
						return; // May be we shouldn't do this...
					currentDate = dayEl.Date;							
				}
				else
				{
					Infragistics.Win.UltraWinSchedule.UltraWeekView weekView 
						= (Infragistics.Win.UltraWinSchedule.UltraWeekView)view;

					Infragistics.Win.UltraWinSchedule.WeekView.DayUIElement dayEl = 
						weekView.GetDayUIElementFromPoint( args.X, args.Y );

					if ( null == dayEl )
						return; // May be we shouldn't do this...
					currentDate = dayEl.Date;
				}
				//--------------------------------------------------------------------------------				

				if ( view.RemoveTime( currentDate ) != dragInfo.LastDragDate )
				{
					if ( this.IsRightResize )
					{						
						// Only the date comes from the pointer, and the end time of day is kept;
						// seconds are kept too, but milliseconds are dropped.
						this.Appointment.ApparentEndDateTime = new DateTime( currentDate.Year, currentDate.Month, currentDate.Day, 
							this.Appointment.EndDateTime.Hour, this.Appointment.EndDateTime.Minute, this.Appointment.EndDateTime.Second );
					}
					else
					{
						// Only the date comes from the pointer, and the start time of day is kept;
						// seconds are kept too, but milliseconds are dropped.
						this.Appointment.StartDateTime = new DateTime( currentDate.Year, currentDate.Month, currentDate.Day, 
							this.Appointment.StartDateTime.Hour, this.Appointment.StartDateTime.Minute, this.Appointment.StartDateTime.Second );
					}

					// The call to PositionChildElements may not be enough. We need to invalidate entire
					// activity area (month/week element).
					//
					view.GetControlUIElement( ).DirtyChildElements( true );

					// Stored without time so that it matches the comparison above.
					dragInfo.LastDragDate = view.RemoveTime( currentDate ); 
				}
			}
		}

		#endregion // OnMouseMove

		#region OnMouseUp

		/// <summary>
		/// 
		/// </summary>
		/// <param name="args"></param>
		protected override bool OnMouseUp(System.Windows.Forms.MouseEventArgs args)
		{
			if ( this.isResizing )
			{
				// Returning true after a resize keeps the base class from handling the release as
				// a click.
				this.isResizing = false;
				return true;
			}

			return base.OnMouseUp(args);
		}

		#endregion // OnMouseUp

		#region AddChildUIElements

		private void AddChildUIElements( )
		{
			UltraMonthViewSingleBase view = (UltraMonthViewSingleBase)this.Control;

			// In case of multi day appointment, there is only one subject element.
			//
			MultiDayAppointmentSubjectUIElement subjectEl = new MultiDayAppointmentSubjectUIElement( this );

			MultiDayAppointmentTimeUIElement startTimeEl = null;
			MultiDayAppointmentTimeUIElement endTimeEl	 = null;

			// A start time is shown only on the segment that holds the real start date, and never
			// for all-day events.
			if ( ! Appointment.AllDayEvent && HasStartDate && TimeDisplayStyleEnum.None != view.TimeDisplayStyle )
				startTimeEl = new MultiDayAppointmentTimeUIElement( this, true );
			// An end time also needs AppointmentEndTimeVisible, and it goes only on the segment
			// that holds the real end date.
			if ( TimeDisplayStyleEnum.None != view.TimeDisplayStyle && view.AppointmentEndTimeVisible && 
				 ! Appointment.AllDayEvent && HasEndDate )
				endTimeEl   = new MultiDayAppointmentTimeUIElement( this, false );

			int xOffsetForSubject, xLimitForSubject;

			xOffsetForSubject = RectInsideBorders.Left;
			xLimitForSubject = RectInsideBorders.Right;

			if ( null != startTimeEl )
			{
				this.ChildElements.Add( startTimeEl );
				// Each time element is added before the subject is sized, because its Rect sets
				// the subject's bounds.
				xOffsetForSubject = startTimeEl.Rect.Right;
			}
			if ( null != endTimeEl )
			{
				this.ChildElements.Add( endTimeEl );
				xLimitForSubject  = endTimeEl.Rect.Left;
			}

			// The subject fills the space between the time elements, or the whole inside area when
			// there are none.
			subjectEl.Rect = new Rectangle( xOffsetForSubject, RectInsideBorders.Top,
				xLimitForSubject - xOffsetForSubject, RectInsideBorders.Height );
			this.ChildElements.Add( subjectEl );			
		}

		#endregion // AddChildUIElements

		#region GetEditControlRect

		internal Rectangle GetEditControlRect( )
		{
			UltraMonthViewSingleBase view = (UltraMonthViewSingleBase)this.Control;

			int y, height;

			// The edit box is inset by 2 pixels at the top and bottom; for example, a
			// 20-pixel-high element gives an 16-pixel-high box.
			y = this.Rect.Top + 2;

			height = this.Rect.Height - 4;

			return new Rectangle( this.RectInsideBorders.Left, y, this.RectInsideBorders.Width, height );
		}

		#endregion // GetEditControlRect
	}

	#endregion // MultiDayAppointmentUIElement
}
