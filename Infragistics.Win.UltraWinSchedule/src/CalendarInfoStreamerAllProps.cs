namespace Infragistics.Win.UltraWinSchedule
{
	using System;
	using System.Security.Permissions;
	using System.Drawing;
    using System.Runtime.Serialization;
    using System.Windows.Forms;

    #region CalendarInfoStreamerAllProps

	/// <summary>
	/// A surrogate class used for serializing the interesting properties of 
	/// a UltraCalendarInfo object.
	/// </summary>
	[Serializable()]
	public class CalendarInfoStreamerAllProps : ISerializable
	{
		/// <summary>
		/// Selects which groups of properties get written. It is passed unchanged to
		/// SerializationHelper and is reset to 0 when read back.
		/// </summary>
		CalendarInfoCategories	categories					= 0;
		/// <summary>
		/// Set only by the internal constructor and used only by GetObjectData. An instance must be
		/// built with an owner before it can write itself.
		/// </summary>
		UltraCalendarInfo	owningCalendarInfo		= null;
		/// <summary>
		/// This and the fields below receive values during deserialization. Their initial values
		/// match the UltraCalendarInfo defaults, so any entry missing from the stream leaves the
		/// default in place.
		/// </summary>
		internal AppearancesCollection		appearances				= null;
		internal DateTime					minDate					= UltraCalendarInfo.minDateDefault;
		internal DateTime					maxDate					= UltraCalendarInfo.maxDateDefault;
		internal int						maxSelectedDays			= 500;
		internal System.Globalization.CalendarWeekRule	weekRule	= System.Globalization.CalendarWeekRule.FirstFourDayWeek;
		internal FirstDayOfWeek					firstDayOfWeek			= FirstDayOfWeek.Default;
		internal AppointmentsCollection		appointments			= null;
		internal HolidaysCollection			holidays				= null;
		internal NotesCollection			notes					= null;
		internal DaysOfWeekCollection		daysOfWeek				= null;
		internal DaysOfMonthCollection		daysOfMonth				= null;
		internal DaysOfYearCollection		daysOfYear				= null;
		internal MonthsOfYearCollection		monthsOfYear			= null;
		internal WeeksOfYearCollection		weeksOfYear				= null;
		/// <summary>
		/// Holds an arbitrary object. It is read with DeserializeObjectProperty instead of a typed
		/// call because its type is not known ahead of time.
		/// </summary>
		internal object						tagValue				= null;
		/// <summary>
		/// Nested streamer that is restored from its own "CalendarInfoStreamer" entry when one is
		/// present.
		/// </summary>
		internal CalendarInfoStreamer		calendarInfoStreamer	= null;
		internal SelectType					selectTypeActivity		= SelectType.ExtendedAutoDrag;
		internal SelectType					selectTypeDay			= SelectType.Extended;
		internal DateTime					workDayStartTime		= UltraCalendarInfo.workDayStartTimeDefault;
		internal DateTime					workDayEndTime			= UltraCalendarInfo.workDayEndTimeDefault;
		internal System.Drawing.Image		reminderImage			= null;

		/// <summary>
		/// Writing path: records the owner and the categories that GetObjectData will forward.
		/// </summary>
		internal CalendarInfoStreamerAllProps(UltraCalendarInfo owningCalendarInfo, CalendarInfoCategories categories)
		{
			this.owningCalendarInfo				= owningCalendarInfo;
			this.categories			= categories;
		}

		#region ISerializable implementation

		/// <summary>
		/// Serialization constructor. This overload identifies which properties
		/// were serialized and deserializes them.
		/// </summary>
		protected CalendarInfoStreamerAllProps(SerializationInfo info,
									   StreamingContext context)
		{
			// Restates the field initializer values. Every field therefore starts from its default
			// before any entries are applied, and a missing entry keeps that default.
			owningCalendarInfo				= null;
			appearances				= null;
			minDate					= UltraCalendarInfo.minDateDefault;
			maxDate					= UltraCalendarInfo.maxDateDefault;
			maxSelectedDays			= 500;
			weekRule				= System.Globalization.CalendarWeekRule.FirstFourDayWeek;
			firstDayOfWeek			= FirstDayOfWeek.Default;
			appointments			= null;
			holidays				= null;
			notes					= null;
			daysOfWeek				= null;
			daysOfMonth				= null;
			daysOfYear				= null;
			monthsOfYear			= null;
			weeksOfYear				= null;
			tagValue				= null;
			calendarInfoStreamer	= null;
			selectTypeActivity		= SelectType.ExtendedAutoDrag;
			selectTypeDay			= SelectType.Extended;
			workDayStartTime		= UltraCalendarInfo.workDayStartTimeDefault;
			workDayEndTime			= UltraCalendarInfo.workDayEndTimeDefault;
			reminderImage			= null;
			categories				= 0;

			// Loop through all the serialized entries. Note that enumerating
			// is much quicker than calling in by name.
			//
			foreach (SerializationEntry entry in info)
			{
				// Entries are matched by name. Any name not listed is ignored, and if a name
				// appears twice the later entry overwrites the earlier one.
				switch (entry.Name)
				{
					case "Appearances":
						// The reference-type cases use "as", so a result of another type leaves
						// the field null instead of throwing.
						this.appearances = Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(AppearancesCollection), this.appearances) as AppearancesCollection;
						break;
					case "Appointments":
						this.appointments = Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(AppointmentsCollection), this.appointments) as AppointmentsCollection;
						break;
					case "CalendarInfoStreamer":
						this.calendarInfoStreamer = Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(CalendarInfoStreamer), this.calendarInfoStreamer) as CalendarInfoStreamer;
						break;
					case "DaysOfWeek":
						this.daysOfWeek = Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(DaysOfWeekCollection), this.daysOfWeek) as DaysOfWeekCollection;
						break;
					case "DaysOfMonth":
						this.daysOfMonth = Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(DaysOfMonthCollection), this.daysOfMonth) as DaysOfMonthCollection;
						break;
					case "DaysOfYear":
						this.daysOfYear = Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(DaysOfYearCollection), this.daysOfYear) as DaysOfYearCollection;
						break;
					case "MonthsOfYear":
						this.monthsOfYear = Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(MonthsOfYearCollection), this.monthsOfYear) as MonthsOfYearCollection;
						break;
					case "WeeksOfYear":
						this.weeksOfYear = Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(WeeksOfYearCollection), this.weeksOfYear) as WeeksOfYearCollection;
						break;
					case "FirstDayOfWeek":
						// The value-type cases use direct casts, so a null or mismatched result
						// throws an InvalidCastException or NullReferenceException.
						this.firstDayOfWeek = (FirstDayOfWeek)Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(FirstDayOfWeek), this.firstDayOfWeek);
						break;
					case "Holidays":
						this.holidays = Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(HolidaysCollection), this.holidays) as HolidaysCollection;
						break;
					case "MaxDate":
						this.maxDate = (DateTime)Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(DateTime), this.maxDate);
						break;
					case "MaxSelectedDays":
						this.maxSelectedDays = (int)Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(int), this.maxSelectedDays);
						break;
					case "MinDate":
						this.minDate = (DateTime)Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(DateTime), this.minDate);
						break;
					case "Notes":
						this.notes = Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(NotesCollection), this.notes) as NotesCollection;
						break;
					case "SelectTypeActivity":
						this.selectTypeActivity = (SelectType)Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(SelectType), this.selectTypeActivity);
						break;
					case "SelectTypeDay":
						this.selectTypeDay = (SelectType)Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(SelectType), this.selectTypeDay);
						break;
					case "Tag":
						// Tag is read untyped because it can hold any object.
						this.tagValue = Infragistics.Shared.Serialization.Utils.DeserializeObjectProperty(entry);
						break;
					case "WeekRule":
						this.weekRule = (System.Globalization.CalendarWeekRule)Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(System.Globalization.CalendarWeekRule), this.weekRule);
						break;
					case "WorkDayStartTime":
						this.workDayStartTime = (DateTime)Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(DateTime), this.workDayStartTime);
						break;
					case "WorkDayEndTime":
						this.workDayEndTime = (DateTime)Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(DateTime), this.workDayEndTime);
						break;
					case "ReminderImage":
						this.reminderImage = Infragistics.Shared.Serialization.Utils.DeserializeProperty(entry, typeof(Image), this.reminderImage) as Image;
						break;
				}

			}


		}
		
		/// <summary>
		/// ISerializable. Serializes the properties of the owning calendar info for the specified categories.
		/// </summary>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Writing is delegated entirely to the owner, which decides what to emit based on
			// categories.
			owningCalendarInfo.SerializationHelper(info, context, categories);
		}
		#endregion ISerializable implementation

	}
	#endregion CalendarInfoStreamerAllProps
}
