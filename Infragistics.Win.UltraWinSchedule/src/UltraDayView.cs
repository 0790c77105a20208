using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinScrollBar;
using Infragistics.Win.UltraWinSchedule.DayView;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Layout;

namespace Infragistics.Win.UltraWinSchedule
{
    #region UltraDayView

    /// <summary>
    /// Represents a day view that allows the creation and editing of appointments.
    /// </summary>
    /// <remarks>
    /// <p class="body">
    /// UltraDayView provides a default representation of a day including a vertical list of time slots, with one or more vertical day columns. Appointments involving multiple calendars can be
    /// displayed at the same time. Scrolling is provided when the display area is not large enough to show all time slots. The UltraDayView receives input from the mouse and keyboard, therefore
    /// the view of time slots can be configured by the selection of time slots and the addition or deletion of appointments from a calendar. The UltraDayView is drawn using
    /// flat or 3D effects and can have its border styled.
    /// </p>
    /// </remarks>
    [
		 ToolboxBitmap( typeof( UltraDayView ) ),
		 DefaultProperty( "TimeSlotInterval" ),
         Designer( typeof( UltraControlDesigner ) ),
		 DefaultEvent( "BeforeTimeSlotSelectionChanged" )
    ]
    public partial class UltraDayView : UltraScheduleControlBase, Infragistics.Shared.IUltraLicensedComponent, ISelectionManager, IInPlaceTextBoxOwner, ISupportInitialize, ISilentTextBoxOwner
    {	
		#region Member Variables

		private VisibleDay firstVisibleDaySelected;
		private VisibleDay lastVisibleDaySelected;

		private BeforeAppointmentEditedEventHandler beforeAppointmentEdited;
		private AfterAppointmentEditedEventHandler afterAppointmentEdited;
		private BeforeAppointmentsMovedEventHandler beforeAppointmentsMoved;
		private AfterAppointmentsMovedEventHandler afterAppointmentsMoved;
		private BeforeAppointmentResizedEventHandler beforeAppointmentResized;
		private AfterAppointmentResizedEventHandler afterAppointmentResized;
		private BeforeTimeSlotSelectionChangedEventHandler beforeTimeSlotSelectionChanged;
		private AfterTimeSlotSelectionChangedEventHandler afterTimeSlotSelectionChanged;
		private BeforeAllDayAreaSelectionChangedEventHandler beforeAllDayAreaSelectionChanged;
		private AfterAllDayAreaSelectionChangedEventHandler afterAllDayAreaSelectionChanged;
		private BeforeAppointmentToolTipDisplayedEventHandler beforeAppointmentToolTipDisplayed;
		private BeforeAppointmentsDeletedEventHandler beforeAppointmentsDeleted;
		private AfterAppointmentsDeletedEventHandler afterAppointmentsDeleted;
		private BeforeDayViewScrollEventHandler beforeScroll;
		private AfterDayViewScrollEventHandler afterScroll;

		/// <summary>
		/// Only controls the trace output written while a drag switches between move and copy.
		/// </summary>
		private bool debugging = false;
		private UltraLicense license = null;
		private Infragistics.Win.UltraWinSchedule.DayView.UltraDayViewUIElement mainElement = null;
		private UIElementBorderStyle borderStyle = UIElementBorderStyle.Default;

		private AppearanceHolder appearanceHolder = null;
		private AppearanceHolder allDayEventAreaAppearanceHolder = null;
		private AppearanceHolder editAppearanceHolder = null;
		private AppearanceHolder nonWorkingHourTimeSlotAppearanceHolder = null;
		private AppearanceHolder workingHourTimeSlotAppearanceHolder = null;
		private AppearanceHolder selectedVisibleDayAppearanceHolder = null;
		private AppearanceHolder selectedTimeSlotAppearanceHolder = null;
		private AppearanceHolder timeSlotDescriptorAppearanceHolder = null;

		private System.Drawing.Color idleTimeBarColor = System.Drawing.Color.White;

		private TimeSlotsCollection timeSlots = null;
		private int firstVisibleTimeSlotIndex = 0;
		private TimeSlotInterval timeSlotInterval = Infragistics.Win.UltraWinSchedule.TimeSlotInterval.FifteenMinutes;
		private int timeSlotHeight = 0;
		/// <summary>
		/// Starts dirty so the time slot height is computed on first use rather than taken as 0.
		/// </summary>
		private bool timeSlotHeightDirty = true;
		private bool inTimeSlotHeight_get = false;
		private TimeSlotDescriptorAreaMetrics timeSlotDescriptorAreaMetrics = null;

		private int dayHeaderHeight = 0;
		/// <summary>
		/// Starts dirty for the same reason as the time slot height.
		/// </summary>
		private bool dayHeaderHeightDirty = true;

		private VisibleDaysCollection visibleDays = null;
		private VisibleDaysCollection selectedVisibleDays = null;
		/// <summary>
		/// One entry per possible visible day, so the array never needs to grow with the visible
		/// day count. Each entry fits in a byte, which limits it to 0 to 255.
		/// </summary>
		private byte[] dayExtraWidth = new byte[VisibleDaysCollection.MAX_VISIBLE_DAYS];
		/// <summary>
		/// The -1 starting values can never equal a real day count or control width, so the cached
		/// extra widths never match on first use.
		/// </summary>
		private int dayExtraWidthBasedOnCount = -1;
		private int dayExtraWidthBasedOnControlWidth = -1;

		internal ScrollBarInfo scrollBar = null;
		/// <summary>
		/// True at construction so the scroll bar metrics are computed before first use.
		/// </summary>
		private bool resetScrollBarMetrics = true;

		private CalendarInfoChangedEventHandler calendarInfoChangedEventHandler = null;
		private CalendarLookChangedEventHandler calendarLookChangedEventHandler = null;

		private System.Drawing.Image reminderImage = null;
		private System.Drawing.Image moreItemsUpImage = null;
		private System.Drawing.Image moreItemsDownImage = null;

		private System.Windows.Forms.Cursor dragCursor = null;
		private System.Windows.Forms.Cursor dragPlusCursor = null;

		private bool showMoreItemsUpIndicator = false;
		private bool showMoreItemsDownIndicator = false;
		/// <summary>
		/// Defaults to true.
		/// </summary>
		private bool autoAppointmentDialog = true;

		private DayViewEventManager eventManager = null;
		private AllDayEventManager allDayEventManager = null;
		private AppointmentResizeData apptResizeData = null;
		private AppointmentDragData appointmentDragData = null;

		private SelectableTimeSlot timeSlotPivot = null;
		private SelectableTimeSlot lastTimeSlotSelectedViaDrag = null;
		private SelectedTimeSlotRange selectedTimeSlotRange = null;
		private bool selectingTimeSlots = false;
		private VisibleDay visibleDayPivot = null;
		private Appointment appointmentPivot = null;
		private Holiday holidayPivot = null;
		private bool selectAppointmentReceived = false;
		private bool appointmentsWereDragged = false;
		private bool doubleClickReceived = false;

		private ToolTip toolTip = null;
		private InPlaceApptEditManager inPlaceApptEditManager = null;
		private UltraDayViewKeyActionMappings keyActionMappings = null;

		private bool selectedDaysChangeTriggeredInternally = false;
		private bool hideTimeSlotDescriptorArea = false;
		private bool scrollbarVisible = true;
		private bool initializing = false;
		private int minimumVisibleTimeSlots = 0;
		private bool isInitializingComponent = false;

		private ScrollEventHandler scrollHandler = null;
		private EventHandler scrollValueChangedHandler = null;

		#endregion Member Variables

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public UltraDayView()
		{
			// If validation throws FileNotFoundException, construction continues with a null
			// license. In that case IUltraLicensedComponent.License returns null.
			try 
			{
				this.license = LicenseManager.Validate( typeof( UltraDayView ), this ) as UltraLicense;
			}
			catch( System.IO.FileNotFoundException ) {}
		

			// Skipping WM_ERASEBKGND and doing all drawing in the paint handler avoids a separate
			// background erase before each paint.
			SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			SetStyle( ControlStyles.UserPaint, true );
			// The whole control is invalidated on every resize, not just the newly exposed area.
			SetStyle( ControlStyles.ResizeRedraw, true );
			// Framework double buffering is turned off explicitly here.
			SetStyle( ControlStyles.DoubleBuffer, false ); 


			SetStyle( (ControlStyles)WM_KEYDOWN, true );

			// Required for the DoubleClick event to be raised, and OnDoubleClick depends on it to
			// set doubleClickReceived.
			this.SetStyle( ControlStyles.StandardDoubleClick, true );

			// The all-day event manager exists from construction onward. In contrast, the main UI
			// element is only created the first time ControlUIElement is read.
			this.allDayEventManager = new AllDayEventManager( this );
		}

		#endregion Constructor

		#region HelperProperties

		#region About
		/// <summary>
		/// Provides access to the About dialog.
		/// </summary>
		/// <remarks><b>About</b> is a special design-time only property that provides a visual interface for accessing version information about Infragistics controls.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignOnly(true)]
		[ParenthesizePropertyName(true)]
		[Editor(typeof(Infragistics.Shared.AboutDialogEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_UltraDayView_P_About")]
		[LocalizedCategory("LC_Design")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object About
		{
			get
			{
				// A design-time-only property. The value is always null, and the About dialog is
				// reached through the editor attribute.
				return null;
			}
		}
		#endregion //About

		#region License

		/// <summary>
		/// Returns the license that was validated for the control.
		/// </summary>
		UltraLicense Infragistics.Shared.IUltraLicensedComponent.License
		{
			get
			{
				// Null when validation threw FileNotFoundException or after the control has been
				// disposed.
				return this.license;
			}
		}

		#endregion //License

		#endregion HelperProperties

		#region Events

		#region BeforeAppointmentEdited

		/// <summary>
		/// Occurs before an appointment has been edited.
		/// </summary>
		[LocalizedDescription("LD_UltraDayView_E_BeforeAppointmentEdited")]
		public event BeforeAppointmentEditedEventHandler BeforeAppointmentEdited
		{
			// Synchronized locks on this control instance, so concurrent add and remove calls on
			// any of these events are serialized.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.beforeAppointmentEdited += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.beforeAppointmentEdited -= value;
			}
		}

		#endregion // BeforeAppointmentEdited

		#region AfterAppointmentEdited

		/// <summary>
		/// Occurs after an appointment has been edited.
		/// </summary>
		[LocalizedDescription("LD_UltraDayView_E_AfterAppointmentEdited")]
		public event AfterAppointmentEditedEventHandler AfterAppointmentEdited
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.afterAppointmentEdited += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.afterAppointmentEdited -= value;
			}
		}

		#endregion // AfterAppointmentEdited

		#region BeforeAppointmentsMoved

		/// <summary>
		/// Occurs before appointments have moved.
		/// </summary>
		[LocalizedDescription("LD_UltraDayView_E_BeforeAppointmentsMoved")]
		public event BeforeAppointmentsMovedEventHandler BeforeAppointmentsMoved
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.beforeAppointmentsMoved += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.beforeAppointmentsMoved -= value;
			}
		}

		#endregion // BeforeAppointmentsMoved

		#region AfterAppointmentsMoved

		/// <summary>
		/// Occurs after appointments have moved.
		/// </summary>
		[LocalizedDescription("LD_UltraDayView_E_AfterAppointmentsMoved")]
		public event AfterAppointmentsMovedEventHandler AfterAppointmentsMoved
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.afterAppointmentsMoved += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.afterAppointmentsMoved -= value;
			}
		}

		#endregion // AfterAppointmentsMoved

		#region BeforeAppointmentResized

		/// <summary>
		/// Occurs before an appointment has been resized.
		/// </summary>
		[LocalizedDescription("LD_UltraDayView_E_BeforeAppointmentResized")]
		public event BeforeAppointmentResizedEventHandler BeforeAppointmentResized
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.beforeAppointmentResized += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.beforeAppointmentResized -= value;
			}
		}

		#endregion // BeforeAppointmentResized

		#region AfterAppointmentResized

		/// <summary>
		/// Occurs after an appointment has been resized.
		/// </summary>
		[LocalizedDescription("LD_UltraDayView_E_AfterAppointmentResized")]
		public event AfterAppointmentResizedEventHandler AfterAppointmentResized
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.afterAppointmentResized += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.afterAppointmentResized -= value;
			}
		}

		#endregion // AfterAppointmentResized

		#region BeforeTimeSlotSelectionChanged

		/// <summary>
		/// Occurs before the time slot selection changes.
		/// </summary>
		[LocalizedDescription("LD_UltraDayView_E_BeforeTimeSlotSelectionChanged")]
		public event BeforeTimeSlotSelectionChangedEventHandler BeforeTimeSlotSelectionChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.beforeTimeSlotSelectionChanged += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.beforeTimeSlotSelectionChanged -= value;
			}
		}

		#endregion // BeforeTimeSlotSelectionChanged

		#region AfterTimeSlotSelectionChanged

		/// <summary>
		/// Occurs after the time slot selection changes.
		/// </summary>
		[LocalizedDescription("LD_UltraDayView_E_AfterTimeSlotSelectionChanged")]
		public event AfterTimeSlotSelectionChangedEventHandler AfterTimeSlotSelectionChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.afterTimeSlotSelectionChanged += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.afterTimeSlotSelectionChanged -= value;
			}
		}

		#endregion // AfterTimeSlotSelectionChanged

		#region BeforeAllDayAreaSelectionChanged

		/// <summary>
		/// Occurs before the all day area selection changes.
		/// </summary>
		public event BeforeAllDayAreaSelectionChangedEventHandler BeforeAllDayAreaSelectionChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.beforeAllDayAreaSelectionChanged += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.beforeAllDayAreaSelectionChanged -= value;
			}
		}

		#endregion // BeforeAllDayAreaSelectionChanged

		#region AfterAllDayAreaSelectionChanged

		/// <summary>
		/// Occurs after the all day area selection changes.
		/// </summary>
		public event AfterAllDayAreaSelectionChangedEventHandler AfterAllDayAreaSelectionChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.afterAllDayAreaSelectionChanged += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.afterAllDayAreaSelectionChanged -= value;
			}
		}

		#endregion // AfterAllDayAreaSelectionChanged

		#region BeforeAppointmentToolTipDisplayed

		/// <summary>
		/// Occurs before an appointment tooltip is displayed.
		/// </summary>
		[LocalizedDescription("LD_UltraDayView_E_BeforeAppointmentToolTipDisplayed")]
		public event BeforeAppointmentToolTipDisplayedEventHandler BeforeAppointmentToolTipDisplayed
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.beforeAppointmentToolTipDisplayed += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.beforeAppointmentToolTipDisplayed -= value;
			}
		}

		#endregion // BeforeAppointmentToolTipDisplayed

		#region BeforeAppointmentsDeleted

		/// <summary>
		/// Occurs before appointments are deleted
		/// </summary>
		[LocalizedDescription("LD_UltraDayView_E_BeforeAppointmentsDeleted")]
		public event BeforeAppointmentsDeletedEventHandler BeforeAppointmentsDeleted
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.beforeAppointmentsDeleted += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.beforeAppointmentsDeleted -= value;
			}
		}

		#endregion // BeforeAppointmentsDeleted

		#region AfterAppointmentsDeleted

		/// <summary>
		/// Occurs after appointments are deleted.
		/// </summary>
		[LocalizedDescription("LD_UltraDayView_E_AfterAppointmentsDeleted")]
		public event AfterAppointmentsDeletedEventHandler AfterAppointmentsDeleted
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.afterAppointmentsDeleted += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.afterAppointmentsDeleted -= value;
			}
		}

		#endregion // AfterAppointmentsDeleted

		#region BeforeDayViewScroll

		/// <summary>
		/// Occurs before the day view's scroll bar scrolls.
		/// </summary>
		/// <remarks>
		/// <para class="body">This event is only fired if the scroll occurs because of a user interaction with the scroll bar. This event will not fire if the DayView scrolls as a result of the properties being set through code.</para>
		/// </remarks>
		[LocalizedDescription("LD_UltraDayView_E_BeforeScroll")]
		public event BeforeDayViewScrollEventHandler BeforeScroll
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.beforeScroll += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.beforeScroll -= value;
			}
		}

		#endregion // BeforeDayViewScroll

		#region AfterDayViewScroll

		/// <summary>
		/// Occurs after the day view's scroll bar has scrolled.
		/// </summary>
		[LocalizedDescription("LD_UltraDayView_E_AfterScroll")]
		public event AfterDayViewScrollEventHandler AfterScroll
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.afterScroll += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.afterScroll -= value;
			}
		}

		#endregion // AfterDayViewScroll

		#endregion // Events

		/// <summary>
		///  Called before an appointment/calendar has been edited.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnBeforeAppointmentEdited(CancelableAppointmentEventArgs e)
		{
			// Every On method rejects a null argument. This also covers an argument whose type did
			// not match the cast in FireEvent.
			if ( null == e )
				throw new ArgumentNullException( Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_59" ), Infragistics.Shared.SR.GetString( "LE_V2_Exception_138" ) );

			// This is only reached through FireEvent when the field was non-null. The local copy
			// means a handler removed after that check does not change which delegate list is
			// invoked.
			BeforeAppointmentEditedEventHandler eventHandler = this.beforeAppointmentEdited;
			eventHandler(this, e);
		}

		/// <summary>
		///  Called after an appointment/calendar has been edited.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnAfterAppointmentEdited(AppointmentEventArgs e)
		{
			if ( null == e )
				throw new ArgumentNullException( Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_59" ), Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_61" ) );

			AfterAppointmentEditedEventHandler eventHandler = this.afterAppointmentEdited;
			eventHandler(this, e);
		}

		/// <summary>
		/// Called before one or more appointments are moved.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnBeforeAppointmentsMoved(CancelableAppointmentsEventArgs e)
		{
			if ( null == e )
				throw new ArgumentNullException( Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_59" ), Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_62" ) );

			BeforeAppointmentsMovedEventHandler eventHandler = this.beforeAppointmentsMoved;
			eventHandler(this, e);
		}

		/// <summary>
		/// Called after one or more appointments are moved.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnAfterAppointmentsMoved(AfterAppointmentsMovedEventArgs e)
		{
			if ( null == e )
				throw new ArgumentNullException( Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_59" ), Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_63" ) );

			AfterAppointmentsMovedEventHandler eventHandler = this.afterAppointmentsMoved;
			eventHandler(this, e);
		}

		/// <summary>
		/// Called before an appointment is resized.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnBeforeAppointmentResized(BeforeAppointmentResizedEventArgs e)
		{
			if ( null == e )
				throw new ArgumentNullException( Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_59" ), Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_64" ) );

			BeforeAppointmentResizedEventHandler eventHandler = this.beforeAppointmentResized;
			eventHandler(this, e);
		}

		/// <summary>
		/// Called after an appointment is resized.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnAfterAppointmentResized(AppointmentEventArgs e)
		{
			if ( null == e )
				throw new ArgumentNullException( Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_59" ), Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_65" ) );

			AfterAppointmentResizedEventHandler eventHandler = this.afterAppointmentResized;
			eventHandler(this, e);
		}

		/// <summary>
		/// Called before the time slot selection changes.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnBeforeTimeSlotSelectionChanged(BeforeTimeSlotSelectionChangedEventArgs e)
		{
			if ( null == e )
				throw new ArgumentNullException( Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_59" ), Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_66" ) );

			BeforeTimeSlotSelectionChangedEventHandler eventHandler = this.beforeTimeSlotSelectionChanged;
			eventHandler(this, e);
		}

		/// <summary>
		/// Called after the time slot selection changes.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnAfterTimeSlotSelectionChanged( EventArgs e )
		{
			if ( null == e )
				throw new ArgumentNullException( Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_59" ), Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_67" ) );

			AfterTimeSlotSelectionChangedEventHandler eventHandler = this.afterTimeSlotSelectionChanged;
			eventHandler(this, e);
		}

		/// <summary>
		/// Called before the all day selection changes.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnBeforeAllDayAreaSelectionChanged(BeforeAllDayAreaSelectionChangedEventArgs e)
		{
			if ( null == e )
				throw new ArgumentNullException( Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_59" ), Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_66" ) );

			BeforeAllDayAreaSelectionChangedEventHandler eventHandler = this.beforeAllDayAreaSelectionChanged;
			eventHandler(this, e);
		}

		/// <summary>
		/// Called after the all day selection changes.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnAfterAllDayAreaSelectionChanged( EventArgs e )
		{
			if ( null == e )
				throw new ArgumentNullException( Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_59" ), Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_67" ) );

			AfterAllDayAreaSelectionChangedEventHandler eventHandler = this.afterAllDayAreaSelectionChanged;
			eventHandler(this, e);
		}

		/// <summary>
		/// Called before displaying an appointment ToolTip.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnBeforeAppointmentToolTipDisplayed(BeforeAppointmentToolTipDisplayedEventArgs e)
		{
			if ( null == e )
				throw new ArgumentNullException( Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_59" ), Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_68" ) );

			BeforeAppointmentToolTipDisplayedEventHandler eventHandler = this.beforeAppointmentToolTipDisplayed;
			eventHandler(this, e);
		}

		/// <summary>
		/// Called when some of the appointments are about to be deleted.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnBeforeAppointmentsDeleted(BeforeAppointmentsDeletedEventArgs e)
		{
			if ( null == e )
				throw new ArgumentNullException( Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_59" ), Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_69" ) );

			BeforeAppointmentsDeletedEventHandler eventHandler = this.beforeAppointmentsDeleted;
			eventHandler(this, e);
		}

		/// <summary>
		/// Called when some of the appointments have been deleted.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnAfterAppointmentsDeleted( EventArgs e )
		{
			if ( null == e )
				throw new ArgumentNullException( Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_59" ), Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_70" ) );

			AfterAppointmentsDeletedEventHandler eventHandler = this.afterAppointmentsDeleted;
			eventHandler(this, e);
		}

		/// <summary>
		/// Called before the day view's scroll bar is scrolled.
		/// </summary>
		/// <param name="e"></param>
		/// <remarks>
		/// <para class="body">This event is only fired if the scroll occurs because of a user interaction with the scroll bar. This event will not fire if the DayView scrolls as a result of the properties being set through code.</para>
		/// </remarks>
		protected virtual void OnBeforeScroll(BeforeDayViewScrollEventArgs e)
		{
			if ( null == e )
				throw new ArgumentNullException( Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_59" ), Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_71" ) );

			BeforeDayViewScrollEventHandler eventHandler = this.beforeScroll;
			eventHandler(this, e);
		}

		/// <summary>
		/// Called after the day view's scroll bar is scrolled.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnAfterScroll(AfterDayViewScrollEventArgs e)
		{
			if ( null == e )
				throw new ArgumentNullException( Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_59" ), Infragistics.Shared.SR.GetString( "LE_ArgumentNullException_72" ) );

			AfterDayViewScrollEventHandler eventHandler = this.afterScroll;
			eventHandler(this, e);
		}

		#region FireEvent

		/// <summary>
		/// Raises the specified day view event if it may be fired and has listeners.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="e"></param>
		internal void FireEvent(DayViewEventIds id, EventArgs e)
		{
			// Events the manager has disabled are dropped before anything else runs. In that case
			// the in-progress count is never touched.
			if ( !this.EventManager.CanFireEvent( id ) )
				return;

			// An id outside the enum is ignored instead of reaching the switch. This keeps the
			// in-progress count limited to defined events.
			if ( !Enum.IsDefined( typeof( DayViewEventIds ), id ) )
				return;

			// The in-progress count is raised before any handler runs and lowered in the finally
			// block. This keeps it balanced even when a handler throws.
			this.EventManager.IncrementInProgress( id );
			try
			{
				switch ( id )
				{
					case DayViewEventIds.BeforeAppointmentEdited:
						// The null check on the field is what makes the direct delegate call in
						// each On method valid. The "as" cast yields null for an argument of the
						// wrong type, and the On method then rejects it with
						// ArgumentNullException.
						if ( null != this.beforeAppointmentEdited )
							this.OnBeforeAppointmentEdited( e as CancelableAppointmentEventArgs );
						break;

					case DayViewEventIds.AfterAppointmentEdited:
						if ( null != this.afterAppointmentEdited )
							this.OnAfterAppointmentEdited( e as AppointmentEventArgs );
						break;

					case DayViewEventIds.BeforeAppointmentsMoved:
						if ( null != this.beforeAppointmentsMoved )
							this.OnBeforeAppointmentsMoved( e as CancelableAppointmentsEventArgs );
						break;

					case DayViewEventIds.AfterAppointmentsMoved:
						if ( null != this.afterAppointmentsMoved )
							this.OnAfterAppointmentsMoved( e as AfterAppointmentsMovedEventArgs );
						break;

					case DayViewEventIds.BeforeAppointmentResized:
						if ( null != this.beforeAppointmentResized )
							this.OnBeforeAppointmentResized( e as BeforeAppointmentResizedEventArgs );
						break;

					case DayViewEventIds.AfterAppointmentResized:
						if ( null != this.afterAppointmentResized )
							this.OnAfterAppointmentResized( e as AppointmentEventArgs );
						break;

					case DayViewEventIds.BeforeTimeSlotSelectionChanged:
						if ( null != this.beforeTimeSlotSelectionChanged )
							this.OnBeforeTimeSlotSelectionChanged( e as BeforeTimeSlotSelectionChangedEventArgs );
						break;

					case DayViewEventIds.AfterTimeSlotSelectionChanged:
						if ( null != this.afterTimeSlotSelectionChanged )
							this.OnAfterTimeSlotSelectionChanged( e );
						break;

					case DayViewEventIds.BeforeAllDayAreaSelectionChanged:
						if ( null != this.beforeAllDayAreaSelectionChanged )
							this.OnBeforeAllDayAreaSelectionChanged( e as BeforeAllDayAreaSelectionChangedEventArgs );
						break;

					case DayViewEventIds.AfterAllDayAreaSelectionChanged:
						if ( null != this.afterAllDayAreaSelectionChanged )
							this.OnAfterAllDayAreaSelectionChanged( e );
						break;

					case DayViewEventIds.BeforeAppointmentToolTipDisplayed:
						if ( null != this.beforeAppointmentToolTipDisplayed )
							this.OnBeforeAppointmentToolTipDisplayed( e as BeforeAppointmentToolTipDisplayedEventArgs );
						break;

					case DayViewEventIds.BeforeAppointmentsDeleted:
						if ( null != this.beforeAppointmentsDeleted )
							this.OnBeforeAppointmentsDeleted( e as BeforeAppointmentsDeletedEventArgs );
						break;

					case DayViewEventIds.AfterAppointmentsDeleted:
						if ( null != this.afterAppointmentsDeleted )
							this.OnAfterAppointmentsDeleted( e );
						break;

					case DayViewEventIds.BeforeScroll:
						if ( null != this.beforeScroll )
							this.OnBeforeScroll( e as BeforeDayViewScrollEventArgs );
						break;

					case DayViewEventIds.AfterScroll:
						if ( null != this.afterScroll )
							this.OnAfterScroll( e as AfterDayViewScrollEventArgs );
						break;
				}
			}
			finally
			{
				// Runs even when the handler throws, so the matching increment above never leaks.
				this.EventManager.DecrementInProgress( id );
			}
		}

		#endregion // FireEvent

		#region Base class overrides

		#region Dispose

		/// <summary>
		/// Disposes of the control.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Pass through 
			if (disposing)
			{
				// release the reference we had to the license
				// and release our reference to the license
				//
				if (null != this.license)
				{
					// The license from LicenseManager.Validate is disposable. Clearing the field
					// also makes IUltraLicensedComponent.License return null after disposal.
					this.license.Dispose();
					this.license = null;
				}

				// remove our event handlers from the scrollbar
				// and release our scrollbar object
				//
				if (null != this.scrollBar)
				{
					// The handlers are detached before the scroll bar is disposed, so no scroll
					// notification can reach this control during or after disposal.
					this.scrollBar.Scroll -= this.ScrollHandler;
					this.scrollBar.ValueChanged -= this.ScrollValueChangedHandler;

					this.scrollBar.Dispose();

					this.scrollBar = null;
				}

				// our reminder image was created from another image so
				// needs to explicitely freed.
				if (null != this.reminderImage)
				{
					// The field is nulled after disposal so that a second Dispose call skips it.
					this.reminderImage.Dispose();
					this.reminderImage = null;
				}

				// Dispose the drag cursors.
				//
				if ( this.dragCursor != null )
				{
					this.dragCursor.Dispose( );
					this.dragCursor = null;
				}

				// Dispose the drag cursors.
				//
				if ( this.dragPlusCursor != null )
				{
					this.dragPlusCursor.Dispose( );
					this.dragPlusCursor = null;
				}

				if ( null != this.toolTip )
				{
					this.toolTip.Dispose( );
					this.toolTip = null;
				}

                // The in-place edit manager gets its own OnDispose call rather than Dispose, and
                // the field is cleared afterwards.
                if (this.inPlaceApptEditManager != null)
                {
                    this.inPlaceApptEditManager.OnDispose();
					this.inPlaceApptEditManager = null;
				}
				#region Appearance holders

				// clean up any appearance holders
				if (null != this.appearanceHolder)
				{
					// Each holder is detached from SubObjectPropChangeHandler before Reset. This
					// way any change raised while resetting is not routed back into a control that
					// is being disposed.
					this.appearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
					this.appearanceHolder.Reset();
					this.appearanceHolder = null;
				}

				if (null != this.allDayEventAreaAppearanceHolder)
				{
					this.allDayEventAreaAppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
					this.allDayEventAreaAppearanceHolder.Reset();
					this.allDayEventAreaAppearanceHolder = null;
				}

				if (null != this.editAppearanceHolder)
				{
					this.editAppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
					this.editAppearanceHolder.Reset();
					this.editAppearanceHolder = null;
				}

				if (null != this.nonWorkingHourTimeSlotAppearanceHolder)
				{
					this.nonWorkingHourTimeSlotAppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
					this.nonWorkingHourTimeSlotAppearanceHolder.Reset();
					this.nonWorkingHourTimeSlotAppearanceHolder = null;
				}

				if (null != this.selectedTimeSlotAppearanceHolder)
				{
					this.selectedTimeSlotAppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
					this.selectedTimeSlotAppearanceHolder.Reset();
					this.selectedTimeSlotAppearanceHolder = null;
				}

				if (null != this.selectedVisibleDayAppearanceHolder)
				{
					this.selectedVisibleDayAppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
					this.selectedVisibleDayAppearanceHolder.Reset();
					this.selectedVisibleDayAppearanceHolder = null;
				}

				if (null != this.workingHourTimeSlotAppearanceHolder)
				{
					this.workingHourTimeSlotAppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
					this.workingHourTimeSlotAppearanceHolder.Reset();
					this.workingHourTimeSlotAppearanceHolder = null;
				}

				if (null != this.timeSlotDescriptorAppearanceHolder)
				{
					this.timeSlotDescriptorAppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
					this.timeSlotDescriptorAppearanceHolder.Reset();
					this.timeSlotDescriptorAppearanceHolder = null;
				}
				#endregion //Appearance holders
			}

			// Pass through 
			base.Dispose (disposing);
		}

		#endregion //Dispose

		/// <summary>
		/// Called before the ISupportsInitialize BeginInit method is invoked by the Forms designer.
		/// </summary>
		protected virtual void OnBeginInit()
		{
		}

		/// <summary>
		/// Called after the ISupportsInitialize EndInit method has been invoked by the Forms designer.
		/// </summary>
		protected virtual void OnEndInit()
		{		
		}

		/// <summary>
		/// Returns the main UI element of the day view, creating it the first time it is requested.
		/// </summary>
		protected override ControlUIElementBase ControlUIElement
		{
			get
			{
				// The main element is created lazily on first access. Every later read returns the
				// same instance until the control is disposed.
				if ( null == this.mainElement )
				{					
					this.mainElement = new Infragistics.Win.UltraWinSchedule.DayView.UltraDayViewUIElement( this );				
				}

				return this.mainElement;
			}
		}

		/// <summary>
		/// Returns the default size of the control.
		/// </summary>
		protected override System.Drawing.Size DefaultSize
		{
			get
			{
				// The default size the control takes when placed on a form, in pixels: 224 wide
				// and 168 high.
				return new System.Drawing.Size( 224, 168 );
			}
		}

		/// <summary>
		/// Determines if a key is the input key.
		/// </summary>
		/// <param name="keyData"></param>
		/// <returns></returns>
		protected override bool IsInputKey(Keys keyData)
		{
			// If we don't contain the focus, don't handle the key presses.
			if ( this.ContainsFocus == false )
				return false;

			// Check to see if the key is mapped - if it is return true
			//
			if ( this.KeyActionMappings.IsKeyMapped(keyData, (long)this.CurrentState) )
				return true;

			// Pass through 
			return base.IsInputKey(keyData);
		}

		/// <summary>
		/// Called when the day view has resized
		/// </summary>
		/// <param name="eventArgs"></param>
		protected override void OnResize( System.EventArgs eventArgs )
		{
			// Pass through 
			base.OnResize( eventArgs );

			// The number of time slots that fit depends on the control's height, so the scroll bar
			// range has to be recomputed after a resize.
			this.ResetScrollbarMetrics( );

			// The descriptor area's cached height is stale after a size change and is marked for
			// recalculation.
			this.TimeSlotDescriptorAreaMetrics.HeightDirty = true;
		}

		/// <summary>
		/// OnKeyDown is overriden in the control so that pressing the Control key while appointments are dragged switches the drag to a copy.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyDown( KeyEventArgs e)
		{
			// Pass through 
			base.OnKeyDown( e);

			// Handled is checked after base.OnKeyDown, so a KeyDown subscriber that sets Handled
			// stops the drag-copy switch.
			if ( e.Handled )
				return;

			// e.Control is true for any key pressed while Control is held, so the switch to copy
			// happens on every such key during a drag, not only on the Control key itself.
			if ( null != this.appointmentDragData && e.Control )
			{
				if ( this.debugging )
					System.Diagnostics.Debug.WriteLine( "In progress KeyDown Control key" );

				// Converts the in-progress drag to a copy.
				this.ProcessAppointmentDragControlKey( true );

				// dirty the control area so that we can see the drag copy cursor appear
				//
				this.ControlUIElement.DirtyChildElements( true );
				// Update paints the dirtied elements immediately, so the copy feedback appears
				// before the cursor is changed.
				this.Update( );

				System.Windows.Forms.Cursor.Current = this.DragPlusCursor;
				// Marked handled so that the key which switched the drag to a copy is not
				// processed further.
				e.Handled = true;
			}		
		}

		/// <summary>
		/// OnKeyUp is overriden in the control so that releasing the Control key while appointments are dragged switches the drag back to a move.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyUp( KeyEventArgs e )
		{
			// Pass through 
			base.OnKeyUp( e );

			if ( e.Handled )
				return;

			// Checks KeyCode rather than e.Control, because once the Control key has been released
			// the Control modifier is no longer set on this event. OnKeyDown, by contrast, reacts
			// to any key pressed while Control is held. Unlike OnKeyDown, this never sets
			// e.Handled.
			if ( null != this.appointmentDragData && e.KeyCode == Keys.ControlKey )
			{
				this.ProcessAppointmentDragControlKey( false );

				// dirty the control area so that we can see the drag  appear
				//
				this.ControlUIElement.DirtyChildElements( true );
				// As in OnKeyDown, the repaint is forced before the cursor is switched back to the
				// plain drag cursor.
				this.Update( );

				// Restores the normal drag cursor after the copy cursor.
				System.Windows.Forms.Cursor.Current = this.DragCursor;
			}
		}

		/// <summary>
		/// OnDoubleClick is overriden in the control so that we know that when the OnClick
		/// method is called that a double click of the mouse was received.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnDoubleClick(EventArgs e)
		{
			// Pass through 
			base.OnDoubleClick(e);

			// record that a double click was received
			this.doubleClickReceived = true;
		}

		/// <summary>
		/// OnMouseDown is overriden in the control so that we reset the double click receieved flag on a mouse down action
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// reset the double click received flag
			this.doubleClickReceived = false;

			// Pass through 
			base.OnMouseDown(e);
		}

		/// <summary>
		/// OnMouseWheel is overriden so that the DayView is scrolled when the user scrolls the mouse wheel.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseWheel( MouseEventArgs e )
		{
			//pass through to base class
			base.OnMouseWheel( e );

			// scroll the day view by (e.Delta / 120) * SystemInformation.MouseWheelScrollLines * (-1) (since the scroll represents the first visible time slot index, we need to multiply this by -1.)
			this.ScrollBy( e.Delta / 120 * SystemInformation.MouseWheelScrollLines * -1 );
		}
		#endregion Base class overrides
	}
	#endregion UltraDayView
}
