/*
 * Converts calendar data between the application's model (recurrence frequencies, day specs, alarm
 * display units, exemptions) and the Palm-side enums and values from PDStandardLib. Every member
 * is static, and the private constructor stops instances from being made. Most methods are paired
 * translations, one for each direction. Others pack weekdays into a bit mask and unpack them, turn
 * Palm week indexes into day-spec modifiers and back, and do date arithmetic for end dates and
 * month/day counts. The only shared state is the pair of static date bounds, which are read
 * through MinTime and MaxTime and applied by CheckTime.
 */
using System;
using System.Collections;
using PDStandardLib;
using Renrero.Shared.CalendarBeans.Recurrence;
using Renrero.Shared.CalendarBeans.Reminders;
using Renrero.Shared.Diagnostics;


namespace Renrero.Shared.CalendarBeans.SyncCals {
public class PalmConvert
{
	// workday 1/1/1970
	// Pilot date don't exceed 04/02/061 
	// Represents max Pilot date in lower words 3209, and upper words zero, 
	// convert upper adding 65535 and adding lower result is 197839830
	private static DateTime minTime = new DateTime(1970, 1, 1);
	/// <summary>
	/// Together with minTime, this gives the inclusive range that CheckTime clamps to.
	/// </summary>
	private static DateTime maxTime = new DateTime(2031, 2, 4);

	public static DateTime MinTime
	{
		get
		{
			return minTime;
		}
	}

	public static DateTime MaxTime
	{
		get
		{
			return maxTime;
		}
	}

	// Make this class non creatable
	private PalmConvert()
	{
	}

	// Clamps the date to the range that Palm devices can store
    public static DateTime CheckTime(DateTime d)
    {
        // A date equal to either bound comes back unchanged. Example: 31 Dec 1969 becomes 1 Jan
        // 1970.
        if (d < MinTime)
        {
            return MinTime;
        }
        if (d > MaxTime)
        {
            return MaxTime;
        }

        return d;
    }

	public static EPDAlarmAdvTimeUnits DisplayTime2PalmAlarmTime(ICDisplayIntervalUnits unit)
	{
		// Months has no Palm counterpart, so it maps to epdDays and the interval count is not
		// rescaled. Values not listed also fall back to days.
		switch (unit)
		{
			case ICDisplayIntervalUnits.Days:
				return EPDAlarmAdvTimeUnits.epdDays;
			case ICDisplayIntervalUnits.Hours:
				return EPDAlarmAdvTimeUnits.epdHours;
			case ICDisplayIntervalUnits.Minutes:
				return EPDAlarmAdvTimeUnits.epdMinutes;
			case ICDisplayIntervalUnits.Months:
				return EPDAlarmAdvTimeUnits.epdDays;
		}

		return EPDAlarmAdvTimeUnits.epdDays;
	}

	public static ICDisplayIntervalUnits PalmAlarmTime2DisplayTime(EPDAlarmAdvTimeUnits unit)
	{
		// Any Palm unit not listed becomes Days.
		switch (unit)
		{
			case EPDAlarmAdvTimeUnits.epdDays:
				return ICDisplayIntervalUnits.Days;
			case EPDAlarmAdvTimeUnits.epdHours:
				return ICDisplayIntervalUnits.Hours;
			case EPDAlarmAdvTimeUnits.epdMinutes:
				return ICDisplayIntervalUnits.Minutes;
		}
		return ICDisplayIntervalUnits.Days;
	}

	public static ICRecurrence.Freq RepeatType2Freq(EPDRepeatType type)
	{
		// Both Palm monthly kinds collapse to Monthly, so the by-date or by-day choice is lost
		// here. Freq2RepeatType recovers it from the rule. Unlisted types give Unset.
		switch (type)
		{
			case EPDRepeatType.epdRepeatDaily:
				return ICRecurrence.Freq.Daily;
			case EPDRepeatType.epdRepeatWeekly:
				return ICRecurrence.Freq.Weekly;
			case EPDRepeatType.epdRepeatMonthlyByDate:
				return ICRecurrence.Freq.Monthly;
			case EPDRepeatType.epdRepeatMonthlyByDay:
				return ICRecurrence.Freq.Monthly;
			case EPDRepeatType.epdRepeatYearly:
				return ICRecurrence.Freq.Yearly;
		}
		return ICRecurrence.Freq.Unset;
	}

	public static EPDRepeatType Freq2RepeatType(ICRecurrence.Freq freq, ICRecurrence rule)
	{
		switch (freq)
		{
			case ICRecurrence.Freq.Daily:
				return EPDRepeatType.epdRepeatDaily;
			case ICRecurrence.Freq.Monthly:
				// The rule is only read in the Monthly case, so for other frequencies it is never
				// dereferenced.
				if (rule.IsDaySpecMonthly())
					return EPDRepeatType.epdRepeatMonthlyByDay;
				else
					return EPDRepeatType.epdRepeatMonthlyByDate;
			case ICRecurrence.Freq.Weekly:
				return EPDRepeatType.epdRepeatWeekly;
			case ICRecurrence.Freq.Yearly:
				return EPDRepeatType.epdRepeatYearly;
		}
		// Unset and any other frequency map to EPDRepeatType_Unknown.
		return EPDRepeatType.EPDRepeatType_Unknown;
	}

	public static EPDDayIndex DayOfWeek2PalmDay(System.DayOfWeek day)
	{
		switch (day)
		{
			case DayOfWeek.Monday:
				return EPDDayIndex.epdDayMonday;
			case DayOfWeek.Tuesday:
				return EPDDayIndex.epdDayTuesday;		
			case DayOfWeek.Wednesday:
				return EPDDayIndex.epdDayWednesday;
			case DayOfWeek.Thursday:
				return EPDDayIndex.epdDayThursday;
			case DayOfWeek.Friday:
				return EPDDayIndex.epdDayFriday;
			case DayOfWeek.Saturday:
				return EPDDayIndex.epdDaySaturday;
			case DayOfWeek.Sunday:
				return EPDDayIndex.epdDaySunday;
		}
		return EPDDayIndex.epdDaySunday;
	}

	public static DayOfWeek PalmDay2DayOfWeek(EPDDayIndex day)
	{
		switch (day)
		{
			case EPDDayIndex.epdDayMonday:
				return DayOfWeek.Monday;
			case EPDDayIndex.epdDayTuesday:
				return DayOfWeek.Tuesday;		
			case EPDDayIndex.epdDayWednesday:
				return DayOfWeek.Wednesday;
			case EPDDayIndex.epdDayThursday:
				return DayOfWeek.Thursday;
			case EPDDayIndex.epdDayFriday:
				return DayOfWeek.Friday;
			case EPDDayIndex.epdDaySaturday:
				return DayOfWeek.Saturday;
			case EPDDayIndex.epdDaySunday:
				return DayOfWeek.Sunday;
		}
		return DayOfWeek.Sunday;
	}

	/// <summary>
	/// Sunday sits in bit 0 through Saturday in bit 6. Bit 7 (0x80) marks every day.
	/// </summary>
	public enum dayMask
	{
		sunday = 0x01,
		monday = 0x02,
		tuesday = 0x04,
		wednesday = 0x08,
		thursday = 0x10,
		friday = 0x20,
		saturday = 0x40,
		all = 0x80
		}

	public static dayMask DayMask(System.DayOfWeek day)
	{
		switch (day)
		{
			case System.DayOfWeek.Sunday:
				return dayMask.sunday;
			case System.DayOfWeek.Monday:
				return dayMask.monday;
			case System.DayOfWeek.Tuesday:
				return dayMask.tuesday;
			case System.DayOfWeek.Wednesday:
				return dayMask.wednesday;
			case System.DayOfWeek.Thursday:
				return dayMask.thursday;
			case System.DayOfWeek.Friday:
				return dayMask.friday;
			case System.DayOfWeek.Saturday:
				return dayMask.saturday;
		}
		// Only a value outside the seven weekdays reaches this line. Its 'all' bit then reads back
		// in DaysMask2Days as every day.
		return PalmConvert.dayMask.all;
	}

	public static ArrayList DaysMask2Days(short weekMask)
	{
		ArrayList col = new ArrayList();
		Log.WriteLine(LogLevel.MESSAGE, " weekMask hexa = {0,1:x4}, deca = {1,2:d2} ", weekMask, weekMask);
		// When bit 0x80 is set, the other bits are ignored and all seven days are returned.
		// Otherwise days are added Sunday first, for example 0x22 gives Monday then Friday.
		if ((weekMask & (short) dayMask.all) == (short) dayMask.all)
		{
			// Each spec gets modifier 0, meaning a plain weekday with no week position.
			col.Add(new ICDaySpec(DayOfWeek.Sunday, 0));
			col.Add(new ICDaySpec(DayOfWeek.Monday, 0));
			col.Add(new ICDaySpec(DayOfWeek.Tuesday, 0));
			col.Add(new ICDaySpec(DayOfWeek.Wednesday, 0));
			col.Add(new ICDaySpec(DayOfWeek.Thursday, 0));
			col.Add(new ICDaySpec(DayOfWeek.Friday, 0));
			col.Add(new ICDaySpec(DayOfWeek.Saturday, 0));
		}
		else
		{
			if ((weekMask & (short) dayMask.sunday) == (short) dayMask.sunday)
				col.Add(new ICDaySpec(DayOfWeek.Sunday, 0));

			if ((weekMask & (short) dayMask.monday) == (short) dayMask.monday)
				col.Add(new ICDaySpec(DayOfWeek.Monday, 0));

			if ((weekMask & (short) dayMask.tuesday) == (short) dayMask.tuesday)
				col.Add(new ICDaySpec(DayOfWeek.Tuesday, 0));

			if ((weekMask & (short) dayMask.wednesday) == (short) dayMask.wednesday)
				col.Add(new ICDaySpec(DayOfWeek.Wednesday, 0));

			if ((weekMask & (short) dayMask.thursday) == (short) dayMask.thursday)
				col.Add(new ICDaySpec(DayOfWeek.Thursday, 0));

			if ((weekMask & (short) dayMask.friday) == (short) dayMask.friday)
				col.Add(new ICDaySpec(DayOfWeek.Friday, 0));

			if ((weekMask & (short) dayMask.saturday) == (short) dayMask.saturday)
				col.Add(new ICDaySpec(DayOfWeek.Saturday, 0));
		}
		return col;
	}

    public static void ConvertDaySpec4MonthlyByDay(ICDaySpec day, out EPDDayIndex repeatDay, out EPDWeekIndex week)
	{
		// Example: a Tuesday spec with modifier 2 gives week index 1 and epdDayTuesday.
		week = DaySpecModifier2WeekIndex(day.Modifier);
		repeatDay = DayOfWeek2PalmDay(day.Day);
	}

	public static short DaySpec2WeekMask( ICDaySpec[] days )
	{
		// A null array gives an empty mask.
		if( days == null )
		{
			return 0;
		}
		ushort weekMask = 0;
		foreach ( ICDaySpec dSpec in days )
		{
			// Month-positioned specs have no weekly bit, so they are skipped with a warning and do
			// not stop the loop.
			if ( dSpec.IsMonthly() )
			{
				Log.WriteLine ( LogLevel.WARNING ," cannot convert ICDaySpec to WeekMask if DaySpec has Monthly days ");
				continue;
			}
			// Bits are ORed, so duplicate days are harmless. Example: Monday and Wednesday give
			// 0x02 | 0x08 = 0x0A.
			weekMask |= (ushort)DayMask( dSpec.Day );
		}
		// d0 - Sunday, d1 -Monday , d2 - Tuesday etc
		return (short)weekMask;
	}

	public static int Months2Days( int numMonths , DateTime startTime )
	{
		DateTime result = new DateTime();
		result = startTime.AddMonths( numMonths );
		// The result depends on the start date because month lengths vary, and Abs keeps it
		// positive for negative counts. Example: one month from 31 Jan in a non-leap year lands on
		// 28 Feb, giving 28.
		return Math.Abs( result.Subtract( startTime ).Days );
	}
	
	public static int Days2Months( int numDays , DateTime startTime )
	{
		DateTime result = new DateTime();
		// Only calendar month boundaries count, not elapsed length, so 1 Jan plus 30 days gives 0.
		result = startTime.AddDays( (double) numDays );
		// The year and month fields are both compared. Example: 15 Dec plus 30 days
		// is 14 Jan, giving 12 + 1 - 12 = 1.
		return ( result.Year - startTime.Year ) * 12 + result.Month - startTime.Month;
	}

	// week -> 0 = 1st (or first week) ... 3 = fourth week, 
	//           4 and above is treated as "last week" 
	public static int WeekIndex2DaySpecModifier( EPDWeekIndex week )
	{
		// Example: index 2 gives modifier 3, and index 4 gives -1.
		int res = (int) week;
		if ( res < 4 )
		{
			return res +1;
		}
		return -1;
	}

	public static EPDWeekIndex DaySpecModifier2WeekIndex( int mod)
	{
		// Modifiers 1 to 4 become indexes 0 to 3. A value such as -1 or 5 becomes
		// EPDWeekIndex_Last.
		if ( mod > -1 && mod <= 4 )
		{
			return (EPDWeekIndex) (mod-=1);
		}
		return EPDWeekIndex.EPDWeekIndex_Last;
	}

	public static DateTime GetEndDate( DateTime startDate , ICRecurrence.Freq freq, int count)
	{
		switch ( freq )
		{
			case ICRecurrence.Freq.Daily:
				return startDate.AddDays( (double) count );
			case ICRecurrence.Freq.Weekly:
				// Example: a Wednesday start (DayValue 4) with count 2 ends 14 - 4 = 10 days
				// later.
				return startDate.AddDays( (double) ( (count * 7)-DayValue( startDate ) ) );
			case ICRecurrence.Freq.Monthly:
				return startDate.AddMonths( count );
			case ICRecurrence.Freq.Yearly:
				return startDate.AddYears( count );
			// Unset and other frequencies return the start date unchanged.
			default:
				return startDate;
		}
	}

	public static int DayValue( DateTime date )
	{
		// Numbering runs from Sunday as 1 to Saturday as 7. The default branch covers Saturday.
		switch( date.DayOfWeek )
		{
			case DayOfWeek.Sunday:
				return 1;
			case DayOfWeek.Monday:
				return 2;
			case DayOfWeek.Tuesday :
				return 3;
			case DayOfWeek.Wednesday :
				return 4;
			case DayOfWeek.Thursday :
				return 5;
			case DayOfWeek.Friday :
				return 6;
			default:
				return 7;
		}
	}

	public static ArrayList GetExemptionDates(ArrayList exemptions)
	{
		// Null input gives null, not an empty list. The typed foreach casts each element, so an
		// element that is not an Exemption throws InvalidCastException.
		if (exemptions != null)
		{
			ArrayList dates = new ArrayList();

			foreach (ICRecurrence.Exemption exempt in exemptions)
			{
				dates.Add(exempt.Date);
			}
			return dates;
		}

		return null;
	}

	public static int DayDifference( DateTime startTime , int monthDay )
	{
		int days = DateTime.DaysInMonth(startTime.Year , startTime.Month );
		// The check uses the start date's month. Example: monthDay 31 with an April start logs and
		// returns 0.
		if ( Math.Abs( monthDay )  > days )
		{
			Log.WriteLine( LogLevel.BROKEN , " the month day specified is larger than the number of days in the month ");
			return 0;
		}
		// A negative monthDay is counted from the month end, -1 being the last day. Example:
		// monthDay 20 with a start on the 5th gives 15.
		if ( monthDay < 0 )
		{
			// Example: in a 30-day month, -1 becomes 30, and a start on the 10th then gives 20.
			// The result is negative when the target day falls before the start day.
			monthDay = days + monthDay + 1;
		}
		return ( monthDay - startTime.Day );
	}	
}
}
