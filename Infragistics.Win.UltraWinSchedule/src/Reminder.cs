using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using Infragistics.Shared;
using Infragistics.Shared.Serialization;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// A reminder attached to an appointment.  If attached the user will be reminded of the associated appointment when it is start in a predefined and visual manner.
	/// </summary>
	[Serializable()]
	[TypeConverter(typeof(Reminder.ReminderTypeConverter))]
	public partial class Reminder : SubObjectBase, ISerializable
	{
		#region Nested classes

		/// <summary>
		/// A type converter for the Reminder.
		/// </summary>
		public sealed class ReminderTypeConverter : TypeConverter
		{
			/// <summary>
			/// Returns whether the Reminder can be converted to the given type
			/// </summary>
			/// <param name="context">Describes the context information of a type.</param>
			/// <param name="destinationType">Desired type to convert to.</param>
			/// <returns>A boolean indicating whether conversion is possible</returns>
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				// An InstanceDescriptor lets designer serialization produce code that constructs
				// the Reminder.
				if ( destinationType == typeof(InstanceDescriptor) )
					return true;
			
				return base.CanConvertTo(context, destinationType);
			}

			/// <summary>
			/// Returns the Reminder converted to the desired type
			/// </summary>
			/// <param name="context">Describes the context information of a type.</param>
			/// <param name="culture">Represents information about a specific culture.</param>
			/// <param name="value">The reminder being converted</param>
			/// <param name="destinationType">Desired type to convert to.</param>
			/// <returns>An object representing the converted reminder</returns>
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				if ( destinationType == null )
					throw new ArgumentNullException( SR.GetString("LE_ArgumentNullException_28") );
				
				if ( destinationType == typeof(InstanceDescriptor) && value is Reminder )
				{
					// An empty Type array selects the public parameterless constructor.
					System.Reflection.ConstructorInfo cinfo = typeof( Reminder ).GetConstructor( new Type[] { } );
				
					if ( cinfo != null )
					{
						// isComplete is false, so the serializer also writes out the properties
						// that differ from their defaults.
						return new InstanceDescriptor( cinfo, new object[] { }, false );
					}
				}
			
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}

		#endregion // Nested classes

		#region Constants
		private const string	dialogTextDefault				= "";
		private const int		displayIntervalDefault			= 15;
		private const DisplayIntervalUnits displayIntervalUnitsDefault =	DisplayIntervalUnits.Minutes;
		private const bool		enabledDefault					= false;
		private const SnoozeIntervalUnits snoozeIntervalUnitsDefault	= SnoozeIntervalUnits.Minutes;
		private const int		snoozeIntervalDefault			= 5;
		private const bool		snoozedDefault					= false;

		/// <summary>
		/// Lower bound shared by the display and snooze intervals. Zero is accepted.
		/// </summary>
		private const int		intervalMinValue				=	0;
		#endregion // Constants

		#region Member Variables
		private     Appointment owningAppointment   = null;
		private     string      dialogText;
		private     int         displayInterval;
		private     DisplayIntervalUnits displayIntervalUnits;
		private     bool        enabled;
		private     SnoozeIntervalUnits snoozeIntervalUnits;
		private     int         snoozeInterval;
		private     bool        snoozed;
		/// <summary>
		/// MaxValue marks "never snoozed". ResetSnoozeTime restores it.
		/// </summary>
		private     DateTime    snoozeTime			= DateTime.MaxValue;
		#endregion // Member Variables

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="Reminder"/> class.
		/// </summary>
		public Reminder() : base()
		{
			this.dialogText = dialogTextDefault;
			this.displayInterval = displayIntervalDefault;
			this.displayIntervalUnits = displayIntervalUnitsDefault;
			this.enabled = enabledDefault;
			this.snoozeIntervalUnits = snoozeIntervalUnitsDefault;
			this.snoozeInterval = snoozeIntervalDefault;
			this.snoozed = snoozedDefault;
		}

		/// <summary>
		/// The owner is assigned before Reset. Reset goes through the property setters, so change
		/// notifications may be raised during construction.
		/// </summary>
		internal Reminder(Appointment owningAppointment) : this()
		{
			this.owningAppointment = owningAppointment;

			Reset();
		}
		#endregion // Constructors

		#region Public Methods

		/// <summary>
		/// Resets all properties to their default values.
		/// </summary>
		public void Reset()
		{
			this.ResetDialogText();
			this.ResetDisplayInterval();
			this.ResetDisplayIntervalUnits();
			this.ResetEnabled();
			this.ResetSnoozed();
			this.ResetSnoozeInterval();
			this.ResetSnoozeIntervalUnits();
			this.ResetSnoozeTime();
		}
		#endregion // Public Methods

		#region Constructor/Serialization
		/// <summary>
		/// Returns true if any of the properties of the object have been changed from their default values.
		/// (Should only be used by designer serialization.)
		/// </summary>
		/// <returns>True if the <see cref="Reminder"/> has any property that is different it its default value.</returns>
		public bool ShouldSerialize()
		{
			// The snooze fields are never considered, so designer and binary persistence never
			// save snooze state.
			return  ShouldSerializeDialogText()
				|| ShouldSerializeDisplayInterval()
				|| ShouldSerializeDisplayIntervalUnits()
				|| ShouldSerializeEnabled()
				|| base.ShouldSerializeTag();
		}

		
		#region ISerializable Members

		/// <summary>
		/// Deserializes and initializes an instance of the <see cref="Reminder"/> class.
		/// </summary>
		/// <param name="info">The SerializationInfo for the <see cref="Reminder"/>.</param>
		/// <param name="context">The StreamingContext for the remoting.</param>
		protected Reminder( SerializationInfo info, StreamingContext context ) : this(  )
		{
			// Defaults are set first, so any entry missing from the stream keeps its default.
			// Entry names not listed below are ignored.
			this.owningAppointment = null;
			this.snoozeTime = System.DateTime.MaxValue;
			this.Reset( );

			SerializationInfoEnumerator siEnum = info.GetEnumerator( );
			while ( siEnum.MoveNext( ) )
			{
				SerializationEntry entry = siEnum.Current;
				switch( entry.Name )
				{
					case "DialogText":
						this.dialogText = (string)Utils.DeserializeProperty( entry, typeof( string ), this.dialogText );
						break;
					case "DisplayInterval":
						this.displayInterval = (int)Utils.DeserializeProperty( entry, typeof( int ), this.displayInterval );
						break;
					case "DisplayIntervalUnits":
						this.displayIntervalUnits = (DisplayIntervalUnits)Utils.DeserializeProperty( entry, typeof( DisplayIntervalUnits ), this.displayIntervalUnits );
						break;
					case "Enabled":
						this.enabled = (bool)Utils.DeserializeProperty( entry, typeof( bool ), this.enabled );
						break;
					case "Tag":
						this.DeserializeTag( entry );
						break;
				}            
			}
		}

		/// <summary>
		/// Populates a SerializationInfo with the data needed to serialize the <see cref="Reminder"/> object.
		/// </summary>
		/// <param name="info">A SerializationInfo object to be populated with data.</param>
		/// <param name="context">The destination (see StreamingContext) for this serialization.</param>
		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			// The assembly name written to the stream is always this fixed name.
			info.AssemblyName = "Infragistics.Win.UltraWinSchedule";

			// Only non-default values are written. This matches the constructor above, which
			// starts from the defaults.
			if ( ShouldSerializeDialogText() )
				Utils.SerializeProperty( info, "DialogText", this.dialogText );

			if ( ShouldSerializeDisplayInterval() )
				Utils.SerializeProperty( info, "DisplayInterval", this.displayInterval );

			if ( ShouldSerializeDisplayIntervalUnits() )
				Utils.SerializeProperty( info, "DisplayIntervalUnits", this.displayIntervalUnits );

			if ( ShouldSerializeEnabled() )
				Utils.SerializeProperty( info, "Enabled", this.enabled );

			base.SerializeTag( info );
		}

		/// <summary>
		/// Sets the owner of the reminder.
		/// </summary>
		/// <param name="appointment">The owning appointment.</param>
		internal void InitAppointment(Appointment appointment)
		{
			this.owningAppointment = appointment;
		}

		#endregion // ISerializable Members
		#endregion // Constructor/Serialization

		#region Properties

		/// <summary>
		/// Gets the appointment object that owns this Reminder
		/// </summary>        
		/// <remarks>
		/// <p class="body">Returns the <see cref="Appointment"/> that owns this Reminder.</p>
		/// <p class="body">Available in the <i>Property Browser</i> at Design-time as a read-only property.</p>
		/// </remarks>
		/// <seealso cref="Reminder"/>
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Appointment Owner
		{
			get { return owningAppointment; }
		}

		/// <summary>
		/// Gets or sets the text to display in the dialog box.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string DialogText
		{
			get
			{   
				return this.dialogText;
			}
			set
			{
				if (value != this.dialogText)
				{
					this.dialogText = value;
					NotifyPropChange(PropertyIds.DialogText);
				}
			}
		}


		/// <summary>
		/// Returns a flag indicating whether the <see cref="DialogText"/> property should be persisted.
		/// (Should only be used by designer serialization or property grid).
		/// </summary>
		/// <returns>True if the <see cref="DialogText"/> property differs from the default and should be serialized.</returns>
		protected bool ShouldSerializeDialogText(  )
		{
			return dialogText != dialogTextDefault;
		}

		/// <summary>
		/// Resets the <see cref="DialogText"/> property to its default value.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		public void ResetDialogText(  )
		{
			this.DialogText = dialogTextDefault;
		}

        
		/// <summary>
		/// Gets or sets the interval before the appointment start the dialog will be displayed.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int DisplayInterval
		{
			get
			{
				return displayInterval;
			}
			set
			{
				if (value != displayInterval)
				{
					// The range check runs only when the value changes. Zero is accepted and
					// negative values throw.
					if ( value < intervalMinValue )
						throw new ArgumentOutOfRangeException( SR.GetString( "LER_Exception_367", intervalMinValue) );
					
					displayInterval = value;
					NotifyPropChange(PropertyIds.DisplayInterval);
				}
			}
		}


		/// <summary>
		/// Returns a flag indicating whether the <see cref="DisplayInterval"/> property should be persisted.
		/// (Should only be used by designer serialization or property grid).
		/// </summary>
		/// <returns>True if the <see cref="DisplayInterval"/> property differs from the default and should be serialized.</returns>
		protected bool ShouldSerializeDisplayInterval(  )
		{
			return this.displayInterval != displayIntervalDefault;
		}

		/// <summary>
		/// Resets the <see cref="DisplayInterval"/> property to its default value.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		public void ResetDisplayInterval(  )
		{
			this.DisplayInterval = displayIntervalDefault;
		}

		
		/// <summary>
		/// Gets or sets the units to use when displaying the interval.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public DisplayIntervalUnits DisplayIntervalUnits
		{
			get
			{   
				return this.displayIntervalUnits;
			}
			set
			{
				if (value != this.displayIntervalUnits)
				{
					this.displayIntervalUnits = value;
					NotifyPropChange(PropertyIds.DisplayIntervalUnits);
				}
			}
		}


		/// <summary>
		/// Returns a flag indicating whether the <see cref="DisplayIntervalUnits"/> property should be persisted.
		/// (Should only be used by designer serialization or property grid).
		/// </summary>
		/// <returns>True if the <see cref="DisplayIntervalUnits"/> property differs from the default and should be serialized.</returns>
		protected bool ShouldSerializeDisplayIntervalUnits(  )
		{
			return displayIntervalUnits != displayIntervalUnitsDefault;
		}

		/// <summary>
		/// Resets the <see cref="DisplayIntervalUnits"/> property to its default value.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		public void ResetDisplayIntervalUnits(  )
		{
			this.DisplayIntervalUnits = displayIntervalUnitsDefault;
		}

		
		/// <summary>
		/// Gets or sets a flag indicating whether or not the reminder is enabled for the <see cref="Appointment"/> that owns this <see cref="Reminder"/>
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool Enabled
		{
			get
			{   
				return this.enabled;
			}
			set
			{
				if (value != this.enabled)
				{
					this.enabled = value;
					NotifyPropChange(PropertyIds.Enabled);
				}
			}
		}

		/// <summary>
		/// Returns true if the <see cref="Enabled"/> property differs from its default value.
		/// </summary>
		protected bool ShouldSerializeEnabled()
		{
			return this.enabled != enabledDefault;
		}

		/// <summary>
		/// Resets the <see cref="Enabled"/> property to its default value.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		public void ResetEnabled(  )
		{
			this.Enabled = enabledDefault;
		}

					
		/// <summary>
		/// Snoozes the alarm for the indicated interval.
		/// </summary>
		/// <param name="intervalUnits">What interval units we want to snooze, Hours, Minutes ... etc.</param>
		/// <param name="interval">How many intervalUnits we want to snooze.</param>
		public void Snooze(SnoozeIntervalUnits intervalUnits, int interval )
		{
			// Zero is allowed. A zero Minutes snooze makes ReminderDate equal to the moment Snooze
			// was called.
			if ( interval < intervalMinValue )
				throw new ArgumentOutOfRangeException( SR.GetString("LER_Exception_369"), interval, SR.GetString("LE_V2_Exception_127", 0) );

			snoozeInterval = interval;
			snoozeIntervalUnits = intervalUnits;
			// Local time. ReminderDate measures forward snooze units from this value.
			snoozeTime = DateTime.Now;
			snoozed = true;

			// Only the Snoozed notification is raised, although interval, units and time are all
			// changed here.
			NotifyPropChange(PropertyIds.Snoozed);
		}


		/// <summary>
		/// Gets or sets a flag that indicates whether this reminder has been snoozed.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ Browsable( false ) ]
		public bool Snoozed
		{
			get
			{   
				return this.snoozed;
			}
			set
			{
				if (this.snoozed != value)
				{
					this.snoozed = value;
					NotifyPropChange(PropertyIds.Snoozed);
				}
			}
		}

		/// <summary>
		/// Resets the <see cref="Snoozed"/> property to its default value.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		public void ResetSnoozed(  )
		{
			this.Snoozed = snoozedDefault;
		}


		
              
		/// <summary>
		/// Gets or sets the units to use when snoozing.
		/// </summary>
		[ Browsable( false ) ]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SnoozeIntervalUnits SnoozeIntervalUnits
		{
			get
			{   
				return this.snoozeIntervalUnits;
			}
			set
			{
				if (this.snoozeIntervalUnits != value)
				{
					this.snoozeIntervalUnits = value;
					NotifyPropChange(PropertyIds.SnoozeIntervalUnits);
				}
			}
		}

		/// <summary>
		/// Resets the <see cref="SnoozeIntervalUnits"/> property to its default value.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		public void ResetSnoozeIntervalUnits(  )
		{
			this.SnoozeIntervalUnits = snoozeIntervalUnitsDefault;
		}


		
       
		/// <summary>
		/// Gets or sets the time interval to use when we snooze.
		/// </summary>
		[ Browsable( false ) ]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SnoozeInterval
		{
			get
			{   
				return this.snoozeInterval;
			}
			set
			{
				if (this.snoozeInterval != value)
				{
					// Same rule as DisplayInterval: zero is allowed and negative values throw.
					if ( value < intervalMinValue )
						throw new ArgumentOutOfRangeException( SR.GetString( "LER_Exception_370", intervalMinValue) );

					this.snoozeInterval = value;
					NotifyPropChange(PropertyIds.SnoozeInterval);
				}
			}
		}

		/// <summary>
		/// Resets the <see cref="SnoozeInterval"/> property to its default value.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		public void ResetSnoozeInterval(  )
		{
			this.SnoozeInterval = snoozeIntervalDefault;
		}
		
		
		
              
		/// <summary>
		/// Gets or sets the time the alarm was last snoozed.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ Browsable( false ) ]
		public System.DateTime SnoozeTime
		{
			get
			{   
				return this.snoozeTime;
			}
			set
			{
				if (this.snoozeTime != value)
				{
					this.snoozeTime = value;
					NotifyPropChange(PropertyIds.SnoozeTime);
				}
			}
		}

		/// <summary>
		/// Resets the <see cref="SnoozeTime"/> property to its default value.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		public void ResetSnoozeTime(  )
		{
			// Intialize to the max value
			this.SnoozeTime = System.DateTime.MaxValue;
		}
		#endregion // Properties

		#region Methods
		/// <summary>
		/// Returns the DateTime that this reminder would spontaneously go off.  Note, this is not if the subject has been snoozed.
		/// </summary>
		internal DateTime ReminderDate
		{
			get
			{
				// owningAppointment must be set. This line runs outside the try block, so a
				// Reminder with no owner throws here.
				DateTime apptTime = this.owningAppointment.StartDateTime;

				// Any overflow from the Add calls below falls back to the appointment start. For
				// example, if Snoozed is set to true directly without calling Snooze, SnoozeTime
				// is still DateTime.MaxValue and AddMinutes throws.
				try
				{
					DateTime snoozeTime = this.SnoozeTime;

					if ( this.Snoozed )
					{
						// Units without "Before" count forward from the moment of snoozing; units
						// with "Before" count back from the start. Snoozed at 10:00 with 5 Minutes
						// gives 10:05. With 5 MinutesBefore and a 14:00 start, it gives 13:55.
						long interval = this.SnoozeInterval;

						switch( this.SnoozeIntervalUnits )
						{
							case SnoozeIntervalUnits.Days:					return snoozeTime.AddDays(interval);
							case SnoozeIntervalUnits.DaysBefore:			return apptTime.AddDays(-interval);
							case SnoozeIntervalUnits.Hours:					return snoozeTime.AddHours(interval);
							case SnoozeIntervalUnits.HoursBefore:			return apptTime.AddHours(-interval);
							case SnoozeIntervalUnits.Minutes:				return snoozeTime.AddMinutes(interval);
							case SnoozeIntervalUnits.MinutesBefore:			return apptTime.AddMinutes(-interval);
							// AddMonths takes an int. Because the interval started as an int, the
							// Math.Min cap leaves its value unchanged.
							case SnoozeIntervalUnits.Months:				return snoozeTime.AddMonths((int)Math.Min(interval, int.MaxValue));
							case SnoozeIntervalUnits.MonthsBefore:			return apptTime.AddMonths(-(int)Math.Min(interval, int.MaxValue));
						}
					}
					else
					{
						long interval = this.DisplayInterval;

						switch( this.DisplayIntervalUnits )
						{
							// When not snoozed, the lead time always counts back from the start.
							// With the defaults (15 Minutes) and a 9:00 start, this gives 8:45.
							case DisplayIntervalUnits.Days:			return apptTime.AddDays(-interval);
							case DisplayIntervalUnits.Hours:		return apptTime.AddHours(-interval);
							case DisplayIntervalUnits.Minutes:		return apptTime.AddMinutes(-interval);
							case DisplayIntervalUnits.Months:		return apptTime.AddMonths(-(int)Math.Min(interval, int.MaxValue));
						}
					}
				}
				catch(System.Exception)
				{
					// ignore exceptions
				}
				// Also reached for any unit value the switches do not handle.
				return apptTime;
			}
		}

		/// <summary>
		/// Fields are assigned directly, bypassing the setters, so copying raises no notifications
		/// and skips the range checks. The constructor's Reset may still notify.
		/// </summary>
		internal Reminder Clone()
		{
			Reminder clone = new Reminder(this.owningAppointment);
			
			clone.dialogText = this.DialogText;
			clone.displayInterval = this.DisplayInterval;
			clone.displayIntervalUnits = this.DisplayIntervalUnits;
			clone.enabled = this.Enabled;
			clone.snoozed = this.Snoozed;
			clone.snoozeInterval = this.SnoozeInterval;
			clone.snoozeIntervalUnits = this.SnoozeIntervalUnits;
			clone.snoozeTime = this.SnoozeTime;

			return clone; 
		}
		#endregion // Methods
	}
}
