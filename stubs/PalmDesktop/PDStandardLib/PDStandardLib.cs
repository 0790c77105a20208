// Stand-in for Palm Desktop's COM library PDStandardLib (interop assembly Interop.PDStandardLib): the conduit
// description and the handheld's date-book and address records as plain values, with the enums the code names.
// No handheld or HotSync Manager stands behind it.
using System;

namespace PDStandardLib
{
	public enum EPDAlarmAdvTimeUnits { epdMinutes, epdHours, epdDays }
	public enum EPDDayIndex { epdDaySunday, epdDayMonday, epdDayTuesday, epdDayWednesday, epdDayThursday, epdDayFriday, epdDaySaturday }
	public enum EPDWeekIndex { EPDWeekIndex_First, EPDWeekIndex_Second, EPDWeekIndex_Third, EPDWeekIndex_Fourth, EPDWeekIndex_Last }
	public enum EPDRepeatType { EPDRepeatType_Unknown, epdRepeatDaily, epdRepeatWeekly, epdRepeatMonthlyByDay, epdRepeatMonthlyByDate, epdRepeatYearly }
	public enum EPDPhoneLabels { epdWork, epdHome, epdFax, epdOther, epdEmail, epdMain, epdPager, epdMobile }
	public enum ERemoveSetType { eRemoveDeleted, eRemoveAll }

	public class PDConduitInfo
	{
		public string COMClassID, DeskTopDataDirectory, DeskTopDataFile, DisplayName, FileName, HandHeldDB, JavaClassName, JavaClassPath;
		public int CreatorID, Priority;
	}
	public class PDConduitInfoClass : PDConduitInfo { }

	public class PDDateBookDbHHRecord2
	{
		public object UniqueId;
		public bool IsDeleted, IsArchived, IsDirty, IsAlarmSet, IsEventNotTimed, IsEventRepeatable, IsPrivate;
		public int AlarmAdvanceTime, Index;
		public EPDAlarmAdvTimeUnits AlarmAdvanceUnits;
		public short DaysMaskForWeeklyRepeat, RepeatFrequency;
		public string Description, Notes;
		public DateTime StartTime, EndTime, RepeatEndDate;
		public EPDDayIndex RepeatDay;
		public EPDRepeatType RepeatType;
		public EPDWeekIndex WeekIndexForMonthlyRepeatByDay;
		object exceptionDates = new DateTime[0];
		public object GetExceptionDates() { return exceptionDates; }
		public void SetExceptionDates(ref object dates) { exceptionDates = dates; }
	}
	public class PDDateBookDbHHRecord2Class : PDDateBookDbHHRecord2 { }

	public class PDAddressDbHHRecord
	{
		public object UniqueId;
		public string Address, City, Company, Country, Custom1, Custom2, Custom3, Custom4, FirstName, LastName, Notes,
			Phone1, Phone2, Phone3, Phone4, Phone5, State, Title, ZipCode;
		public EPDPhoneLabels PhoneLabel1, PhoneLabel2, PhoneLabel3, PhoneLabel4, PhoneLabel5;
		public bool IsPrivate, IsDirty, IsDeleted;
		public int CategoryId;
	}
}
