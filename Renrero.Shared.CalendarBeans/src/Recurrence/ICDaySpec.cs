namespace Renrero.Shared.CalendarBeans.Recurrence
{
	using System;

	/// <summary>
	/// ICDaySpec defines a day-of-week plus modifier, i.e.
	/// 2nd of the month, or every day.  This class is used
	/// by the ICRecurrence class.  This class approximately represents
	/// one line from the RecuranceInfo table, an older table that doesn't
	/// have it's own mini-object.
	/// </summary>
	public class ICDaySpec
	{
		private DayOfWeek day;
		private int modifier;

		public static ICDaySpec FirstSundayOfTheMonth()
		{
			return new ICDaySpec("1SU");
		}

		
		/// <summary>
		/// The day of week for this spec
		/// </summary>
		public System.DayOfWeek Day
		{
			get{ return day; }
		}
		
		/// <summary>
		/// Modifier for this day of the week, i.e.
		/// 0 for every day, 5 for the 5th of the month,
		/// -1 for the last of the month.
		/// </summary>
		public int Modifier
		{
			// The modifier can change after construction, which alters both Equals and ToString
			// for this instance.
			set{ modifier = value; }
			get { return modifier; }
		}

	    public bool IsModified()
	    {
	        return modifier != 0;
	    }
		
		/// <summary>
		/// <p>Constructor: defines day of the week with modifier</p>
		/// </summary>
		/// <param name="_day">The day of the week</param>
		/// <param name="_modifier">0 for every occurance, 5 for the
		/// 5th, -1 for the last</param>
		public ICDaySpec(DayOfWeek _day, int _modifier)
		{
			day = _day;
			modifier = _modifier;
		}
		
		/// <summary>
		/// <p>Constructor: defines simple day-of-week</p> 
		/// </summary>
		/// <param name="_day">The day of the week</param>
		public ICDaySpec(DayOfWeek _day)
		{
			day = _day;
			modifier = 0;
		}

		/// <summary>
		/// <p>Constructor: creates day spec from compressed string format.</p>
		/// <p>String format may be simple day code, i.e. "MO", "TH", etc.</p>
		/// <p>String format may be compound day code, i.e. "1MO" the first monday
		/// of the month, "-1FR" the last friday of the month</p>
		/// </summary>
		/// <param name="spec">The compressed string format of the day spec.</param>
		public ICDaySpec(string spec)
		{
			modifier = 0;
			// The last two characters are always the day code and anything before them is the
			// signed modifier, so "-1FR" splits into -1 and "FR". A spec shorter than two
			// characters throws on Substring, and a non-numeric prefix throws in Int32.Parse.
			if (spec.Length>2)
			{
				string mod = spec.Substring(0,spec.Length-2);
				modifier = Int32.Parse(mod);
			}
			day = GetDayOfWeek(spec.Substring(spec.Length-2));
		}

		/// <summary>
		/// <p>The Equals method compares instance of ICDaySpec, or comparesd
		/// to string representations created with ToString()</p>		
		public override bool Equals(object rhs) 
		{	if (rhs is ICDaySpec)
			{
				return this.day.Equals(((ICDaySpec)rhs).Day) &&
					this.modifier==((ICDaySpec)rhs).Modifier;
			}
			if (rhs is string)
				return this.ToString() == (string)rhs;
		    return false;
		}

		/// <summary>
		/// Is this day-of-week spec a monthly type spec, that is,
		/// does it have a non-zero modifier?
		/// </summary>
		/// <returns>true if this is a monthly spec (has a non-zero modifier)</returns>
		public bool IsMonthly()
		{
			if (modifier!=0) return true;
			return false;
		}

		/// <summary>
		/// <p>Define ICDaySpec as comma-delimeted strings for compression</p>
		///  <p>String format for simple day code is, i.e. "MO", "TH", etc.</p>
		/// <p>String format for compound day code, i.e. "1MO" the first monday
		/// of the month, "-1FR" the last friday of the month</p>
		/// </summary>
		/// <returns>Compressed string format for day spec.</returns>
		public override string ToString()
		{
			string res = "";
			// An every-week spec is written without a number, so ToString output parses back
			// through the string constructor to an equal spec.
			if (IsModified()) res += modifier;
			
			res += DayCode();
			return res;
		}

		/// <summary>
		/// The two-letter code for the day-of-week of this spec,
		/// i.e. "MO", "TU", "SA", etc.
		/// </summary>
		/// <returns>"SU","MO", etc.</returns>
		public string DayCode()
		{
			switch(day)
			{
				case DayOfWeek.Monday:
					return "MO";
				case DayOfWeek.Tuesday:
					return "TU";
				case DayOfWeek.Wednesday:
					return "WE";
				case DayOfWeek.Thursday:
					return "TH";
				case DayOfWeek.Friday:
					return "FR";
				case DayOfWeek.Saturday:
					return "SA";
				case DayOfWeek.Sunday:
					return "SU";
				default:
					// Reached only for values outside the seven defined DayOfWeek members.
					return "NA";
			}
		}
        public static DateTime GetMonthDayDate(int year, int month, int monthDay)
        {
            if (monthDay > 0)
            {
                return new DateTime(year, month, monthDay);
            }
            // count from the last day of the month
            int days = DateTime.DaysInMonth(year, month);
            // remember that monthDay is negative
            return new DateTime(year, month, days + monthDay + 1);
        }

        /// <summary>
        /// Get the DayOfWeek enumerated value for a day of week
        /// two letter code.
        /// </summary>
        /// <param name="dayCode">A two loetter day of week code, i.e. "SU","MO", etc.</param>
        /// <returns>The corresponding enumerated DayOfWeek value</returns>
        public static DayOfWeek GetDayOfWeek(string dayCode)
		{
			// Day codes are accepted in any letter case; output from DayCode is always upper case.
			string code = dayCode.ToUpper();
			if (code == "SU") return DayOfWeek.Sunday;
			if (code == "MO") return DayOfWeek.Monday;
			if (code == "TU") return DayOfWeek.Tuesday;
			if (code == "WE") return DayOfWeek.Wednesday;
			if (code == "TH") return DayOfWeek.Thursday;
			if (code == "FR") return DayOfWeek.Friday;
			if (code == "SA") return DayOfWeek.Saturday;
			throw new Exception("Illegal day-of-week code: "+dayCode);
		}

		/// <summary>
		/// Given a compressed string of comma-delimeted day specs, create an array
		/// of ICDaySpec objects.
		/// </summary>
		/// <param name="daySpecs">The csv list of day specs</param>
		/// <returns>The array of same</returns>
		public static ICDaySpec[] ParseDaySpecList(string daySpecs)
		{
			// An empty list yields null rather than an empty array, so callers must check for
			// null.
			if (daySpecs.Length==0) return null;
			string[] systemDaySpecs = daySpecs.Split(',');
			ICDaySpec[] res = new ICDaySpec[systemDaySpecs.Length];
			for(int ct=0;ct<systemDaySpecs.Length;ct++)
			{
				// Trim lets entries have spaces after the commas, as in "MO, 1FR".
				res[ct] = new ICDaySpec(systemDaySpecs[ct].Trim());
			}
			return res;
		}

		/// <summary>
		/// Parse a csv list of int's into an array of int
		/// </summary>
		/// <param name="intList">String list of ints, i.e. "5,3,10,2"</param>
		/// <returns>Corresponding array</returns>
		public static int[] ParseIntList(string intList)
		{
			// An empty list yields null rather than an empty array.
			if (intList.Length==0) return null;
			string[] systemIntList = intList.Split(',');
			int[] res = new int[systemIntList.Length];
			for(int ct=0;ct<systemIntList.Length;ct++)
			{
				// Entries are not trimmed here, and Int32.Parse throws on any entry it cannot
				// read.
				res[ct] = Int32.Parse(systemIntList[ct]);
			}
			return res;
		}

		/// <summary>
		/// Get the date for the modifier within a year and month
		/// </summary>
		/// <param name="year">The year</param>
		/// <param name="month">The month</param>
		/// <returns>The day of the month within specified year and month
		/// that meets the modifier and day-of-week specification</returns>
		public DateTime GetDateForModifier(int year, int month)
		{
			int mod = modifier;
			int value = -1;
			// An every-week spec (modifier 0) resolves to the first match of the month here.
			if(modifier == 0) mod = 1;
			int daysInMonth = DateTime.DaysInMonth(year, month);
			if (mod > 0)
			{
				int firstMatch = getFirstMatchOfMonth(year,month);
				// Nth match is the first match plus whole weeks. For modifier 3 with the first
				// match on the 4th, this gives (3-1)*7 + 4 = 18.
				value = (mod-1)*7+firstMatch;
			}
			else
			{
				int lastMatch = getLastMatchOfMonth(year,month);
			    // Counts back from the last match. For -1 it is the last match itself; for -2 with
			    // the last Friday on the 29th it gives 29 + (-1)*7 = 22.
			    value = lastMatch + (mod + 1)*7;
			}
			// A 5th or -5th occurrence does not exist in every month, so this throws rather than
			// rolling into a neighbouring month.
			if (value<1 || value > daysInMonth)
			{
				throw new Exception("Bad Date recurance modifier: "+
					modifier+" Day of week: "+day);
			}
			return new DateTime(year,month,value);
		}
		
		/// <summary>
		/// Given a year and month, get all dates (as a DateSet) that meet the
		/// day spec, i.e. the 1st friday, the last Wednesday, etc.
		/// </summary>
		/// <param name="year">The year</param>
		/// <param name="month">The month</param>
		/// <returns>Succinct container (DateSet) of dates within
		/// the month that match the daySpec (i.e. the 3rd Sunday of the month</returns>
		public DateSet GetDates(int year, int month)
		{
			// Passing the month's first match as startDate makes every match in the month eligible
			// at interval 1.
			return GetDates(new System.DateTime(year,month,
				getFirstMatchOfMonth(year,month)),
				year,month,1);
		}
		
		/// <summary>
		/// Given a start date, year, and month, get all dates (as a DateSet) that meet the
		/// day spec, i.e. the 1st friday, the last Wednesday, etc. <p>After adjusting for the
		/// start date, so that you don't get earlier days than the start date.
		/// </summary>
		/// <param name="startDate">The starting date, so we don't give dates prior to
		/// this date</param>
		/// <param name="year">The year to get this from</param>
		/// <param name="month">The month of the year to get from</param>
		/// <param name="interval">Integral interval, i.e. interval of 2 weeks.</param>
		/// <returns>Succinct representation of all days in the year that meet the criteria</returns>
		public DateSet GetDates(DateTime startDate,int year,int month, int interval)
		{
			DateSet res = new DateSet();
			if (IsModified())
			{
				// adjust the interval for the month
				int monthMarker = (12*startDate.Year)+startDate.Month;
				int date = (12*year)+month;
				// Month offset of the requested month from the start month. It must be a multiple
				// of the interval for the month to produce its date; for a start in January with
				// interval 3, April (offset 3) qualifies.
				int adjInterval = date - monthMarker;
				if (adjInterval<0) return res; // only add to dates in the future
				
				// if the interval is acceptable, add the date
				if (adjInterval % interval==0)
				{
					res.Add(GetDateForModifier(year,month));
				}
			}
			else
			{
				int daysInMonth = DateTime.DaysInMonth(year,month);
				// Weekly matches are phased from the first matching weekday on or after startDate,
				// so the interval counts from there and not from the month start.
				DateTime matchOnOrAfter =getMatchOnOrAfter(startDate);
				
				// Starting at the first match of the month skips days that can never match. The
				// loop still steps one day at a time, and the offset test filters the rest.
				for(int day = getFirstMatchOfMonth(year,month);day<=daysInMonth;day++)
				{
					DateTime test = new DateTime(year,month,day);
					if (test>=startDate)
					{
						// Days from the phase anchor; only multiples of 7 are this spec's weekday.
						// With interval 2, an offset of 14 days (2 weeks) is kept and 7 is
						// dropped.
						int daysOffset = (test-matchOnOrAfter).Days;
						if (daysOffset % 7 == 0)
						{
							int weeksBetween = daysOffset/7;
							if (weeksBetween % interval == 0)
							{
								res.Add(test);
							}
						}
					}
				}
			}
			return res;
		}
		
		/// <summary>
		/// Given a year, get one day spec that defines a long list of dates.
		/// </summary>
		/// <param name="year">The year to get dates within</param>
		/// <returns>Container (DateSet) of all dates within the year
		/// that meet the day-of-week criteria of this day spec.</returns>
		public DateSet GetDates(int year)
		{
			DateSet res = new DateSet();
			for(int month=1;month<=12;month++)
			{
				res.Add(GetDates(year,month));
			}
			return res;
		}

		/// <summary>
		/// Determine the number of applicable dates in the interval from date1 to
		/// date2; applicable dates meet the criteria of the day-of-the-week or
		/// modifier and dow combination of this DaySpec.  If the modifier is
		/// relative to the end of the month (-1, i.e. last of the month), then
		/// if the first or last of a month is not within the interval, it will
		/// NOT be counted as an occurance.  For example:
		/// <p>Interval start date: April 29 1999 to May 20 1999, last day of month is a Monday, 
		/// count is 0 because start date and end date are not within it.</p>
		/// <p>Interval start date: April 28 1999 to May 20 1999, last day of month is a Monday, 
		/// count is 0 because original end date is not within it.</p>
		/// <p>Interval start date: May 26 1999 to May 27 1999, last day of month is
		/// Monday, count is 0 because start date is not within it.</p>
		/// <p>Interval start date: April 25 1999 to May 17 1999, last day of month is a Monday, 
		/// count is 1</p>
		/// <p>Interval start date: May 1 1999 to June 30 1999, last day of month is a Monday, 
		/// count is 2.</p>
		/// <p>Similar rules for a positive modifier, i.e. if the 1st day of the month is a Monday, and
		/// the 1st day of the month is NOT in the interval, there will be no count.</p>
		/// </summary>
		/// <param name="date1">Interval start date</param>
		/// <param name="date2">Interval end date</param>
		/// <returns>The number of applicable dates on or after date1, on or before date2</returns>
		public int NumberOfDatesBetween(DateTime date1, DateTime date2)
		{
			return NumberOfDatesBetween(date1,date2,1);
		}

		/// <summary>
		/// <p>Determine the number of applicable dates in the interval from date1 to
		/// date2; applicable dates meet the criteria of the day-of-the-week or
		/// modifier and dow combination of this DaySpec.  If the modifier is
		/// relative to the end of the month (-1, i.e. last of the month), then
		/// if the first or last of a month is not within the interval, it will
		/// NOT be counted as an occurance.</p>
		/// <p>For example:</p>
		/// <p>Interval start date: April 29 1999 to May 20 1999, last day of month is a Monday, 
		/// count is 0 because start date and end date are not within it.</p>
		/// <p>Interval start date: April 28 1999 to May 20 1999, last day of month is a Monday, 
		/// count is 0 because original end date is not within it.</p>
		/// <p>Interval start date: May 26 1999 to May 27 1999, last day of month is
		/// Monday, count is 0 because start date is not within it.</p>
		/// <p>Interval start date: April 25 1999 to May 17 1999, last day of month is a Monday, 
		/// count is 1</p>
		/// <p>Interval start date: May 1 1999 to June 30 1999, last day of month is a Monday, 
		/// count is 2.</p>
		/// <p>Similar rules for a positive modifier, i.e. if the 1st day of the month is a Monday, and
		/// the 1st day of the month is NOT in the interval, there will be no count.</p>
		/// </summary>
		/// <param name="date1">Interval start date</param>
		/// <param name="date2">Interval end date</param>
		/// <param name="interval">Intgral interval for dates, i.e. 2 = every other week</param>
		/// <returns>The number of applicable dates on or after date1, on or before date2</returns>
		public int NumberOfDatesBetween(DateTime date1, DateTime date2, int interval)
		{
			if (IsModified())
			{
				// adjust for month
				int monthMarker = (12*date1.Year)+date1.Month;
				int date = (12*date2.Year)+date2.Month;
				// Whole calendar months between the two dates, from year*12+month. For Jan 2000 to
				// Mar 2000 it is 2, and with interval 2 that gives 2/2+1 = 2 candidate months.
				int dateMonthDiff = date - monthMarker;
				// date2 in an earlier month than date1 yields no occurrences.
				if (dateMonthDiff<0) return 0; // quick out
				
				// count months, accounting for interval
				int monthsBetween = dateMonthDiff / interval;
				monthsBetween += 1;
				
				// subtract out values that fall outside the window
				DateTime startDateDate = GetDateForModifier(date1.Year,date1.Month);
				DateTime endDateDate = GetDateForModifier(date2.Year,date2.Month);
				// Drop the first month when its occurrence falls before date1 or after date2.
				if (date1 > startDateDate || date2 < startDateDate)
				{
					monthsBetween = monthsBetween-1;
				}
				// Drop the last month when its occurrence falls after date2, but only if that
				// month is on the interval and differs from the first month, so a single month is
				// never subtracted twice.
				if (date2 < endDateDate && (dateMonthDiff % interval == 0) && (dateMonthDiff>0))
					monthsBetween = monthsBetween-1;
				return monthsBetween;
			}
			else // simple day-of-week calc
			{
				int daysBetween = (date2-date1).Days;
				if (daysBetween<0) return 0;

				int startDateDayOfWeekCode = (int)date1.DayOfWeek;
                int endDateDayOfWeekCode = (int)date2.DayOfWeek;
                int dayOfWeekOfCount = (int)day;
				
				// Only full weeks are divided by the interval; the leftover partial week is judged
				// by the weekday test below.
				int weeksBetween = daysBetween/7/interval;
				
				// Weekday distance from date1 forward to date2, kept in 0..6 by adding 7 before
				// the modulo. For Monday (1) to Wednesday (3) it is 2.
				int startToEndDiff = (endDateDayOfWeekCode+7-startDateDayOfWeekCode)%7;
				// Weekday distance from date1 forward to this spec's day. If it is no larger than
				// the distance to date2, the partial week holds one more match. For Tuesday (2)
				// from Monday it is 1, so a match is added.
				int startToDayOfWeek = (dayOfWeekOfCount+7-startDateDayOfWeekCode)%7;
				
				if (startToDayOfWeek<=startToEndDiff)
				{
					weeksBetween++;
				}
				return weeksBetween;
			}
		}
		
		private int getLastMatchOfMonth(int year, int month)
		{
			int daysInMonth = System.DateTime.DaysInMonth(year,month);
			DateTime lastOfMonth = new DateTime(year,month,daysInMonth);
			DayOfWeek current = lastOfMonth.DayOfWeek;
			int onDay = daysInMonth;

		    while (current != day)
		    {
		        onDay--;
		        // Steps back one weekday. Adding 7 keeps the modulo operand non-negative, so
		        // Sunday (0) wraps to Saturday (6).
		        current = (DayOfWeek)((((int)current)+7-1) % 7);
		    }
            return onDay;
		}

		private int getFirstMatchOfMonth(int year, int month)
		{
			DateTime firstOfMonth = new DateTime(year,month,1);
			DayOfWeek current = firstOfMonth.DayOfWeek;
			int onDay = 1;
						
			while (current != day)
			{
				onDay++;
				// Steps forward one weekday, wrapping Saturday (6) to Sunday (0). The loop ends
				// within six steps because every weekday occurs in the first seven days.
				current = (DayOfWeek) ( (((int)current)+1)%7 );
			}
            return onDay;
		}

		private DateTime getMatchOnOrAfter(DateTime startDate)
		{
		    DateTime current = startDate;
            // Returns startDate itself when it already falls on this spec's day.
            while (current.DayOfWeek != day)
            {
                current = current.AddDays(1);
            }
            return current;
		}
		
	}
}
