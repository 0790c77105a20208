namespace Infragistics.Win.UltraWinSchedule
{	
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using System.Security.Permissions;
	using Infragistics.Shared.Serialization;

	#region CalendarLookStreamer

	/// <summary>
	/// A surrogate class used for serializing the interesting properties of 
	/// a UltraCalendarLook object.
	/// </summary>
	[Serializable( )]
	[EditorBrowsable( EditorBrowsableState.Advanced )]
	public class CalendarLookStreamer : ISerializable
	{
		#region Private Members

		/// <summary>
		/// Entry name for the year look count. It is the only entry the deserialization constructor
		/// matches by name.
		/// </summary>
		private const string serializeCount = "Count";

		/// <summary>
		/// Set by the internal constructor. GetObjectData enumerates this owner's YearLookHash.
		/// </summary>
		private UltraCalendarLook owningCalendarLook	= null;

		/// <summary>
		/// Filled only by the deserialization constructor and exposed through
		/// DeserializedYearLooks.
		/// </summary>
		private YearLook[] deserializedYearLooks = null;

		#endregion Private Members

		/// <summary>
		/// Writing path: stores the look whose year looks will be written.
		/// </summary>
		internal CalendarLookStreamer( UltraCalendarLook owningCalendarLook )
		{
			this.owningCalendarLook = owningCalendarLook;
		}

        /// <summary>
        /// Stays null if no Count entry was read. Its length is the total Count, so slots past the
        /// last serialized year look remain null.
        /// </summary>
        internal YearLook[] DeserializedYearLooks
        {
            get
            {
                return this.deserializedYearLooks;
            }
        }

		#region ISerializable Members

		/// <summary>
		/// Serialization constructor
		/// </summary>
		protected CalendarLookStreamer( SerializationInfo info, StreamingContext context )
		{
			// Index of the next free slot in deserializedYearLooks. It rises by one for each
			// YearLook entry.
			int yearLookCount = 0;

			// Loop through all the serialized entries. Note that enumerating
			// is much quicker than calling in by name.
			//
			foreach ( SerializationEntry entry in info )
			{
				// Year look entries are recognized by type rather than name because each one is
				// named after its year, so the names vary.
				if ( entry.ObjectType == typeof( YearLook ) )
				{
					YearLook yearLook = Infragistics.Shared.Serialization.Utils.DeserializeProperty( entry, typeof( YearLook ), null ) as YearLook;
					// The array exists only after the Count entry has been processed.
					// GetObjectData writes Count before any year look, so it is enumerated first.
					this.deserializedYearLooks[ yearLookCount ] = yearLook;
					yearLookCount++;
				}
				else
				{
					switch ( entry.Name )
					{
						case serializeCount:
							int itemsSeialized = (int)Infragistics.Shared.Serialization.Utils.DeserializeProperty( entry, typeof( int ), 0 );
							// Sized to the original hash count. For example, if the hash held 3
							// year looks and 2 of them returned true from ShouldSerialize, the
							// array has length 3 with slots 0 and 1 filled and slot 2 null.
							this.deserializedYearLooks = new YearLook[ itemsSeialized ];
							break;
					}
				}
			}
		}

		/// <summary>
		/// ISerializable. Serialize the year looks using Infragistics.Shared.Serialization.Utils serialization methods.
		/// </summary>
		void ISerializable.GetObjectData( SerializationInfo info,
			StreamingContext context )
		{
			// Setting this information to our assembly name so it doesnt
			// need to go find this information on deserialization and it 
			// is required for the new Infragistics.Shared.Serialization.Utils
			// methods.
			//
			info.AssemblyName = "Infragistics.Win.UltraWinSchedule";

			// Counts every hash entry, including those the loop below skips, so the reader's array
			// can be larger than the number of year looks written.
			Utils.SerializeProperty( info, serializeCount, owningCalendarLook.YearLookHash.Count );

			YearLook yearLook = null;
			foreach ( DictionaryEntry hashEntry in owningCalendarLook.YearLookHash )
			{
				// Values that are not YearLook become null and are skipped. The Year string is
				// used only to give each entry a unique name; the reader ignores it.
				yearLook = hashEntry.Value as YearLook;

				// Serialize only the year looks that need to be serialized.
				if ( yearLook != null && yearLook.ShouldSerialize( ) )
					Utils.SerializeProperty( info, yearLook.Year.ToString( ), (object)yearLook );
			}
		}


		#endregion ISerializable Members
	}

	#endregion CalendarLookStreamer
	
	#region CalendarLookStreamerAllProps
	
	/// <summary>
	/// A surrogate class used for serializing the interesting properties of 
	/// a UltraCalendarLook object. This class contains properties that are shared
	/// between every UltraCalendarLook instance.
	/// </summary>
	[Serializable( )]
	public class CalendarLookStreamerAllProps : ISerializable
	{
		
		#region Private Members

		/// <summary>
		/// Used only by GetObjectData to hand writing to the owner.
		/// </summary>
		private UltraCalendarLook				owningCalendarLook					= null;
		/// <summary>
		/// Forwarded to SerializationHelper to choose which property groups to write. It is reset
		/// to 0 when read back.
		/// </summary>
		private CalendarLookCategories			categories							= 0;

		#endregion Private Members

		#region Internal Members

		/// <summary>
		/// This and the fields below receive deserialized values for the owner to pick up. Each
		/// stays null when its entry is absent.
		/// </summary>
		internal AppearancesCollection			appearances							= null;
		/// <summary>
		/// One slot per CalendarLookAppearanceIndex value. The deserialization constructor stores
		/// each appearance entry at the slot given by casting that enum value to int.
		/// </summary>
		internal AppearanceHolder[]				appearanceHolders					= null;
		internal DaysOfWeekLookCollection		daysOfWeekLook						= null;
		internal DaysOfMonthLookCollection		daysOfMonthLook						= null;
		internal DaysOfYearLookCollection		daysOfYearLook						= null;
		internal MonthsOfYearLookCollection		monthsOfYearLook					= null;
		internal WeeksOfYearLookCollection		weeksOfYearLook						= null;
		internal object							tagValue							= null;
		internal CalendarLookStreamer			calendarLookStreamer				= null;
		internal Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook		= null;

		#endregion Internal Members

		internal CalendarLookStreamerAllProps( UltraCalendarLook owningCalendarLook, CalendarLookCategories categories )
		{
			this.owningCalendarLook				= owningCalendarLook;
			this.categories						= categories;

			// Sizes the holder array to the number of values defined in
			// CalendarLookAppearanceIndex.
			int numLookAppearances = Enum.GetValues( typeof( UltraCalendarLook.CalendarLookAppearanceIndex ) ).Length;
			this.appearanceHolders = new AppearanceHolder[ numLookAppearances ];
		}

		#region ISerializable Implementation

		/// <summary>
		/// Serialization constructor. This overload identifies which properties
		/// were serialized and deserializes them.
		/// </summary>
		protected CalendarLookStreamerAllProps( SerializationInfo info, StreamingContext context )
		{
			this.owningCalendarLook					= null;
			this.appearances						= null;
			// Cleared here and reallocated just below, so the array always exists before any
			// appearance entry is stored.
			this.appearanceHolders					= null;
			this.daysOfWeekLook						= null;
			this.daysOfMonthLook					= null;
			this.daysOfYearLook						= null;
			this.monthsOfYearLook					= null;
			this.weeksOfYearLook					= null;
			this.tagValue							= null;
			this.calendarLookStreamer				= null;
			this.categories							= 0;
			this.scrollBarLook						= null;

			// Same sizing as the writing constructor, so every index cast in the switch falls
			// inside the array.
			int numLookAppearances = Enum.GetValues( typeof( UltraCalendarLook.CalendarLookAppearanceIndex ) ).Length;
			this.appearanceHolders = new AppearanceHolder[ numLookAppearances ];

			// Loop through all the serialized entries. Note that enumerating
			// is much quicker than calling in by name.
			//
			foreach ( SerializationEntry entry in info )
			{
				// Unknown names are ignored. A repeated name overwrites the earlier value.
				switch ( entry.Name )
				{
					case "Appearances":
						this.appearances = Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(AppearancesCollection), this.appearances) as AppearancesCollection;
						break;
					case "ActiveDayAppearance":
						// Appearance holders are taken straight from entry.Value with "as", not
						// through DeserializeProperty. A value of another type leaves the slot
						// null.
						this.appearanceHolders[(int)UltraCalendarLook.CalendarLookAppearanceIndex.ActiveDay] = entry.Value as AppearanceHolder;
						break;
					case "AllDayEventAppearance":
						this.appearanceHolders[(int)UltraCalendarLook.CalendarLookAppearanceIndex.AllDayEvent] = entry.Value as AppearanceHolder;
						break;
					case "AlternateMonthAppearance":
						this.appearanceHolders[(int)UltraCalendarLook.CalendarLookAppearanceIndex.AlternateMonth] = entry.Value as AppearanceHolder;
						break;
					case "AlternateMonthDayAppearance":
						this.appearanceHolders[(int)UltraCalendarLook.CalendarLookAppearanceIndex.AlternateMonthDay] = entry.Value as AppearanceHolder;
						break;
					case "AlternateMonthHeaderAppearance":
						this.appearanceHolders[(int)UltraCalendarLook.CalendarLookAppearanceIndex.AlternateMonthHeader] = entry.Value as AppearanceHolder;
						break;
					case "AppointmentAppearance":
						this.appearanceHolders[(int)UltraCalendarLook.CalendarLookAppearanceIndex.Appointment] = entry.Value as AppearanceHolder;
						break;
					case "DayAppearance":
						this.appearanceHolders[(int)UltraCalendarLook.CalendarLookAppearanceIndex.Day] = entry.Value as AppearanceHolder;
						break;
					case "DayOfWeekHeaderAppearance":
						this.appearanceHolders[(int)UltraCalendarLook.CalendarLookAppearanceIndex.DayOfWeekHeader] = entry.Value as AppearanceHolder;
						break;
					case "DayWithActivityAppearance":
						this.appearanceHolders[(int)UltraCalendarLook.CalendarLookAppearanceIndex.DayWithActivity] = entry.Value as AppearanceHolder;
						break;
					case "HolidayAppearance":
						this.appearanceHolders[(int)UltraCalendarLook.CalendarLookAppearanceIndex.Holiday] = entry.Value as AppearanceHolder;
						break;
					case "MonthAppearance":
						this.appearanceHolders[(int)UltraCalendarLook.CalendarLookAppearanceIndex.Month] = entry.Value as AppearanceHolder;
						break;
					case "MonthHeaderAppearance":
						this.appearanceHolders[(int)UltraCalendarLook.CalendarLookAppearanceIndex.MonthHeader] = entry.Value as AppearanceHolder;
						break;
					case "NoteAppearance":
						this.appearanceHolders[(int)UltraCalendarLook.CalendarLookAppearanceIndex.Note] = entry.Value as AppearanceHolder;
						break;
					case "SelectedAppointmentAppearance":
						this.appearanceHolders[(int)UltraCalendarLook.CalendarLookAppearanceIndex.SelectedAppointment] = entry.Value as AppearanceHolder;
						break;
					case "SelectedDayAppearance":
						this.appearanceHolders[(int)UltraCalendarLook.CalendarLookAppearanceIndex.SelectedDay] = entry.Value as AppearanceHolder;
						break;
					case "SelectedHolidayAppearance":
						this.appearanceHolders[(int)UltraCalendarLook.CalendarLookAppearanceIndex.SelectedHoliday] = entry.Value as AppearanceHolder;
						break;
					case "SelectedNoteAppearance":
						this.appearanceHolders[(int)UltraCalendarLook.CalendarLookAppearanceIndex.SelectedNote] = entry.Value as AppearanceHolder;
						break;
					case "TrailingDayAppearance":
						this.appearanceHolders[(int)UltraCalendarLook.CalendarLookAppearanceIndex.TrailingDay] = entry.Value as AppearanceHolder;
						break;
					case "MonthDayAppearance":
						this.appearanceHolders[(int)UltraCalendarLook.CalendarLookAppearanceIndex.MonthDay] = entry.Value as AppearanceHolder;
						break;
					case "WeekAppearance":
						this.appearanceHolders[(int)UltraCalendarLook.CalendarLookAppearanceIndex.Week] = entry.Value as AppearanceHolder;
						break;
					case "WeekHeaderAppearance":
						this.appearanceHolders[(int)UltraCalendarLook.CalendarLookAppearanceIndex.WeekHeader] = entry.Value as AppearanceHolder;
						break;
					case "TodayAppearance":
						this.appearanceHolders[(int)UltraCalendarLook.CalendarLookAppearanceIndex.Today] = entry.Value as AppearanceHolder;
						break;
					case "CalendarLookStreamer":
						// Restores the nested per-year streamer, whose DeserializedYearLooks carry
						// the year-specific looks.
						this.calendarLookStreamer = Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(CalendarLookStreamer), this.calendarLookStreamer) as CalendarLookStreamer;
						break;
					case "DaysOfWeekLook":
						this.daysOfWeekLook = Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(DaysOfWeekLookCollection), this.daysOfWeekLook) as DaysOfWeekLookCollection;
						break;
					case "DaysOfMonthLook":
						this.daysOfMonthLook = Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(DaysOfMonthLookCollection), this.daysOfMonthLook) as DaysOfMonthLookCollection;
						break;
					case "DaysOfYearLook":
						this.daysOfYearLook = Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(DaysOfYearLookCollection), this.daysOfYearLook) as DaysOfYearLookCollection;
						break;
					case "MonthsOfYearLook":
						this.monthsOfYearLook = Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(MonthsOfYearLookCollection), this.monthsOfYearLook) as MonthsOfYearLookCollection;
						break;
					case "WeeksOfYearLook":
						this.weeksOfYearLook = Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(WeeksOfYearLookCollection), this.weeksOfYearLook) as WeeksOfYearLookCollection;
						break;
					case "Tag":
						// Tag is read untyped because it may hold any object.
						this.tagValue = Infragistics.Shared.Serialization.Utils.DeserializeObjectProperty(entry);
						break;
					case "ScrollBarLook":
						// Restores the scroll bar look settings when the stream contains them;
						// otherwise the field stays null.
						this.scrollBarLook = Infragistics.Shared.Serialization.Utils.DeserializeProperty( entry, typeof( Infragistics.Win.UltraWinScrollBar.ScrollBarLook ), this.scrollBarLook ) as Infragistics.Win.UltraWinScrollBar.ScrollBarLook;
						break;
				}
			}
		}

		/// <summary>
		/// ISerializable. Serializes the properties of the owning calendar look for the specified categories.
		/// </summary>
		void ISerializable.GetObjectData( SerializationInfo info,
			StreamingContext context )
		{

			// All writing is done by the owner's SerializationHelper for the stored categories.
			owningCalendarLook.SerializationHelper(info, context, this.categories);
		
		}
		#endregion // ISerializable Implementation

	}

	#endregion CalendarLookStreamerAllProps
}
