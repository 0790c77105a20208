using System;
using System.Collections;

using PDStandardLib;
using PDDirectLib;

namespace Renrero.Synchronize
{
	/// <summary>
	/// This class encapsulates the Datebook record that is stored in the Palm.
	/// </summary>
	public class DateBookRec : IData
	{
		/// <summary>
		/// Every property below reads and writes straight through to this handheld record, so
		/// setting PalmRecord swaps the data behind all of them at once.
		/// </summary>
		private PDDateBookDbHHRecord2 record;
		private PDUtility utility;
	

		/// <summary>
		/// Record ids are converted to and from their string form by the utility object, so the
		/// string must be one that StringToRecordId accepts.
		/// </summary>
		public string UniqueId 
		{
			get{return utility.RecordIdToString(record.UniqueId);}
			set {record.UniqueId = utility.StringToRecordId(value);}
		}

		public bool IsDeleted 
		{
			// Archived records count as deleted too, so the getter can return true after IsDeleted
			// was set to false; the setter only touches the deleted flag.
			get{return (record.IsDeleted || record.IsArchived);}
			set{record.IsDeleted = value;}
		}

		/// <summary>
		/// Gets or Sets the properties of the record indicating whether it is dirty or not
		/// </summary>
		public bool IsDirty 
		{
			get{return record.IsDirty;}
			set{record.IsDirty = value;}
		}
		/// <summary>
		/// Gets or sets the palm record
		/// </summary>
		public PDDateBookDbHHRecord2 PalmRecord
		{
			get{return record;}
			set{record = value;}
		}
		/// <summary>
		/// Gets or sets the amount of time at which the system start to give an alarm 
		/// for this record
		/// </summary>
		public int AlarmAdvanceTime
		{
			get{return record.AlarmAdvanceTime;}
			set{record.AlarmAdvanceTime = value;}
		}
		/// <summary>
		/// Gets or sets the units used to measure the time in which the system will alarm for
		/// this record
		/// </summary>
		public EPDAlarmAdvTimeUnits AlarmAdvanceUnits
		{
			get{return record.AlarmAdvanceUnits;}
			set{record.AlarmAdvanceUnits = value;}
		}
		/// <summary>
		/// Gets or sets the days a record repeats; used when this records repeats weekly
		/// </summary>
		public short DaysMaskForWeeklyRepeat
		{
			get{return record.DaysMaskForWeeklyRepeat;}
			set{record.DaysMaskForWeeklyRepeat = value;}
		}
		/// <summary>
		/// Gets or sets the description of this record
		/// </summary>
		public string Description
		{
			get{return record.Description;}
			set{record.Description = value;}
		}
		/// <summary>
		/// Gets or sets the time this record ends
		/// </summary>
		public DateTime EndTime
		{
			get{return record.EndTime;}
			set{record.EndTime = value;}
		}
		/// <summary>
		/// Gets or sets the index of this record
		/// </summary>
		public int Index
		{
			get{return record.Index;}
			set{record.Index = value;}
		}
		/// <summary>
		/// Indicate whether this record is an alarm
		/// </summary>
		public bool IsAlarmSet
		{
			get{return record.IsAlarmSet;}
			set{record.IsAlarmSet = value;}
		}
		/// <summary>
		/// Indicates whether a record is archived
		/// </summary>
		public bool IsArchived
		{
			get{return record.IsArchived;}
			set{record.IsArchived = value;}
		}
		/// <summary>
		///  Indicate whether the event in this record occurs at a specific time
		/// </summary>
		public bool IsEventNotTimed
		{
			get{return record.IsEventNotTimed;}
			set{record.IsEventNotTimed = value;}
		}
		/// <summary>
		/// Indicates whether a record repeats
		/// </summary>
		public bool IsEventRepeatable
		{
			get{return record.IsEventRepeatable;}
			set{record.IsEventRepeatable = value;}
		}
		/// <summary>
		/// indicates whether a record is private
		/// </summary>
		public bool IsPrivate
		{
			get{return record.IsPrivate;}
			set{record.IsPrivate = value;}
		}
		/// <summary>
		/// Gets or sets the notes for this record
		/// </summary>
		public string Notes
		{
			get{return record.Notes;}
			set{record.Notes = value;}
		}
		/// <summary>
		/// Gets or sets the day the record repeats; used with monthly repeating records
		/// </summary>
		public EPDDayIndex RepeatDay
		{
			get{return record.RepeatDay;}
			set{record.RepeatDay = value;}
		}
		/// <summary>
		/// Gets or sets the end date of repeat
		/// </summary>
		public DateTime RepeatEndDate
		{
			get{return record.RepeatEndDate;}
			set{record.RepeatEndDate = value;}
		}
		/// <summary>
		/// Gets or sets the frequency at which this record repeats; every x time units
		/// the record appears
		/// </summary>
		public short RepeatFrequency
		{
			get{return record.RepeatFrequency;}
			set{record.RepeatFrequency = value;}
		}
		/// <summary>
		/// Gets or sets the the unit of time the record repeats
		/// </summary>
		public EPDRepeatType RepeatType
		{
			get{return record.RepeatType;}
			set{record.RepeatType = value;}
		}
		/// <summary>
		/// Gets or sets the time this record starts on the Palm
		/// </summary>
		public DateTime StartTime
		{
			get{return record.StartTime;}
			set{record.StartTime = value;}
		}
		/// <summary>
		/// Gets or sets the week index used for Monthly Repeat By Day
		/// </summary>
		public EPDWeekIndex WeekIndexForMonthlyRepeatByDay
		{
			get{return record.WeekIndexForMonthlyRepeatByDay;}
			set{record.WeekIndexForMonthlyRepeatByDay = value;}
		}
		/// <summary>
		/// Default ctor
		/// </summary>
		public DateBookRec()
		{
			// Both the utility and an empty record are created here, so a new DateBookRec can be
			// filled in before any handheld record is assigned.
			utility = new PDUtilityClass(); 
			record = new PDDateBookDbHHRecord2Class(); 
		}
		/// <summary>
		/// Gets the exceptions on a record as an array
		/// </summary>
		/// <returns> The an array of exceptions</returns>
		public DateTime[] GetExceptionDates()
		{
			// The handheld returns the exception dates as an untyped object, and this cast assumes
			// it is a DateTime array.
			return (DateTime[])record.GetExceptionDates();
		}

		public void SetExceptionDates(ArrayList exceptions)
		{	
			// The ArrayList must hold only DateTime values; ToArray throws InvalidCastException on
			// any other element type.
			DateTime[] dt = (DateTime[]) exceptions.ToArray(typeof(DateTime));
			// The handheld interface takes the array by reference as a plain object, so it is
			// boxed into a local before the call.
			object o = dt;
			record.SetExceptionDates(ref o);
		}

		public void SetExceptionDates(DateTime[] exceptions)
		{	
			object o = exceptions;
			record.SetExceptionDates(ref o);
		}

	

	}
}
