using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.ComponentModel.Design.Serialization;

using System.Collections;
using Infragistics.Shared;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Soap;
using System.Runtime.Serialization.Formatters.Binary;
using Infragistics.Shared.Serialization;
using Infragistics.Win.UltraWinSchedule.Serialization;
using System.IO;
using Renrero.Shared.CalendarBeans.Appointments;
using ICAppointment = Renrero.Shared.CalendarBeans.Appointments.ICAppointment;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.Reminders;
using Renrero.Shared.CalendarBeans.Recurrence;

namespace Infragistics.Win.UltraWinSchedule
{
    /// <summary>
    /// Appointment represents a single schedule appointment. This is serializeable in and out of binary and xml format.
    /// </summary>
    [TypeConverter(typeof(Appointment.AppointmentTypeConverter))]
    [Serializable]
    public partial class Appointment : SubObjectBase, ISerializable, ISelectableItem, IDeserializationCallback
        ,IComparable 
    {
        #region AppointmentTypeConverter Class

        /// <summary>
        /// Type converter for an appointment object.
        /// </summary>
        public sealed class AppointmentTypeConverter : TypeConverter
        {
            /// <summary>
            /// Determines if this converter can convert an object in the given source type to the native type of the converter.
            /// </summary>
            /// <param name="context">An ITypeDescriptorContext interface that provides a format context.</param>
            /// <param name="destinationType">The type to convert the object to.</param>
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                // We can only initialize instance
                //
                if (destinationType == typeof(InstanceDescriptor))
                    return true;

                return base.CanConvertTo(context, destinationType);
            }

            /// <summary>
            /// Converts the given object to another type.
            /// </summary>
            /// <param name="context">An ITypeDescriptorContext interface that provides a format context.</param>
            /// <param name="culture">The culture in which to perform the operation (optional).</param>
            /// <param name="value">The object to convert.</param>
            /// <param name="destinationType">The type to convert the object to.</param>
            public override object ConvertTo(ITypeDescriptorContext context,
                System.Globalization.CultureInfo culture,
                object value,
                Type destinationType
                )
            {
                if (destinationType == null)
                {
                    throw new ArgumentNullException(SR.GetString("LE_ArgumentNullException_28"));
                }

                if (destinationType == typeof(InstanceDescriptor) && value is Appointment)
                {
                    Appointment appt = (Appointment)value;
                    object[] initArgs;
                    ConstructorInfo ctor;

                    // check to see that we iniitalize the instance with a ctor that will
                    // set all the information
                    //
                    ctor = typeof (Appointment).GetConstructor(new Type[] {typeof(System.DateTime), typeof(System.DateTime)});
                    if (ctor != null)
                    {
                        initArgs = new object[] {appt.startDateTime, appt.endDateTime};
                        return new InstanceDescriptor(ctor, initArgs, false);
                    }					
                }

                return base.ConvertTo(context, culture, value, destinationType);
            }
        }
        #endregion AppointmentTypeConverter Class

        #region Constants

		private const bool allDayEventDefault = false;
		private const string locationDefault = "";
		private static string DefaultSubject
		{
			get { return SR.GetString( "DefaultAppointmentSubject" ); }
		}
		private const string descriptionDefault = "";
		private const bool lockedDefault = false;
		private const bool visibleDefault = true;
		internal static Color barColorDefault = Color.Blue;
		
		#endregion

        #region Private vars
		// Non-readonly so it can be set to a newly cloned appointment.
		//
        private ICAppointment model;

        #endregion

        #region Private properties
        
        private DateTime startDateTime
        {
            get { return model.StartDateTime; }
            set { model.StartDateTime = value; }
        }

		private DateTime endDateTime
        {
            get { return model.EndDateTime; }
            set { model.EndDateTime = value; }
        }
		
		private ICReminder reminder
        {
            get { return model.Reminder; }

            set 
            {
                model.Reminder = value;

                // notify any listeners that the shared reminder thingy chnaged.
                NotifyPropChange( PropertyIds.Reminder );
            }
        }

        #region AllDayEvent

		private bool allDayEvent
        {
            get { return model.AllDayEvent; }
            set { model.AllDayEvent = value; }
        }
        #endregion

        #region Subject

		private string subject
        {
            get { return model.Subject; }
            set { model.Subject = value; }
        }
		#endregion // Subject

		#region Description

		private string description
        {
            get { return model.Description; }
            set { model.Description = value; }
        }
		#endregion // Description

		#region Location

		private string location
        {
            get { return model.Location; }
            set { model.Location = value; }
        }
        #endregion
        #endregion // Private properties

        #region Public properties
        /// <summary>
        /// Returns whether this appointment is a recurring appointment.
        /// An appointment is either  an exemplar of a set of recurrences,
        /// or an actual instance. 
        /// </summary>
        public bool Recurs
        {
            get { return model.Recurs; }
        }

        /// <summary>
        /// Returns whether this appointment is an instance of a recurring appointment.
        /// </summary>
        public bool IsRecurrence
        {
            get { return model.IsRecurrence; }
        }

        /// <summary>
        /// Returns the model object underneath this appointment.
        /// </summary>
        public ICAppointment Model
        {
            get { return model; }
        }

        /// <summary>
        /// The people invited to the appointment (the model's).
        /// </summary>
        public Invitees Invitees
        {
            get { return model.Invitees; }
        }

        /// <summary>
        /// If this appointment is a recurrence of a recurring appointment,
        /// ie. IsRecurrence returns true, this will return the appointment
        /// that acts as a template for the recurrence.
        /// </summary>
        public Appointment Recurrence
        {
            get { return recurrence; }
        }

        /// <summary>
        /// For exemplar appointments, ie. those whose Recurs property is true,
        /// this will return an object describing the recurrence pattern.
        /// In other cases null is returned.
        /// </summary>
        public ICRecurrence RecurrenceRule
        {
            get { return model.RecurrenceRule; }
        }

        /// <summary>
        /// Shorter than the specified interval
        /// </summary>
        /// <param name="interval">The time slot interval to compare against.</param>
        public bool IsSmallerThanInterval(TimeSlotInterval interval)
        {
            int intervalMinutes;

            switch (interval)
            {
                case TimeSlotInterval.FiveMinutes:
                    intervalMinutes = 5;
                    break;
                case TimeSlotInterval.SixMinutes:
                    intervalMinutes = 6;
                    break;
                case TimeSlotInterval.TenMinutes:
                    intervalMinutes = 10;
                    break;
                case TimeSlotInterval.FifteenMinutes:
                    intervalMinutes = 15;
                    break;
                case TimeSlotInterval.ThirtyMinutes:
                    intervalMinutes = 30;
                    break;
                case TimeSlotInterval.SixtyMinutes:
                default:
                    intervalMinutes = 60;
                    break;
            }

            return model.Duration <= intervalMinutes;
        }		

        /// <summary>
        /// Returns the start date of the appointment.
        /// </summary>
        public DateTime StartDate
        {
            get { return model.StartDate; }
        }

        /// <summary>
        /// Returns the end date of the appointment.
        /// </summary>
        public DateTime EndDate
        {
            get { return model.EndDate; }
        }

        /// <summary>
        /// Returns the end date as it should be displayed to the user.
        /// For all day appointments there is a 24 hour differnce between
        /// the saved enddate and the enddate the user sees.
        /// </summary>
        public DateTime ApparentEndDate
        {
            get
            {
                if ( AllDayEvent ) 
                    return EndDate.AddDays(-1);

                return EndDate;
            }
        }

        /// <summary>
        /// Gets or sets the start time of the appointment.
        /// </summary>
        public TimeSpan StartTime
        {
            get { return model.StartTime; }
        }

        /// <summary>
        /// Gets or sets the end time of the appointment.
        /// </summary>
        public TimeSpan EndTime
        {
            get { return model.EndTime; }
        }

        #region Attachments

        /// <summary>
        /// Gets a collection of paths to the attachments associated with the appointment.
        /// </summary>
        /// <value>The value is returned as an Attachments object which is an Collection of attachment paths.</value>
		public Renrero.Shared.CalendarBeans.Appointments.Attachments Attachments { get { return model.Attachments; } }

        /// <summary>
        /// Defines a new attachment that is associated with the appointment and appends it to the end of the attachments collection
        /// </summary>
        /// <param name="attachment">The path to the attachment that is to be added</param>
        public void AppendAttachment(string attachment) { model.AppendAttachment(attachment); }

        /// <summary>
        /// Defines a collection of new attachment that are associated with the appointment and appends it to the end of the attachments collection
        /// </summary>
        /// <param name="attachments">The paths to the attachments that are be added</param>
        public void AppendAttachments(string[] attachments) { model.AppendAttachments(attachments); }
        #endregion
        #endregion // Public proeprties

        #region Methods

        #region IComparable Members

        /// <summary>
        /// Compares the start date and time of this appointment with that of another appointment.
        /// </summary>
        /// <param name="other">The appointment to compare with.</param>
        public int CompareTo(object other)
        {
            Appointment appt = (Appointment)other;
            return this.StartDateTime.CompareTo(appt.StartDateTime);
        }

        #endregion

        #region CreateRecurrenceCopy

        /// <summary>
        /// Most useful when expanding recurrences.
        /// When expanding an appointment that happens to span across midnight
        /// or spans over one or more days, the actual date and start/end time of the
        /// actual instance will not just the offset of the original appt. 
        /// This will create a copy of the appointment corresponding to the specified date
        /// (ie. Date will be replaced with the specified date, Time will be unchanged).
        /// </summary>
        /// <param name="date">The date with which to "replace" the original date value.</param>
        /// <returns>A copy of the appointment with the appropriate offset.</returns>
        public Appointment CreateRecurrenceCopy(DateTime date)
        {
            // Create the raw (non-exemplar) model.
            ICAppointment copiedModel = model.CreateRecurrenceCopy( date );

            // Wrap the model up in an appointn for client usage.
            Appointment appt = new Appointment(copiedModel);

            // Hook up the recurrence of this appointment.
            appt.recurrence = this;
            return appt;
        }
        #endregion // CreateRecurrenceCopy

        #region CreateAnomolousCopy

        /// <summary>
        /// Not unlike CreateRecurrenceCopy above, but used to expand appointments
        /// which don't recur.
        /// 
        /// (Originally was put together to help out with rendering since in weekly view
        /// since we want to show appointment + overflow for single events, not just the
        /// recurrence pieces.)
        /// </summary>
        public Appointment CreateAnomolousCopy()
        {
            // Create the raw (non-exemplar) model.
            ICAppointment copiedModel = model.CreateAnomolousCopy();

            // Wrap the model up in an appointn for client usage.
            Appointment appt = new Appointment(copiedModel) ;

            // We don't hook up the recurrence since this is not a recurrence.
            return appt;
        }
		#endregion // CreateAnomolousCopy

        #region AddExemption
        /// <summary>
        /// Allows adding of an exemption to the recurrence pattern.
        /// An exemption is a date that should not be shown.
        /// </summary>
        /// <param name="date">The date to exempt.</param>
        public void AddExemption(System.DateTime date)
        {
            model.AddExemption( date );
        }
		#endregion // AddExemption

        #region NotifyChangedReminder
        /// <summary>
        /// Notifies the calendarinfo after external changes to the reminder object is made.
        /// </summary>
        public void NotifyChangedReminder( )
        {
            this.CheckTimer();

            // Notify the cell calendarinfo to redraw appts because reminder on an appointment has changed.
            this.NotifyPropChange( PropertyIds.Reminder );
        }

        #endregion // NotifyChangedReminder

        #endregion // Methods

        #region Private vars

        private Appointment recurrence = null;
		
		// the owning calendar info
		private UltraCalendarInfo owningCalendarInfo = null;

		private AppearanceHolder appearanceHolder = null;
		
		private Day day = null;
		
		private Color barColor = Appointment.barColorDefault;
		private bool locked = false;
		private bool visible = true;

        private AppointmentAction action = null;

        private TimeElapsedEventHandler timeElapsedEventHandler = null;


        private bool isBeingReparented = false; 

        private int originalIndex = 0;

        #endregion // Private vars

        #region OriginalIndex
		/// <summary>
		/// Returns the index of the appointment in the Appointments collection.
		/// NOTE: If the appointment is recurring, its recurrence instances have the
		/// index of the appointment instance as well.
		/// </summary>
		internal int OriginalIndex
		{
			get { return this.originalIndex; }
			set { this.originalIndex = value; }
		}
        #endregion // OriginalIndex

        #region Constructors

		/// <summary>
		/// Creates an appointment.
		/// </summary>
		/// <param name="startDateTime">The date and time when the appointment begins.</param>
		/// <param name="endDateTime">The date and time when the appointment ends.</param>
		public Appointment(DateTime startDateTime, DateTime endDateTime )
		{
            if (endDateTime < startDateTime)
            {
                throw new ArgumentException( SR.GetString("LE_ArgumentException_0") );
            }

            // GC Suppress finalize because there is a finalizer lower in the hierarchy
            // 
            GC.SuppressFinalize( this );

            model = new ICAppointment();

            this.startDateTime = startDateTime;
            this.endDateTime = endDateTime;
		}
		
		/// <summary>
		/// Creates an appointment.
		/// </summary>
		/// <param name="_model">The model object to wrap.</param>
		public Appointment( ICAppointment _model )
		{
            // GC Suppress finalize because there is a finalizer lower in the hierarchy
            // 
            GC.SuppressFinalize( this );

			model = _model;
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="copy">The appointment to copy.</param>
		public Appointment( Appointment copy )
		{
            // GC Suppress finalize because there is a finalizer lower in the hierarchy
            // 
            GC.SuppressFinalize( this );

			recurrence = copy.recurrence;
			model = new ICAppointment( copy.Model );
		}

		// constructor used by UltraCalendarInfo
		internal Appointment(UltraCalendarInfo owningCalendarInfo, DateTime startDateTime, DateTime endDateTime, string subject)
		{
            // GC Suppress finalize because there is a finalizer lower in the hierarchy
            // 
            GC.SuppressFinalize( this );

            this.owningCalendarInfo		= owningCalendarInfo;
            model					= new ICAppointment();
            this.startDateTime = startDateTime;
			
			if ( endDateTime < startDateTime)
				this.endDateTime = startDateTime.AddMinutes( 30 );
			else
				this.endDateTime = endDateTime;

            this.subject = subject;
		}
		#endregion // Constructors

		/// <summary>
		/// Resets all properties to their default values.
		/// </summary>
		public void Reset()
		{
			// Action
			//
			ResetAction();

			//
			// Appearance
			//
			ResetAppearance();

			//
			// Day
			//
			ResetDay();

			// StartDateTime
			//
			ResetStartDateTime();

			// EndDateTime
			//
			ResetEndDateTime();

			// AllDayEvent
			//
			ResetAllDayEvent();

			// BarColor
			//
			ResetBarColor();

			// Subject
			//
			ResetSubject();

			// Location
			//
			ResetLocation();

			// Locked
			//
			ResetLocked();

			// Visible
			//
			ResetVisible();

			// Description
			//
			ResetDescription();	

			// Reminder
			//
			ResetReminder();	
		}

		/// <summary>
		/// Returns whether or not the properties should be seriailzed.
		/// </summary>
		public bool ShouldSerialize()
		{
			return
			(
				ShouldSerializeAction() ||
				ShouldSerializeAppearance() ||
				ShouldSerializeAllDayEvent() ||
				ShouldSerializeBarColor() ||
				ShouldSerializeSubject() ||
				ShouldSerializeLocation() ||
				ShouldSerializeTag() ||
				ShouldSerializeReminder() ||
				ShouldSerializeLocked() ||
				ShouldSerializeVisible() ||
				ShouldSerializeDescription()
			);
		}

        #region ISerialization Members
		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		/// <param name="info">The serialized data.</param>
		/// <param name="context">The streaming context.</param>
		protected Appointment( SerializationInfo info, StreamingContext context )
		{
			this.recurrence = null;
			this.owningCalendarInfo = null;
			this.appearanceHolder = null;
			this.day = null;
			this.barColor = Appointment.barColorDefault;
			this.locked = false;
			this.visible = true;
			this.action = null;
            this.timeElapsedEventHandler = null;
            this.isBeingReparented = false;
            this.originalIndex = 0;
            // a timed model, as Reset moves the start past an all-day model's empty end
            this.model = new ICAppointment( "", DateTime.MinValue, DateTime.MinValue, false, null );

			this.Reset( );

			#region Load

			foreach ( SerializationEntry entry in info )
			{
				switch ( entry.Name )
				{
					case "OriginalIndex":
						this.OriginalIndex = (int)Utils.DeserializeProperty( entry, typeof( int ), this.OriginalIndex );
						break;
					case "Action":
						this.action = (AppointmentAction)Utils.DeserializeProperty( entry, typeof( AppointmentAction ), this.action );
						break;
					case "Appearance":
						this.appearanceHolder = (AppearanceHolder)Utils.DeserializeProperty( entry,
							typeof( AppearanceHolder ), this.appearanceHolder );
						break;
					case "AllDayEvent":
						this.allDayEvent = (bool)Utils.DeserializeProperty( entry, typeof( bool ), this.allDayEvent );
						break;
					case "BarColor":
						this.barColor = (Color)Utils.DeserializeProperty( entry, typeof( Color ), this.barColor );
						break;
					case "Subject":
						this.subject = (string)Utils.DeserializeProperty( entry, typeof( string ), this.subject );
						break;
					case "Location":
						this.location = (string)Utils.DeserializeProperty( entry, typeof( string ), this.location );
						break;
					case "StartDateTime":
						this.startDateTime = (DateTime)Utils.DeserializeProperty( entry,
							typeof( DateTime ), this.startDateTime );
						break;
					case "EndDateTime":
						this.endDateTime = (DateTime)Utils.DeserializeProperty( entry,
							typeof( DateTime ), this.endDateTime );
						break;
					case "Tag":
						this.DeserializeTag( entry );
						break;
					case "Description":
						this.description = (string)Utils.DeserializeProperty( entry,
							typeof( string ), this.description );
						break;
					case "Reminder":
						break;

					default:
						break;
				}
			}

			#endregion
		}

		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			info.AssemblyName = "Infragistics.Win.UltraWinSchedule";

			#region Common (Action, Appearance, ...)

			if (ShouldSerializeAction() )
				Utils.SerializeProperty( info, "Action", this.action );

			if ( this.ShouldSerializeAppearance( ) )
				Utils.SerializeProperty( info, "Appearance", this.appearanceHolder );

			if ( this.ShouldSerializeAllDayEvent( ) )
				Utils.SerializeProperty( info, "AllDayEvent", this.allDayEvent );

			if ( this.ShouldSerializeBarColor( ) )
				Utils.SerializeProperty( info, "BarColor", this.barColor );

			if ( this.ShouldSerializeSubject( ) )
				Utils.SerializeProperty( info, "Subject", this.subject );

			if ( this.ShouldSerializeLocation( ) )
				Utils.SerializeProperty( info, "Location", this.location );

			base.SerializeTag( info );

			if ( this.ShouldSerializeDescription( ) )
				Utils.SerializeProperty( info, "Description", this.description );

			Utils.SerializeProperty( info, "StartDateTime", this.startDateTime );
			Utils.SerializeProperty( info, "EndDateTime",   this.endDateTime );

			if ( this.ShouldSerializeReminder( ) )
				Utils.SerializeProperty( info, "Reminder",      this.reminder );

			#endregion

			Utils.SerializeProperty( info, "OriginalIndex", this.OriginalIndex );
		}
        #endregion // ISerializable Members

        #region Implementation

        internal void InitCalendarInfo( UltraCalendarInfo calendarInfo )
		{
            owningCalendarInfo		= calendarInfo;

			if ( owningCalendarInfo != null && appearanceHolder != null)
                appearanceHolder.Collection = owningCalendarInfo.Appearances;
			//Only call InitCalendarInfo on action if it is not null.
			//
			if ( this.action != null )
				action.InitCalendarInfo( owningCalendarInfo, this );
            CheckTimer();
		}


		/// <summary>
        /// Gets or sets an object that determines the action (url, script, etc.) to perform when the Appointment is selected and Enter key is pressed. The object's member can be accessed or altered in the Properties window at design-time or within code at runtime.
        /// </summary>
		[LocalizedDescription("LD_Appointment_P_Action")]
		[LocalizedCategory("LC_Behavior")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public AppointmentAction Action
		{
			get 
			{
                if ( this.action == null )
                {
                    this.action = new AppointmentAction( this.owningCalendarInfo, this ); 
                    this.action.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }

                return this.action;
			}
			
			set 
			{
                if ( value != this.action )
                {
                    if ( this.action != null )
                        this.action.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

                    if ( this.action != null )
                    {
                        // Clone the action instead of using the existing one
                        // if the action is already being used by someone else.
                        // 
                        if (  value != null && ( value.CalendarInfo != null && value.CalendarInfo != this.CalendarInfo 
                            || value.Appointment != null && value.Appointment != this ) )
                            action = value.Clone( );
                        else
                            action = value;
                    }
                    else
                        this.action = value;

                    if ( this.action != null )
                    {
                        this.action.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                        this.action.InitCalendarInfo( this.CalendarInfo, this );
                    }

                    this.CheckTimer();

                    this.NotifyPropChange( PropertyIds.Action );
                }
            }
		}

		
		
		/// <summary>
		/// Returns whether to serialize the Action property.
		/// </summary>
		protected bool ShouldSerializeAction()
		{
            return null != this.action;
		}

		/// <summary>
        /// Resets the Action property to its default value.
        /// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetAction()
		{
            if ( this.action != null )
            {
                this.action.Reset( );

                this.NotifyPropChange( PropertyIds.Action );
            }
		}

		/// <summary>
		/// Gets or sets a object that determines the appearance (color, font, borders, etc.) of the object. The object's members can be accessed or altered in the Properties window at design-time or within code at runtime.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public AppearanceBase Appearance 
		{
			get 
			{ 
				if (appearanceHolder == null)
				{
					appearanceHolder = new AppearanceHolder();
					appearanceHolder.SubObjectPropChanged +=new PropChangeEventHandler(SubObjectPropChangeHandler);
				}
				if (owningCalendarInfo != null)
					appearanceHolder.Collection = this.owningCalendarInfo.Appearances;
				return appearanceHolder.Appearance; 
			}
			set 
			{ 
				if (appearanceHolder == null || 
					appearanceHolder.HasAppearance == false ||
					value != appearanceHolder.Appearance)
				{
					if (appearanceHolder == null)
					{
						appearanceHolder = new AppearanceHolder();
						appearanceHolder.SubObjectPropChanged +=new PropChangeEventHandler(SubObjectPropChangeHandler);
					}
					if (owningCalendarInfo != null)
						appearanceHolder.Collection = this.owningCalendarInfo.Appearances;
					appearanceHolder.Appearance = value; 
					NotifyPropChange(PropertyIds.Appearance);
				}
			}
		}
		
		/// <summary>
        /// Returns true if the Appearance property has been set.
        /// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool HasAppearance
		{
			get
			{  
				return appearanceHolder != null && appearanceHolder.HasAppearance;
			}
		}
		
		/// <summary>
		/// Returns whether to serialize the Appearance property.
		/// </summary>
		protected bool ShouldSerializeAppearance()
		{
			return HasAppearance && appearanceHolder.ShouldSerialize();
		}

		/// <summary>
        /// Resets the Appearance property to its default value.
        /// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetAppearance()
		{
			if(HasAppearance)
			{
				appearanceHolder.Reset();
				NotifyPropChange(PropertyIds.Appearance);
			}
		}
        
		/// <summary>
        /// Gets or sets whether the appointment represents an object with no specific time. The default is false.
        /// </summary>
		[LocalizedDescription("LD_Appointment_P_AllDayEvent")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[LocalizedCategory("LC_Behavior")]
		public bool AllDayEvent
		{
			get { return allDayEvent; }
			set
			{
				if ( value != allDayEvent )
				{
					allDayEvent = value;

                    if (value)
                        EndDateTime = EndDateTime.Date.AddDays( 1 );
                    else
                        EndDateTime = EndDateTime.AddDays( -1 );

					NotifyPropChange( PropertyIds.AllDayEvent );
				}
			}
		}

		/// <summary>
		/// Resets AllDayEvent to its default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetAllDayEvent()
		{
			this.AllDayEvent = false;
		}

		/// <summary>
		/// Gets or sets the bar color of the appointment. The getter returns the colour of the appointment's calendar,
		/// or the colour set here while it has none.
		/// </summary>
		[LocalizedDescription( "LD_Appointment_P_BarColor" )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[LocalizedCategory( "LC_Appearance" )]
		public Color BarColor
		{
            get
            {
                return this.Calendar != null ? this.Calendar.Colour : barColor;
            }
			set
			{
				if ( value != barColor )
				{
					barColor = value;

					this.NotifyPropChange( PropertyIds.BarColor );
				}
			}
		}

        #region Calendar

        /// <summary>
        /// Gets or sets the structure holding calendar information
        /// </summary>		
        public Renrero.Shared.CalendarBeans.Calendars.ICCalendar Calendar
        {
            get
            {
                if (this.model != null)
                    return this.model.Calendar;
                else
                    return null;
            }
            set
            {
                if (this.model != null)
                    this.model.Calendar = value;
            }
        }

        #endregion Calendar

		/// <summary>
		/// Returns whether to serialize the AllDayEvent property.
		/// </summary>
		protected bool ShouldSerializeAllDayEvent()
		{
			return allDayEvent;
		}

		/// <summary>
		/// Returns whether to serialize the Locked property.
		/// </summary>
		protected bool ShouldSerializeLocked()
		{
			return locked;
		}

        /// <summary>
        /// Returns whether to serialize the BarColor property.
        /// </summary>
		protected bool ShouldSerializeBarColor()
		{
			return barColor != Appointment.barColorDefault;
		}

		/// <summary>
		/// Resets BarColor to its default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetBarColor()
		{
			// BarColor will notify the prop change
			//
			this.BarColor = Appointment.barColorDefault;
		}

		/// <summary>
		/// Gets or sets the date and time when the appointment ends.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_Appointment_P_EndDateTime")]
		public DateTime EndDateTime
		{
			get { return endDateTime; }
			set
			{
				// Remove the milli-seconds and seconds from the date-time.
				//
				DateTime tmpVal = UltraCalendarInfo.RemoveSeconds( value );

				if (tmpVal != endDateTime)
				{
                    // Keep the start no later than the end.
                    // 
                    if ( tmpVal < startDateTime )
                        startDateTime = tmpVal;

                    endDateTime = tmpVal;
					this.NotifyPropChange( PropertyIds.EndDateTime ); 
				}
			}
		}

        /// <summary>
        /// Gets or sets the end date and time for an appointment.
        /// Manages the special case of an all-day appointment when the
        /// end date must be adjusted by 24 hours.
        /// </summary>
        public DateTime ApparentEndDateTime
        {
            get 
            {
                if ( this.AllDayEvent )
                    return this.EndDateTime.AddDays( -1 );    
                else
                    return this.EndDateTime;
            }
            set
            {
                if ( this.AllDayEvent )
                {
                    if ( value.Date < this.StartDateTime.Date )
                        this.StartDateTime = value.Date;

                    this.EndDateTime = value.AddDays( 1 );
                }
                else
                    this.EndDateTime = value;
            }
        }

		/// <summary>
		/// Resets EndDateTime to its default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetEndDateTime()
		{
			this.EndDateTime = UltraCalendarInfo.RemoveSeconds( this.startDateTime.AddMinutes( 30 ) );
		}

		/// <summary>
		/// Gets or sets the date and time when the appointment begins.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("LD_Appointment_P_StartDateTime")]
		[LocalizedCategory("LC_Appearance")]
		public DateTime StartDateTime
		{
			get { return startDateTime; }
			set
			{
				DateTime tmpVal = UltraCalendarInfo.RemoveSeconds( value );

				if ( startDateTime != tmpVal )
				{
                    if ( tmpVal > this.ApparentEndDateTime )
                    {
                        // For all day appointments, move the end to the next day.
                        // 
                        if ( AllDayEvent )
                            endDateTime = tmpVal.Date.AddDays( 1 );
                        else
                            endDateTime = tmpVal;
                    }

					startDateTime = tmpVal;
					day = null;

					this.NotifyPropChange( PropertyIds.StartDateTime );
				}
			}
		}

		/// <summary>
		/// Resets StartDateTime to its default value if it's not already.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetStartDateTime()
		{
			if ( startDateTime != SetDefaultAppointmentTime( DateTime.Today ) )
			{
				startDateTime = SetDefaultAppointmentTime( DateTime.Today );
				
				NotifyPropChange( PropertyIds.StartDateTime );

				if ( startDateTime > endDateTime )
				{
                    // Use ResetEndDateTime otherwise all day appts will always have their end date
                    // be same as start.
                    //
					this.ResetEndDateTime( );
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the subject of this appointment.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[LocalizedDescription("LD_Appointment_P_Subject")]
		[LocalizedCategory("LC_Appearance")]
		public string Subject
		{
			get { return subject; }
			set
			{
				if ( value != this.subject )
				{
					this.subject = value;

					// Fire PropChanged Event
					//
					this.NotifyPropChange( PropertyIds.Subject );
				}
			}
		}

		/// <summary>
		/// Returns whether to serialize the Subject property.
		/// </summary>
		protected bool ShouldSerializeSubject()
		{
			return subject != Appointment.DefaultSubject;
		}

		/// <summary>
		/// Resets Subject property to default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetSubject()
		{
			// Let Subject property do the notification
			//
			Subject = DefaultSubject;
		}

		/// <summary>
		/// Gets or sets the location for this appointment. The default value is String.Empty.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[LocalizedDescription("LD_Appointment_P_Location")]
		[LocalizedCategory("LC_Appearance")]
		public string Location
		{
			get { return location; }
			set
			{
				if ( value != this.location )
				{
					this.location = value;

					// Fire PropChanged Event
					//
					this.NotifyPropChange( PropertyIds.Location );
				}
			}
		}

		/// <summary>
		/// Returns whether to serialize the Location property.
		/// </summary>
		protected bool ShouldSerializeLocation()
		{
			return location != Appointment.locationDefault;
		}

		/// <summary>
		/// Resets Location property to default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetLocation()
		{
			// Location will handle the prop notification
			//
			this.Location = Appointment.locationDefault;
		}

		/// <summary>
		/// Gets or sets the Reminder associated with this appointment.
		/// The default value is null.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_Appointment_P_Reminder")]
		public ICReminder Reminder
		{
			get { return reminder; }
			set
			{
				if ( value != reminder )
				{
                    if ( value == null )
                    {
                        DetachTimer();
						reminder = null;
                    }
                    else
                    {
                        reminder = value;
                        
                        this.CheckTimer();
                    }

					this.NotifyPropChange( PropertyIds.Reminder ); 
				}
			}
		}

		/// <summary>
		/// Gets or sets the ReminderDismissed property.  This property determines whether the
		/// reminder associated with this appointment behaves as if it has already been dismissed.
		/// </summary>
		public bool ReminderDismissed
		{
			get 
			{ 
				return this.reminder.DismissedDate >= this.StartDateTime;
			}
            set
            {
                if ( value )
                {
                    if ( this.IsRecurrence || this.Recurs )
                    {
                        DateTime now = DateTime.Now;

                        reminder.DismissedDate = now;

                        // Since this is a recurrence instance or recurring appointment, set the new owner for the 
                        // reminder to the next recurrence after the dismissal date.
                        //
                        this.ResetReminderOwner( );
                    }
                    else
                    {
                        reminder.SetDismissed( );
                    }
                }
                else
                {
                    reminder.ResetDismissed( );
                }
            }
		}

        private void ResetReminderOwner( )
        {
            // When the reminder is dismssed, we need to set the owner to the next recurrence of the
            // appointment after the dimissal date, since all the future recurrences still need to 
            // display this reminder.  Alternatively if there aren't any recurrences then we would
            // set the owner to our primary model.
            //
            Appointment recurringAppt = null;
            if ( this.IsRecurrence )
                recurringAppt = this.Recurrence;
            else if ( this.Recurs )
                recurringAppt = this;

            if ( null != recurringAppt )
            {
                Appointment nextRecurrence = CalendarInfo.Appointments.GetNextRecurrence( recurringAppt, this.reminder.DismissedDate );
                if ( null != nextRecurrence )
                {
                    this.reminder.Owner = nextRecurrence.model;
                }
                else
                {
                    this.reminder.Owner = recurringAppt.model;
                }
            }
        }

        /// <summary>
        /// Resets the owner of the reminder to this appointment.
        /// </summary>
        public void ResetOwner( )
        {
            if ( null != this.Reminder )
                this.Reminder.Owner = this.model;
        }

		/// <summary>
		/// Returns whether to serialize the Reminder property.
		/// </summary>
		protected bool ShouldSerializeReminder()
		{
			return false;
		}

		/// <summary>
		/// Resets the Reminder property to its default value.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetReminder()
		{
			if ( reminder != null )
			{
				this.NotifyPropChange( PropertyIds.Reminder );
			}
		}
		/// <summary>
		/// Gets or sets the Day property.  Setting the Day property just adjusts the 
		/// date portion of the appointments time property while retaining the time portion.
		/// </summary>
		/// <remarks>
		/// Moved from UltraCalendarInfo into the actual appointment.
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Day Day
		{
			get
			{ 
                // Day is only used by UltraCalendarinfo stuff. So get it based off of startDateTime.
                //
                if ( null == this.day )
                {
                    if ( null == this.CalendarInfo )
                        return null;

                    this.day = this.CalendarInfo.GetDay( this.startDateTime, true );
                }

                return this.day;
			}
			set
			{
				if ( null == value )
				{
					throw new ArgumentNullException( SR.GetString("LE_ArgumentNullException_21"), SR.GetString("LE_ArgumentNullException_9") );
				}

				if (this.day != value || ( null == this.day && this.startDateTime.Date != value.Date ))
				{
					day = value;
                    OffsetStartTime( value.Date.Subtract(startDateTime.Date));
					NotifyPropChange( PropertyIds.Day );
				}
			}
		}

		/// <summary>
		/// Resets the value for the Day property.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetDay()
		{
			StartDateTime = SetDefaultAppointmentTime( DateTime.Today );
		}

		/// <summary>
		/// Gets or sets the calendar info object this appointment belongs to.
		/// </summary>
		[Browsable( false )]
		[EditorBrowsable( EditorBrowsableState.Always )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public UltraCalendarInfo CalendarInfo
		{
			get { return owningCalendarInfo; }
			set
			{
				if ( value != owningCalendarInfo )
				{
                    if ( null == value )
                    {
                        throw new ArgumentNullException( SR.GetString( "LER_Exception_NullCalendarInfo" ) );
                    }

                    // Fire the PropChanged notification if a reparenting happened.
                    // 
                    if ( value.ReparentAppointment( this, value ) )
                        this.NotifyPropChange( PropertyIds.CalendarInfo );
				}
			}
		}
		internal bool IsBeingReparented
		{
			get { return isBeingReparented; }
			set { isBeingReparented = value; }
		}

        internal void SetAppearancesCollection( AppearancesCollection newVal )
        {     
           if ( !IsBeingReparented )
				return;

			if ( this.appearanceHolder == null )
				return;
			
			appearanceHolder.Collection = newVal;
        }

        internal void ClearCalendarInfo()
		{
			if ( !IsBeingReparented )
				return;

			owningCalendarInfo = null;
		}

        private DateTime SetDefaultAppointmentTime(DateTime dateTime)		
		{
			DateTime ret = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 9, 0, 0);
			return ret;
		}
		#region ISelectableItem Interface

		/// <summary>
		/// Returns whether this appointment is selected. Read-only.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable( false )]
		public bool IsSelected
		{
			get
			{
				return owningCalendarInfo != null
					&& owningCalendarInfo.SelectedAppointments.Exists(this);
			}
		}

        /// <summary>
        /// Gets or sets whether the appointment is locked.
        /// </summary>
		[LocalizedDescription( "LD_Appointment_P_Locked" )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[LocalizedCategory( "LC_Behavior" )]
		public bool Locked
		{
			// Make the Locked property return true if this is a template appointment or is an 
			// occurrence of a recurring appointment or belongs to a subscribed calendar.
            //
			get { return locked || Recurs || IsRecurrence || ( null != this.Calendar && this.Calendar.Subscribed ); }
			set
			{
				if ( locked != value )
				{
					locked = value;

					this.NotifyPropChange( PropertyIds.Locked );
				}
			}
		}

		/// <summary>
		/// Resets the value of Locked to false.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetLocked()
		{
			this.Locked = false;
		}

		/// <summary>
		/// Gets or sets the Visible property.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[LocalizedCategory("LC_Behavior")]
		[LocalizedDescription("LD_Appointment_P_Visible")]
		public bool Visible
		{
			get { return visible; }
			set
			{
				if (visible != value)
				{
					visible = value;

					// Fire PropChanged
					//
					this.NotifyPropChange( PropertyIds.Visible );
				}
			}
		}

		/// <summary>
		/// Returns whether to serialize the visible property.
		/// </summary>
		protected bool ShouldSerializeVisible()
		{
			bool defaultVal = visibleDefault;

			return visible != defaultVal;
		}

		/// <summary>
		/// Resets the visible property to true.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetVisible()
		{
			// Appointment prop changed notification will handled by setter
			//
			this.Visible = true;
		}

		

		#endregion // ISelectableItem Interface

        #region OnTimeElapsed

        private void OnTimeElapsed(object sender, TimeElapsedEventArgs e)
        {
            if (IsBeingReparented)
                return;

            if (reminder != null && reminder.Enabled)
            {
                // Timer triggers a little bit early at times. If the current time is earlier
                // than the trigger time, reschedule the notification for the trigger time.
                // 
                DateTime trigger = reminder.ReminderDate;
                if ( e.SignalTime < trigger )
                {
                    e.NextNotification = trigger;
                }
                else if ( null != this.owningCalendarInfo )
                {
                    owningCalendarInfo.DisplayReminderDialog(this);
                }
            }

            if ( action != null && action.Enabled )
            {
                if ( e.SignalTime > startDateTime )
                {
                    action.Invoke();
                    action.Enabled = false;
                }
            }
        }
        #endregion

        #region ActiveReminders

        /// <summary>
        /// Simply returns the property from the owning calendarinfo object.
        /// </summary>
        private Hashtable ActiveReminders
        {
            get { return owningCalendarInfo.ActiveReminders; }
        }
        #endregion // ActiveReminders

        #region CheckTimer
		/// <summary>
		/// Resolves whether this appointment should have its OnTimeElapsed method
		/// called at its designated reminder time.
		/// </summary>
        public void CheckTimer()
        {
			
			if ( owningCalendarInfo == null )
			{
				DetachTimer();
				return;
			}

            bool enabled = IsReminderEnabled;

            if ( enabled )
            {
                // if the appointment is a recurrence of an exemplar appt or it is
                // an exemplar appt of a recurring appointment, check the appt which owns this
                // reminder to determine if it is the owner of this appointment's reminder.
                //
                // we want only the owner to be able to register a timer.
                //
                if ( Recurs == true || IsRecurrence == true )
                {
                    // Only change the owner if the start date of the appointment is in the past
                    // and the start date of the current owner of the reminder is less than or
                    // equal to the appt's start date time; the owner, or a recurrence of the
                    // recurring appointment that owns it, goes on either way.
                    // 
                    if ( this.startDateTime < DateTime.Now && this.startDateTime >= this.reminder.Owner.StartDateTime )
						reminder.Owner = model;
                    else if ( this.reminder.Owner != ( IsRecurrence ? Recurrence.model : model ) )
                        return;
                }
               
                DateTime resetTime = reminder.ReminderDate;

                if ( ActiveReminders.Contains( reminder ) )
                {
                    // reset the timer to a new time.
                    TimerServer.NextNotification = resetTime;
                }
                else
                {
                    Appointment app = this;

                    // Timers should only be registered on the recurring appointment, never 
                    // its recurrences.
                    if (IsRecurrence)
                    	app = Recurrence;

                    ActiveReminders.Add(reminder, null);
                    TimerServer.Attach(resetTime, app.TimeElapsedEventHandler);

                    // The finalizer detaches the timer, so make sure it runs.
                    //
                    GC.ReRegisterForFinalize( this );
                }
            }
            else
                DetachTimer();
        }


        private DateTime Min( DateTime d1, DateTime d2 )
        {
            return d1 < d2 ? d1 : d2;
        }

        #endregion

        #region TimeElapsedEventHandler
        private TimeElapsedEventHandler TimeElapsedEventHandler
        {
            get
            {
                if ( null == timeElapsedEventHandler )
                   timeElapsedEventHandler = new TimeElapsedEventHandler( OnTimeElapsed );

                return timeElapsedEventHandler;
            }
        }
        #endregion // TimeElapsedEventHandler

        #region IsReminderEnabled
        // <summary>
        // Quick check for the reminder enabled state.
        // </summary>
        private bool IsReminderEnabled
        {
            get 
            { 
                bool enabled = reminder != null && reminder.Enabled;
                return enabled;
            }
        }
        #endregion // IsReminderEnabled

        #region IsActionEnabled
        private bool IsActionEnabled
        {
            get
            {
                bool enabled = action != null && action.Enabled; 
                return enabled;
            }
        }
        #endregion

        #endregion // Implementation

        #region OnSubObjectPropChanged Override
		/// <summary>
		/// Called when a property of a sub object changes.
		/// </summary>
		/// <param name="propChange">Information about the property change.</param>
        protected override void OnSubObjectPropChanged( PropChangeInfo propChange )
        {            
            if ( HasAppearance && propChange.Source == appearanceHolder.RootAppearance)
            {
                NotifyPropChange( PropertyIds.Appearance, propChange );                
            }
            else if ( propChange.Source == action)
            {
                if ( propChange.PropId is PropertyIds
                    && ( (PropertyIds)propChange.PropId == PropertyIds.Enabled
                    || (PropertyIds)propChange.PropId == PropertyIds.Command ) )
                    this.CheckTimer();

                NotifyPropChange( PropertyIds.Action, propChange );                
            }
            else if ( propChange.Source == reminder )
            {
                if ( propChange.PropId is PropertyIds )
                {
                    PropertyIds sig = (PropertyIds)propChange.PropId;

                    switch (sig)
                    {
                        case PropertyIds.DisplayInterval:
                        case PropertyIds.DisplayIntervalUnits:
                        case PropertyIds.Enabled:
                        case PropertyIds.SnoozeInterval:
                        case PropertyIds.SnoozeIntervalUnits:
                        case PropertyIds.Snoozed:
                            CheckTimer();
                            break;
                    }
                }

                NotifyPropChange( PropertyIds.Reminder, propChange );
            }
        }
		#endregion OnSubObjectPropChanged Override

		#region WakeReminder

		internal void WakeReminder( )
		{
			if ( null != this.reminder && this.reminder.Snoozed )
			{
				this.reminder.Snoozed = false;
				this.CheckTimer( );
			}
		}

		#endregion // WakeReminder

		#region OnDispose
        
		/// <summary>
		/// Detaches the reminder timer when the appointment is disposed.
		/// </summary>
		protected override void OnDispose()
		{
			DetachTimer();

			base.OnDispose();
		}
        #endregion OnDispose

		#region Interface
		#region Finalize

		~Appointment()
		{
			DetachTimer();
		}
        #endregion // Finalize

		#region Description
		
		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		[LocalizedCategory("LC_Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[LocalizedDescription("LD_Appointment_P_Description")]
		public string Description
		{
			get { return description; }
			set
			{
				if ( value != this.description )
				{
					this.description = value;

					this.NotifyPropChange( PropertyIds.Description );
				}
			}
		}

		/// <summary>
		/// Returns true if Description should be serialized.
		/// </summary>
		protected bool ShouldSerializeDescription()
		{
			return description != Appointment.descriptionDefault;
		}

		/// <summary>
		/// Resets the Description property.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetDescription()
		{
			Description = Appointment.descriptionDefault;
		}

		#endregion // Description

		#region HasAction
		/// <summary>
		/// Returns whether this appointment has an action associated with it.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		internal bool HasAction { get { return this.action != null; } }
        #endregion // HasAction

		#region HasReminder

		/// <summary>
		/// Returns whether this appointment has a reminder associated with it.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		public bool HasReminder { get { return this.reminder != null; } }
        #endregion // HasReminder


		/// <summary>
		/// Changes the times of the start and end times of the appointment.
		/// </summary>
		/// <param name="timeChange">The amount by which to move the appointment.</param>
		public void OffsetStartTime( TimeSpan timeChange )
		{
			DateTime start = startDateTime;
			DateTime end = endDateTime;

			try
			{
				start = startDateTime.Add(timeChange);
				end = endDateTime.Add(timeChange);
			}
			catch ( ArgumentException e )
			{
				// Propagate the exception further with a clearer message about the
				// date going out of bounds.
				//
				throw new Exception( SR.GetString("LE_Exception_3"), e );
			}

			if ( startDateTime.Date != start.Date )
				day = null;

			startDateTime	= start;
			endDateTime		= end;

            this.CheckTimer();

			this.NotifyPropChange( PropertyIds.StartDate );
		}

		#region Clone

		/// <summary>
		/// Clone this instance.
		/// </summary>
		internal Appointment Clone()
		{
			Appointment clone = new Appointment( owningCalendarInfo, this.StartDateTime, this.EndDateTime, this.Subject );
			clone.model				= new ICAppointment( this.Model );

			// Clone the action if not null and hook it up to the calendar info.
			// 
			if ( null != this.action )
			{
				clone.action = this.Action.Clone( );
				clone.action.InitCalendarInfo( this.owningCalendarInfo, clone );
			}

			if ( reminder != null )
			{
				clone.reminder			= new ICReminder(reminder, Model );
                // Also reset the owner.
                // 
                clone.reminder.Owner = clone.Model;
			}
			if ( appearanceHolder != null )
				clone.appearanceHolder  = this.appearanceHolder.Clone( );
			
			clone.allDayEvent		= this.AllDayEvent;
			clone.barColor			= this.BarColor;
			clone.location			= this.Location;
			clone.locked			= this.Locked;
			clone.visible			= this.Visible;
			clone.description		= this.Description;

			clone.tagValue			= this.Tag;

			return clone;
		}

		#endregion // Clone		

		#region Selected

		/// <summary>
		/// Gets or sets whether this appointment is selected.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool Selected
		{
			get
			{ 
				return null != owningCalendarInfo 
					&& CalendarInfo.SelectedAppointments.Exists(this); 
			}
			
			set
			{ 
				if (null == owningCalendarInfo)
					return;

				if (value)
				{
					if ( !CalendarInfo.SelectedAppointments.Exists(this) )
						CalendarInfo.SelectedAppointments.Add(this);
				}
				else
				{
					if ( CalendarInfo.SelectedAppointments.Exists(this) )
						CalendarInfo.SelectedAppointments.Remove(this);
				}
			}
		}

        #endregion Selected

		#region Internal ISelectable Interface
		
		bool ISelectableItem.IsSelectable
		{
			get
			{
				return ( !this.Locked && this.Visible );
			}
		}

		bool ISelectableItem.IsSelected
		{
			get
			{
				return Selected;
			}
		}

		/// <summary>
		/// An appointment can always be dragged.
		/// </summary>
		bool ISelectableItem.IsDraggable
		{
			get { return true; }
		}

		bool ISelectableItem.IsTabStop
		{
			get { return true; }
		} 
		
		#endregion
        #region Static Persistence methods

        #region FromBinary

        /// <summary>
        /// Takes a stream and deserializes bytes from it into an appointment object.
        /// </summary>
        /// <param name="stream">The stream to read from.</param>
        /// <returns>The appointment, or null if it could not be read.</returns>
        public static Appointment FromBinary(System.IO.Stream stream)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
			formatter.Binder = new Infragistics.Win.UltraWinSchedule.Serialization.Binder();

            Appointment result = null;
			
            try
            {
                result = formatter.Deserialize(stream) as Appointment;
            }
            catch
            {
            }

            return result;
        }
        #endregion

        #region FromXML

        /// <summary>
        /// Takes a stream of serialized bytes in XML format and converts them to an appointment.
        /// </summary>
        /// <param name="stream">The stream to read from.</param>
        /// <returns>The appointment, or null if it could not be read.</returns>
        public static Appointment FromXML(System.IO.Stream stream)
        {
            SoapFormatter formatter = new SoapFormatter();
            formatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
			formatter.Binder = new Infragistics.Win.UltraWinSchedule.Serialization.Binder();
            
            Appointment result = null;
            
            try
            {
                result = formatter.Deserialize(stream) as Appointment;
            }
            catch
            {
            }

            return result;
        }
        #endregion

        #region FromBytes

        /// <summary>
        /// Takes a byte array of serialized bytes and converts them to an appointment.
        /// </summary>
        /// <param name="bytes">The serialized bytes.</param>
        /// <returns>The appointment, or null if it could not be read.</returns>
        public static Appointment FromBytes(byte[] bytes)
        {
            // will not throw exception, but just return null...
            MemoryStream s = new MemoryStream(bytes);

            try
            {
                return Appointment.FromBinary(s);
            }
            catch
            {
            }
            finally
            {
                s.Close();
            }

			// will return null if failed.
            return null;
        }
        #endregion

        #region Save

        /// <summary>
        /// Takes a stream and serializes the appointment to it.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        public void Save(System.IO.Stream stream)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;

            formatter.Serialize(stream, this);
        }
        #endregion

        #region SaveAsXml

        /// <summary>
        /// Takes a stream and serializes the appointment to it in XML format.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        public void SaveAsXml(System.IO.Stream stream)
		{
            Appointment appt = this;

            SoapFormatter formatter = new SoapFormatter();
            formatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;

			formatter.Serialize(stream, appt);
		}
		#endregion

		#region Save

		/// <summary>
		/// Returns a byte array of the serialized appointment.
		/// </summary>
		/// <returns>The serialized bytes, or null if serialization failed.</returns>
		public byte[] Save()
		{
            MemoryStream stream = new System.IO.MemoryStream();

            try
            {
                this.Save(stream);
                return stream.ToArray();
            }
            catch
            {
            }
            finally
            {
                stream.Close();
            }
			// will return null if fail anyway.
            return null;
		}
        #endregion
        #endregion Static Persistence methods
		#endregion // Interface

		#region DetachTimer

		private void DetachTimer( )
		{
			// detach on finalization in case Timer's alive at that time, if it is dead, this won't do anyhting..
			//
			if ( null != this.owningCalendarInfo && null != this.reminder && ActiveReminders.Contains( reminder ) )
			{	
                Appointment app = this;
				
				// Since this is an instance of a recurring appointment, the reminder is assocatied 
				// with the recurring appointment.
				if ( this.IsRecurrence )
					app = this.Recurrence;

				ActiveReminders.Remove( reminder );
				TimerServer.Detach( app.TimeElapsedEventHandler );

                GC.SuppressFinalize( this );
			}
		}

		#endregion // DetachTimer

		#region IDeserializationCallback Members

		void IDeserializationCallback.OnDeserialization( object sender )
		{
			// The reminder is not active (a read appointment has no calendar info yet), so there is no
			// timer for the finalizer to detach.
			//
			if ( null != this.reminder && ( null == this.owningCalendarInfo || ! ActiveReminders.Contains( this.reminder ) ) )
			    GC.SuppressFinalize( this );
		}

		#endregion
	}
}
