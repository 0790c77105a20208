using System;
using System.Windows.Forms;
using System.Drawing;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule.DayView
{
	/// <summary>
	/// UIElement for the region in the AllDayEventArea that corresponds to a visible day.
	/// </summary>
    public class AllDayEventAreaDayUIElement : UIElement
	{
		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="parent">Parent element. This shouldn't be null.</param>
		/// <param name="visibleDayIndex">Visible day index corresponding to this element.</param>
		public AllDayEventAreaDayUIElement( UIElement parent, int visibleDayIndex ) : base( parent )
		{
			// The index must be set before PrimaryContext because the VisibleDayIndex setter and
			// OnDoubleClick read it; visibleDayIndex must be a valid index into VisibleDays or the
			// indexer below throws.
			this.visibleDayIndex = visibleDayIndex;
			this.PrimaryContext = this.DayView.VisibleDays[ visibleDayIndex ];
		}
		#endregion Constructor

		#region Private/Internal Variables

		// Index into the VisibleDays corresponding to this element.
		//
		private int visibleDayIndex = 0;

		#endregion Private/Internal Variables

		#region DrawImageBackground

		/// <summary>
		/// Draws background of the element.
		/// </summary>
		/// <param name="drawParams">Provides parameters for drawing.</param>
		protected override void DrawImageBackground( ref UIElementDrawParams drawParams )
		{
			UltraDayView dayView = this.Control as UltraDayView;
			if ( null != dayView && dayView.HasAllDayEventAreaAppearance )
			{
				AppearanceData appData = new AppearanceData( );
				// The flag value is passed through unchanged; if the resolve clears every
				// requested flag to 0, the area's own appearance supplies that value and the day
				// cell's image background is drawn on top of it.
				AppearancePropFlags flags = (AppearancePropFlags)0x1000;
				dayView.ResolveAllDayEventAreaAppearance( ref appData, ref flags );
				// When any requested flag survives the resolve, nothing is drawn here, so the day
				// cell shows no image background of its own.
				if ( 0 == flags )
					base.DrawImageBackground( ref drawParams );
			}
		}

		#endregion // DrawImageBackground

		#region DrawBorders

		/// <summary>
		/// Draws borders of the element.
		/// </summary>
		/// <param name="drawParams">Provides parameters for drawing.</param>
		protected override void DrawBorders( ref UIElementDrawParams drawParams ) { }

		#endregion // DrawBorders

		#region DrawForeground

		/// <summary>
		/// Draws foreground of the element.
		/// </summary>
		/// <param name="drawParams">Provides parameters for drawing.</param>
		protected override void DrawForeground( ref UIElementDrawParams drawParams ) { }

		#endregion // DrawForeground

		#region InitAppearance

		/// <summary>
		/// Initializes the appearance.
		/// </summary>
		/// <param name="appearance">The appearance to initialize.</param>
		/// <param name="requestedProps">Appearance properties are to be resolved</param>
		/// <remarks>
		/// <p>Derived classes override this method to initialize the AppearanceData structure that is
		/// used to set the appearance for this element that is passed in. No needs to
		/// call the base implementation.</p>
		/// 
		/// <p>Use requestedProps flags to find which properties are needed for drawing and the
		/// set flags to indicate which properties of the appearance are initialized.</p>
		/// </remarks>
		protected override void InitAppearance( ref AppearanceData appearance,
			ref AppearancePropFlags requestedProps )
		{
			// Only the selected day gets a real background; every other day is transparent so the
			// all-day event area's appearance shows through.
			if ( ( (ISelectableItem)this.DayView.VisibleDays[ this.visibleDayIndex ] ).IsSelected )
			{
				// The selected-day appearance is merged first so its settings win over the White
				// and None fallbacks and over the control's general Appearance merged last.
				if ( this.DayView.HasSelectedVisibleDayAppearance )
					this.DayView.SelectedVisibleDayAppearance.MergeData( ref appearance, ref requestedProps );

				if ( !appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ) )
				{
					// Clearing the flag after assigning marks BackColor as resolved, so the later
					// Appearance merge cannot override the white fallback.
					appearance.BackColor = Color.White;
					requestedProps &= ~AppearancePropFlags.BackColor;
				}

				if ( !appearance.HasPropertyBeenSet( AppearancePropFlags.BackGradientStyle ) )
				{
					appearance.BackGradientStyle = GradientStyle.None;
					requestedProps &= ~AppearancePropFlags.BackGradientStyle;
				}

				if ( this.DayView.HasAppearance )
					this.DayView.Appearance.MergeData( ref appearance, ref requestedProps );
			}
			else
			{
				// Clearing BackColor from requestedProps stops any later resolution from replacing
				// the transparent color.
				appearance.BackColor = Color.Transparent;
				requestedProps &= ~AppearancePropFlags.BackColor;
			}
		}

		#endregion // InitAppearance

		#region OnDoubleClick

		// When AutoAppointmentDialog is set to true, double-clicking on the area
		// automatically displays the appointment dialog.
		// 
		/// <summary>
		/// Called bye the framework when the mouse has been double clicked.
		/// </summary>
		/// <param name="adjustableArea">Indicates whether the mouse was clicked on the adjustable area of the element.</param>
		protected override void OnDoubleClick( bool adjustableArea )
		{
			// Base handling runs first; the appointment dialog is shown only afterwards and only
			// for a left-button double click.
			base.OnDoubleClick( adjustableArea );

			// Even if the double click is triggered by another mouse button, only check
			// for left mouse button.
			// 
			if ( this.DayView.AutoAppointmentDialog && MouseButtons.Left == this.lastMouseDownButton )
			{
				// Any in-place edit is ended before the dialog opens so two edits of appointments
				// are never active at once.
				this.DayView.InPlaceApptEditManager.EndCurrentEdit( true );

				// Double clicking on the area of the day view that doesn't belong to a
				// user activatable element. Then just show the appointment dialog.
				// 
				this.DayView.CalendarInfo.DisplayAppointmentDialog(
					this.DayView.VisibleDays[ this.VisibleDayIndex ].Date,
					this.DayView.VisibleDays[ this.VisibleDayIndex ].Date.AddMinutes( 30 ),
					true );
			}
		}

		#endregion // OnDoubleClick

		#region OnMouseDown

		/// <summary>
		/// Recorded on every mouse down because OnDoubleClick receives no button information; it
		/// stays None until the first press.
		/// </summary>
		private MouseButtons lastMouseDownButton = MouseButtons.None;

		/// <summary>
		/// Called when the mouse is clicked over the element.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		/// <param name="adjustableArea">True if the mouse was clicked on the adjustable area of the element.</param>
		/// <param name="captureMouseForElement">An argument that can be set to an element which will force all subsequent mouse messages to be redirected to the specified element.</param>
		/// <returns>True if mouse move messages need to be captured by the element.</returns>
		/// <remarks>
		/// <p class="body">Use this method to handle mouse clicks over an element. The return value of this method indicates whether mouse move and mouse up messages of any subsequent mouse moves need to be redirected to this element. Use the <b>captureMouseForElement</b> to redirect subsequent mouse moves to a different element.</p>
		/// </remarks>
		protected override bool OnMouseDown( System.Windows.Forms.MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
		{
			bool ret = base.OnMouseDown( e, adjustableArea, ref captureMouseForElement );

			// The button is stored after base handling, so the value reflects the press that led
			// to any following double click.
			this.lastMouseDownButton = e.Button;

			return ret;
		}

		#endregion // OnMouseDown

		#region DayView

		internal UltraDayView DayView
		{
			get
			{
				return (UltraDayView)this.Control;
			}
		}

		#endregion // DayView

		#region VisibleDayIndex

        /// <summary>
        /// Gets the VisibleDayIndex
        /// </summary>
        public int PublicVisibleDayIndex
		{
			get
			{
				return this.visibleDayIndex;
			}
		}

        /// <summary>
        /// Gets or sets the VisibleDayIndex
        /// </summary>
        internal int VisibleDayIndex
		{
			get
			{
				return this.visibleDayIndex;
			}
			set
			{
				this.visibleDayIndex = value;
				// PrimaryContext is kept in step with the index so a reused element reports the
				// day it now represents.
				this.PrimaryContext = this.DayView.VisibleDays[value];
			}
		}

		#endregion // VisibleDayIndex
	}
}
