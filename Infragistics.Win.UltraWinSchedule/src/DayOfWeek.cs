using System;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.ComponentModel;
using Infragistics.Shared;
using Infragistics.Shared.Serialization;
using System.ComponentModel.Design.Serialization;
using InstanceDescriptor = System.ComponentModel.Design.Serialization.InstanceDescriptor;
using DayOfWeekEnum = System.DayOfWeek;

namespace Infragistics.Win.UltraWinSchedule {
	/// <summary>
	/// Represents a day of the week and its settings.
	/// </summary>
	[ Serializable,
	  TypeConverterAttribute( typeof( DayOfWeek.DayOfWeekTypeConverter ) ) ]		
	public class DayOfWeek : SubObjectBase, ISerializable
	{
		#region Private Vars

		/// <summary>
		/// These keys are the names stored in saved data, so renaming one makes earlier saved
		/// settings lose that value on load.
		/// </summary>
		private const string			serializeTag		= "Tag";
		private const string			serializeLongDesc	= "LongDescription";
		private const string			serializeShortDesc	= "ShortDescription";
		private const string			serializeDayOfWeek	= "DayOfTheWeek";
		private const string			serializeEnabled	= "Enabled";
		private const string			serializeVisible	= "Visible";
		private const string			serializeIsWorkDay	= "IsWorkDay";
		private const string			serializeWorkStartTime	= "WorkStartTime";
		private const string			serializeWorkEndTime	= "WorkEndTime";
		#endregion Private Vars

		#region Constructor

		/// <summary>
		/// Hidden from the designer and IntelliSense, but still public so callers can build a day
		/// without an owning calendar.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		//
		// This constructor is obsolete, hide it at design time.
		//
		public DayOfWeek( System.DayOfWeek dayOfWeek )
		{
			// The assignments up to line 53 repeat the field initializers; the day and its
			// work-day default are set only after them.
			owningCalendarInfo = null;
			this.dayOfWeek = DayOfWeekEnum.Sunday;

			this.longDescription	= longDescriptionDefault;
			this.shortDescription	= shortDescriptionDefault;
			this.enabled			= enabledDefault;
			this.visible			= visibleDefault;
			this.isWorkDay			= false;
			this.workDayStartTime	= UltraCalendarInfo.workDayStartTimeDefault;
			this.workDayEndTime		= UltraCalendarInfo.workDayEndTimeDefault;

			this.dayOfWeek = dayOfWeek;
			// The work-day default depends on the day, so it has to be worked out after the day is
			// assigned.
			this.isWorkDay = IsWorkDayDefault( this.dayOfWeek );
		}

		#endregion Constructor

		#region Variables

		private static string		longDescriptionDefault		= string.Empty;
		private static string		shortDescriptionDefault		= string.Empty;
		private static bool			enabledDefault				= true;
		private static bool			visibleDefault				= true;

		private UltraCalendarInfo	owningCalendarInfo			= null;
		private DayOfWeekEnum		dayOfWeek					= DayOfWeekEnum.Sunday;
		private string				longDescription				= longDescriptionDefault;
		private string				shortDescription			= shortDescriptionDefault;
		private bool				enabled						= enabledDefault;
		private bool				visible						= visibleDefault;
		private bool				isWorkDay					= false;
		private DateTime			workDayStartTime			= UltraCalendarInfo.workDayStartTimeDefault;
		private DateTime			workDayEndTime				= UltraCalendarInfo.workDayEndTimeDefault;

		#endregion Variables

		#region TypeConverters

		#region DayOfWeekTypeConverter

		/// <summary>
		/// Lets the property grid expand a day into its settings, and reports that conversion to an
		/// InstanceDescriptor is possible so designer code serialization can handle the object.
		/// </summary>
		public sealed class DayOfWeekTypeConverter : ExpandableObjectConverter
		{
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				//Looking for InstanceDescriptor here to dig out an
				//internal constructor.
				if (destinationType == typeof(InstanceDescriptor))
					return true;

				return base.CanConvertTo(context, destinationType);
			}
		}

		#endregion DayOfWeekTypeConverter

		#endregion TypeConverters

		/// <summary>
		/// Constructor used by the owning calendar. The other fields keep their initializer
		/// defaults, and IsWorkDay starts as the weekday default: Saturday and Sunday false, other
		/// days true.
		/// </summary>
		internal DayOfWeek( UltraCalendarInfo owningCalendarInfo, DayOfWeekEnum dayOfWeek )
		{
			this.owningCalendarInfo = owningCalendarInfo;

			this.dayOfWeek = dayOfWeek;
			this.isWorkDay = IsWorkDayDefault( dayOfWeek );
		}

		/// <summary> Resets all properties to their default values. </summary>
		/// <returns>void</returns>
		/// <remarks>
		/// Calls <see cref="ResetLongDescription"/>, <see cref="ResetShortDescription"/>, <see cref="ResetTag"/>, <see cref="ResetEnabled"/>, <see cref="ResetVisible"/>, <see cref="ResetIsWorkDay"/>, <see cref="ResetWorkDayStartTime"/>, <see cref="ResetWorkDayEndTime"/>
		/// </remarks>
		public void Reset()
		{
			// Only the editable settings are reset. DayOfTheWeek and the owner stay as they are,
			// and each property setter raises its own change notification only if the value
			// actually changes.
			this.ResetLongDescription();
			this.ResetShortDescription();
			this.ResetTag();
			this.ResetEnabled();
			this.ResetVisible();
			this.ResetIsWorkDay();
			// Start is reset before end. The start setter can push the end time forward, and the
			// end reset that follows then restores the end default.
			this.ResetWorkDayStartTime();
			this.ResetWorkDayEndTime();
		}

		/// <summary>
		/// Indicates if any properties have been modified from their default values.
		/// </summary>
		/// <returns>True if any properties are set to a non-default value.</returns>
		/// <remarks>
		/// If this property returns false, all properties of the object are set to their default values.
		/// </remarks>
		public bool ShouldSerialize()
		{
			// DayOfTheWeek is left out because it is not a setting the caller can change.
			return ShouldSerializeTag()
				|| ShouldSerializeLongDescription()				
				|| ShouldSerializeShortDescription()
				|| ShouldSerializeEnabled()
				|| ShouldSerializeVisible()
				|| ShouldSerializeIsWorkDay()
				|| ShouldSerializeWorkDayStartTime()
				|| ShouldSerializeWorkDayEndTime();
		}
		#region Serialization
		// settings de-serialization constructor
		protected DayOfWeek( SerializationInfo info,StreamingContext context )
		{
			this.owningCalendarInfo = null;
			this.dayOfWeek = DayOfWeekEnum.Sunday;
			this.longDescription		= longDescriptionDefault;
			this.shortDescription		= shortDescriptionDefault;
			this.enabled				= enabledDefault;
			this.visible				= visibleDefault;
			this.isWorkDay				= false;
			this.workDayStartTime		= UltraCalendarInfo.workDayStartTimeDefault;
			this.workDayEndTime			= UltraCalendarInfo.workDayEndTimeDefault;

			// Records whether IsWorkDay was present in the data. Entries can arrive in any order,
			// so its default can only be chosen after the day has been read.
			bool isWorkDaySerialized = false;
			// Reset runs here while owningCalendarInfo is still null, so any change notifications
			// it raises have no owner to reach.
			this.Reset();

			// Get the serialized members.
			foreach (SerializationEntry entry in info)
			{
				// Use our generic version of deserialize to be consistent.
				//
				switch ( entry.Name )
				{
					case serializeLongDesc:
						this.longDescription = (string)Utils.DeserializeProperty( entry, typeof(string), this.longDescription );
						break;
					case serializeShortDesc:
						this.shortDescription = (string)Utils.DeserializeProperty( entry, typeof(string), this.shortDescription );
						break;
					case serializeDayOfWeek:
						// The stored value is read as an int and range-checked before it is cast
						// to the enum. An undefined number, such as 9, is ignored and the day
						// stays Sunday.
						int value = (int)Utils.DeserializeProperty( entry, typeof(DayOfWeekEnum), this.dayOfWeek );

						// Check whether number is actually a member of the enum before casting.
						if ( !Enum.IsDefined( typeof( DayOfWeekEnum ),value ) )
							break;

						this.dayOfWeek = (DayOfWeekEnum)value;
						break;					
					case serializeEnabled:
						this.enabled = (bool)Utils.DeserializeProperty( entry, typeof(bool), this.enabled );
						break;
					case serializeVisible:
						this.visible = (bool)Utils.DeserializeProperty( entry, typeof(bool), this.visible );
						break;
					case serializeIsWorkDay:
						// Set even when the stored value matches the default, so the fallback
						// after the loop does not replace it.
						isWorkDaySerialized = true;
						this.isWorkDay = (bool)Utils.DeserializeProperty( entry, typeof(bool), this.isWorkDay );
						break;
					case serializeWorkStartTime:
						this.workDayStartTime = (DateTime)Utils.DeserializeProperty( entry, typeof(DateTime), this.workDayStartTime );
						break;
					case serializeWorkEndTime:
						this.workDayEndTime = (DateTime)Utils.DeserializeProperty( entry, typeof(DateTime), this.workDayEndTime );
						break;
					// Unknown entry names fall through the switch and are ignored, so data that
					// has extra keys still loads.
					case serializeTag:	
						this.DeserializeTag( entry );
						break;
				}
			}

			// If IsWorkDay has not been serialized, use the default for the deserialized day.
			//
			if ( !isWorkDaySerialized )
			{
				// Example: a saved Saturday with no IsWorkDay entry becomes false, and a saved
				// Monday becomes true.
				this.isWorkDay = IsWorkDayDefault( dayOfWeek );
			}
		}

		// ISerializable Interface implementation
		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			info.AssemblyName = "Infragistics.Win.UltraWinSchedule";

			// Always written, unlike the other values. The IsWorkDay default depends on the day,
			// so loading needs the day to decide what a missing IsWorkDay means.
			Utils.SerializeProperty( info, DayOfWeek.serializeDayOfWeek, this.dayOfWeek );

			//
			// Handle shared props
			//
			this.SerializeTag( info );

			// Only values that differ from their defaults are written. On load, anything not
			// written is filled in by Reset and the constructor defaults.
			if ( this.ShouldSerializeLongDescription() )
				Utils.SerializeProperty( info, DayOfWeek.serializeLongDesc, this.longDescription );

			if ( this.ShouldSerializeShortDescription() )
				Utils.SerializeProperty( info, DayOfWeek.serializeShortDesc, this.shortDescription );

			if ( this.ShouldSerializeEnabled() )
				Utils.SerializeProperty( info, DayOfWeek.serializeEnabled, this.enabled );

			if ( this.ShouldSerializeVisible() )
				Utils.SerializeProperty( info, DayOfWeek.serializeVisible, this.visible );

			if ( this.ShouldSerializeIsWorkDay() )
				Utils.SerializeProperty( info, DayOfWeek.serializeIsWorkDay, this.isWorkDay );

			if ( this.ShouldSerializeWorkDayStartTime() )
				Utils.SerializeProperty( info, DayOfWeek.serializeWorkStartTime, this.workDayStartTime );

			if ( this.ShouldSerializeWorkDayEndTime() )
				Utils.SerializeProperty( info, DayOfWeek.serializeWorkEndTime, this.workDayEndTime );
		}
		#endregion Serialization

		//
		// Set container m_calInfo
		//
		internal void InitCalendarInfo( UltraCalendarInfo calendarInfo )
		{
			this.owningCalendarInfo = calendarInfo;
		}

		/// <summary>
		/// Returns the DayOfWeek's owner.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable( false )]
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public UltraCalendarInfo CalendarInfo
		{
			get
			{
				return this.owningCalendarInfo;
			}
		}

		/// <summary> Provides long description of the day of week. </summary>
		/// <remarks>
		/// <p class="body">
		/// This is a descriptive caption which may be used by an application
		/// program in any way, for example while displaying a column header,
		/// displaying multi - selection buttons etc.
		/// </p> 
		/// <p class="note"><b>Note:</b>
		/// If this property is not set (a default empty string), <see cref="LongDescriptionResolved"/> will return <seealso cref="System.Globalization.DateTimeFormatInfo.GetDayName"/> for the day this <b>DayOfWeek</b> represents.
		/// </p>
		/// </remarks>
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
			LocalizedDescription("LD_DayOfWeek_P_LongDescription")]
		public string LongDescription
		{
			get => this.longDescription;

	        set
			{
				if ( value != this.longDescription )
				{
					this.longDescription = value;
					this.NotifyPropChange( PropertyIds.LongDescription );
				}
			}
		}

		/// <summary> Returns true if the LongDescription should be serialized. </summary>
		/// <remarks><seealso cref="LongDescription"/>
		/// <seealso cref="ResetLongDescription"/></remarks>
		protected bool ShouldSerializeLongDescription()
		{
			return this.longDescription != longDescriptionDefault;
		}

		/// <summary> Resets LongDescription to its default value. </summary>
		/// <returns>void </returns>
		/// <remarks>
		/// <p class="body">
		/// <seealso cref="LongDescription"/> is reset to an empty string.
		/// </p>
		/// </remarks>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetLongDescription()
		{
			this.LongDescription = longDescriptionDefault;
		}

		/// <summary>
		/// Returns the Day of The Week's LongDescription or equivalent <see cref="System.Globalization.DateTimeFormatInfo.GetDayName"/> if it is not set (using the current culture's DateTimeFormat object). (Read Only).
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string LongDescriptionResolved
		{
			get
			{
				// Both null and empty mean the description is not set, so the culture's day name
				// is shown. Example: Monday in an English culture gives "Monday".
				if ( this.longDescription == null || this.longDescription.Length == 0 )
					return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName( this.dayOfWeek );
				else
					return this.longDescription;
			}
		}

		/// <summary> Provides short description of the day of week. </summary>
		/// <remarks>
		/// <p class="body">
		/// This is a descriptive caption which may be used by an application
		/// program in any way, for example while displaying a column header,
		/// displaying multi - selection buttons etc.
		/// </p> 
		/// <p class="note"><b>Note:</b>
		/// If this property is not set (a default empty string), <see cref="ShortDescriptionResolved"/> will return <seealso cref="System.Globalization.DateTimeFormatInfo.GetAbbreviatedDayName"/> for the day this <b>DayOfWeek</b> represents.</p>
		/// </remarks> 
		[Infragistics.Shared.LocalizedDescription("LD_DayOfWeek_P_ShortDescription")]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible)]
		public string ShortDescription
		{
			get => this.shortDescription;

	        set
			{
				if ( value != this.shortDescription )
				{
					this.shortDescription = value;
					this.NotifyPropChange( PropertyIds.ShortDescription );
				}
			}
		}

		/// <summary> Returns true if ShortDescription should be serialized. </summary>
		/// <remarks><seealso cref="ShortDescription"/>
		/// <seealso cref="ResetShortDescription"/></remarks>
		protected bool ShouldSerializeShortDescription()
		{
			return this.shortDescription != shortDescriptionDefault;
		}

		/// <summary> Resets ShortDescription to its default value. </summary>
		/// <returns>void </returns>
		/// <remarks>
		/// <p class="body">
		/// <seealso cref="ShortDescription"/> is reset to an empty string.
		/// </p>
		/// </remarks>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetShortDescription()
		{
			this.ShortDescription = shortDescriptionDefault;
		}

		/// <summary>
		/// Returns the Day of The Week's ShortDescription or equivalent <see cref="System.Globalization.DateTimeFormatInfo.GetAbbreviatedDayName"/> if it is not set (using the current culture's DateTimeFormat object). (Read Only).
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ShortDescriptionResolved
		{
			get
			{
				// Both null and empty count as not set, so the culture's abbreviated day name is
				// used instead, for example "Mon".
				if ( this.shortDescription == null || this.shortDescription.Length == 0 )
					return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName( this.dayOfWeek );
				else
					return this.shortDescription;
			}
		}

		/// <summary>
		/// Returns the enum value indicating the day of the week this DayOfWeek object represents.
		/// </summary>
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden),
			LocalizedDescription("LD_DayOfWeek_P_DayOfTheWeek")]
		public DayOfWeekEnum DayOfTheWeek
		{
			get => this.dayOfWeek;
		}

		//
		// Enabled   property
		//
		/// <summary> Specifies whether the day of week is enabled. </summary>
		/// <remarks>
		/// <p class="body">
		/// A DayOfWeek with Enabled set to false is a disabled day of week.
		/// </p> 
		/// </remarks> 
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
			LocalizedDescription("LD_DayOfWeek_P_Enabled")]
		public bool Enabled
		{
			get => this.enabled;

	        set
			{
				if ( this.enabled != value )
				{
					this.enabled = value;
					this.NotifyPropChange( PropertyIds.Enabled ); 
				}
			}
		}

		/// <summary> Returns true if Enabled should be serialized. </summary>
		/// <remarks><seealso cref="Enabled"/>
		/// <seealso cref="ResetEnabled"/></remarks>
		protected bool ShouldSerializeEnabled()
		{
			return !(this.enabled == enabledDefault);
		}

		/// <summary> Resets Enabled to its default value. </summary>
		/// <returns>void </returns>
		/// <remarks>
		/// <p class="body">
		/// <seealso cref="Enabled"/> is reset to True.
		/// </p>
		/// </remarks>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetEnabled()
		{
			this.Enabled = enabledDefault;
		}

		//
		// Visible   property
		//
		/// <summary> Specifies the visibility of the day of the week. </summary>
		/// <remarks>
		/// <p class="body">
		/// <b>Visible</b> specifies for a DayOfWeek object whether the
		/// corresponding days are displayed (it doesn't check if the date
		/// is in the visible range).
		/// </p>
		/// </remarks>
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
			LocalizedDescription("LD_DayOfWeek_P_Visible")]
		public bool Visible
		{
			get => this.visible;

	        set
			{
				if ( this.visible != value )
				{
					this.visible = value;
					this.NotifyPropChange( PropertyIds.Visible );
				}
			}
		}

		/// <summary> Returns true if Visible should be serialized. </summary>
		/// <remarks><seealso cref="Visible"/>
		/// <seealso cref="ResetVisible"/></remarks>
		protected bool ShouldSerializeVisible()
		{
			return !(this.visible == visibleDefault);
		}

		/// <summary> Resets Visible to its default value. </summary>
		/// <returns>void </returns>
		/// <remarks>
		/// <p class="body">
		/// <seealso cref="Visible"/> is reset to True.
		/// </p>
		/// </remarks>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetVisible()
		{
			this.Visible = visibleDefault;
		}

		//
		// IsWorkDay   property
		//
		/// <summary> Specifies whether the day of the week is a work day or week end day. </summary>
		[LocalizedDescription("LD_DayOfWeek_P_IsWorkDay")]
		public bool IsWorkDay
		{
			get => this.isWorkDay;

	        set
			{
				if ( this.isWorkDay != value )
				{
					this.isWorkDay = value;
					this.NotifyPropChange( PropertyIds.IsWorkDay );
				}
			}
		}

		/// <summary> Returns true if IsWorkDay should be serialized. </summary>
		/// <remarks><seealso cref="IsWorkDay"/>
		/// <seealso cref="ResetIsWorkDay"/></remarks>
		protected bool ShouldSerializeIsWorkDay()
		{
			// The default depends on the day, so a Saturday marked as a work day is saved while a
			// Monday marked as one is not.
			return !(this.isWorkDay == IsWorkDayDefault( dayOfWeek ));
		}

		/// <summary> Resets IsWorkDay to its default value. </summary>
		/// <returns>void </returns>
		/// <remarks>
		/// <p class="body">
		/// <seealso cref="IsWorkDay"/> is reset to False for Saturday and Sunday and to True for all other days.
		/// </p>
		/// </remarks>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetIsWorkDay()
		{
			this.IsWorkDay = IsWorkDayDefault( dayOfWeek );
		}

		/// <summary>
		/// Overridden. Returns string representation of DayOfWeek object.
		/// </summary>
		/// <returns>string representation of DayOfWeek object.</returns>
		public override string ToString() 
		{
			// Example: Wednesday with no long description gives "DayOfWeek [3] - Wednesday" in an
			// English culture.
			return string.Format( "DayOfWeek [{0}] - {1}", ((int)this.DayOfTheWeek).ToString( "d1" ), this.LongDescriptionResolved );
		}

		#region IsWorkDayDefault
		/// <summary>
		/// Saturday and Sunday are non-work days, and every other day, including any undefined
		/// value, is a work day.
		/// </summary>
		private static bool IsWorkDayDefault( DayOfWeekEnum dayOfWeek )
		{
			bool isWorkDay;

			switch ( dayOfWeek )
			{
				case DayOfWeekEnum.Sunday:
				case DayOfWeekEnum.Saturday:
					isWorkDay = false;
					break;
				default:
					isWorkDay = true;
					break;
			}

			return isWorkDay;
		}
		#endregion // IsWorkDayDefault

		//
		// WorkDayStartTime   property
		//
		/// <summary> Specifies the start of work day. </summary>
		/// <remarks>
		/// <p class="body">
		/// The WorkDayStartTime indicates starting time of the work day.
		/// </p>
		/// Note: If this property is set to a value higher than <b>WorkDayEndTime</b>
		/// then <b>WorkDayEndTime</b> gets the same value.
		/// </remarks>
		[TypeConverter(typeof(TimeTypeConverter)),
		Editor(typeof(TimeUIEditorDropdown), typeof(UITypeEditor))]
		public DateTime WorkDayStartTime
		{
			get => this.workDayStartTime;

	        set
			{
				// Only the time of day is compared and stored, so values with different dates but
				// the same time count as unchanged.
				DateTime newStartTime = UltraCalendarInfo.RemoveDate( value );

				if ( newStartTime != this.workDayStartTime )
				{
					// Keeps start no later than end. Example: with end at 17:00, setting start to
					// 18:00 also moves end to 18:00. Only the start change is reported, because
					// end is written straight to the field.
					if ( newStartTime > this.workDayEndTime )
					{
						this.workDayEndTime = newStartTime;
					}

					this.workDayStartTime = newStartTime;
					this.NotifyPropChange( PropertyIds.WorkDayStartTime );
				}
			}
		}

		/// <summary> Returns true if WorkDayStartTime should be serialized. </summary>
		/// <remarks><seealso cref="WorkDayStartTime"/>
		/// <seealso cref="ResetWorkDayStartTime"/></remarks>
		public bool ShouldSerializeWorkDayStartTime()
		{
			return this.workDayStartTime != UltraCalendarInfo.workDayStartTimeDefault;
		}

		/// <summary> Resets WorkDayStartTime to its default value. </summary>
		/// <returns>void </returns>
		/// <remarks>
		/// <p class="body">
		/// <seealso cref="WorkDayStartTime"/> is reset to the default work day start time of the UltraCalendarInfo.
		/// </p>
		/// </remarks>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetWorkDayStartTime()
		{
			this.WorkDayStartTime = UltraCalendarInfo.workDayStartTimeDefault;
		}


		//
		// WorkDayEndTime   property
		//
		/// <summary> Specifies the end of work day. </summary>
		/// <remarks>
		/// <p class="body">
		/// The WorkDayEndTime indicates ending time of the work day.
		/// </p>
		/// Note: if this property is set to a value lower than <b>WorkDayStartTime</b>
		/// then <b>WorkDayStartTime</b> gets the same value.
		/// </remarks>
		[TypeConverter(typeof(TimeTypeConverter)),
		Editor(typeof(TimeUIEditorDropdown), typeof(UITypeEditor))]
		public DateTime WorkDayEndTime
		{
			get => this.workDayEndTime;

	        set
			{
				DateTime newEndTime = UltraCalendarInfo.RemoveDate( value );

				if ( newEndTime != this.workDayEndTime )
				{
					// Keeps end no earlier than start. Example: with start at 09:00, setting end
					// to 08:00 also moves start to 08:00. Only the end change is reported.
					if ( newEndTime < this.workDayStartTime )
					{
						this.workDayStartTime = newEndTime;
					}

					this.workDayEndTime = newEndTime;
					this.NotifyPropChange( PropertyIds.WorkDayEndTime );
				}
			}
		}

		/// <summary> Returns true if WorkDayEndTime should be serialized. </summary>
		/// <remarks><seealso cref="WorkDayEndTime"/>
		/// <seealso cref="ResetWorkDayEndTime"/></remarks>
		public bool ShouldSerializeWorkDayEndTime()
		{
			return this.workDayEndTime != UltraCalendarInfo.workDayEndTimeDefault;
		}

		/// <summary> Resets WorkDayEndTime to its default value. </summary>
		/// <returns>void </returns>
		/// <remarks>
		/// <p class="body">
		/// <seealso cref="WorkDayEndTime"/> is reset to the default work day end time of the UltraCalendarInfo.
		/// </p>
		/// </remarks>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetWorkDayEndTime()
		{
			this.WorkDayEndTime = UltraCalendarInfo.workDayEndTimeDefault;
		}
	}
}
