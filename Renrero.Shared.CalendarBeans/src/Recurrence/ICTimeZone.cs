using System;
using System.Data;

using System.Globalization;


using Renrero.Shared.CalendarBeans.DAO;

/**
 * This file describes a timezone (tz) as supported by the rreports tz database used for distributing C timezone library code.
 * We don't implement a full tz database, because most tasks are too complex, and many timezones are now out of date(ie Hawaii)
 */
namespace Renrero.Shared.CalendarBeans.Recurrence
{
	/// <summary>
	/// Description of Timezone, allows converting from Local to UTC, and back again.
	/// </summary>
	public class ICTimeZone
	{
        /// <summary>
        /// Refer to RFC 2445 Internet Calendaring and Scheduling Core Object Specification (iCalendar)
        /// The offsets are referenced from universal time +/- hours and mins
        /// </summary>      
        public class ZoneInfo
        {
            public int offsetFrom;
            public int offsetTo;
            public int offsetToHours;
            public int offsetToMinutes;

            public string name;
            public DateTime startDate;
            public ICRecurrence rule;

            /// <summary>
            /// This is included for storage.
            /// </summary>
            private Guid id = System.Guid.Empty;


            public ZoneInfo(DataRow row)
            {
                this.id = (Guid)row["zid"];
                this.name = (string)row["name"];
                this.offsetFrom = (short)row["zfrom"];
                this.offsetTo = (short)row["zto"];
                // Offsets are stored as signed HHMM integers, so -0530 is -530: hours come out as
                // -5 and minutes as -30, both with the offset's sign.
                this.offsetToHours = offsetTo / 100;
                this.offsetToMinutes = offsetTo % 100;

                this.startDate = (DateTime)row["date"];

                if (row["freq"] != null && row["freq"] != DBNull.Value)
                {
                    string freq = (string)row["freq"];
                    int interval = (short)row["interval"];
                    string byDay = (string)row["byday"];
                    string month = (string)row["bymonth"];
                    this.rule = new ICRecurrence(freq, interval, 0, DateTime.MinValue, byDay, null, month);
                }
                else
                {
                    this.rule = null;
                }
            }

            /// <summary>
            /// Create the record specifying a specific date and time change, or a DST change via constants.
            /// </summary>
            /// <param name="_id">The unique guid for this ZoneInfo</param>
            /// <param name="_name">Human readable Name</param>
            /// <param name="_from">Time difference in the format (+/-HHMM) before the changeover</param>
            /// <param name="_to">Time difference in the format (+/-HHMM) following the changeover</param>
            /// <param name="_start">The starting date of this event(not used for recurrence)</param>
            /// <param name="_freq">Frequency of recurrence (M,Y,W,D)</param>
            /// <param name="_interval">Frequency interval of recurrence</param>
            /// <param name="_byday">Day specification for month or year recurrence. This should be a comma delimited list. (1SU)is 1st sunday in month.</param>
            /// <param name="_bymonth">Month in which to apply the offset</param>
            public ZoneInfo(Guid _id, string _name, int _from, int _to, DateTime _start, string _freq, int _interval, string _byday, string _bymonth)
            {
                this.id = _id;
                this.name = _name;
                this.offsetFrom = _from;
                this.offsetTo = _to;
                this.offsetToHours = offsetTo / 100;
                this.offsetToMinutes = offsetTo % 100;
                this.startDate = _start;

                if (_freq != null)
                {
                    this.rule = new ICRecurrence(_freq, _interval, 0, DateTime.MinValue, _byday, null, _bymonth);
                }
                else
                {
                    this.rule = null;
                }
            }

            /// <summary>
            /// Create the record specifying a specific date and time change, or a DST change via constants.
            /// </summary>
            /// <param name="_id">The unique guid for this ZoneInfo</param>
            /// <param name="_name">Human readable Name</param>
            /// <param name="_from">Time difference in the format (+/-HHMM) before the changeover</param>
            /// <param name="_to">Time difference in the format (+/-HHMM) following the changeover</param>
            /// <param name="_start">The starting date of this event(not used for recurrence)</param>
            public ZoneInfo(Guid _id, string _name, int _from, int _to, DateTime _start)
                :
                this(_id, _name, _from, _to, _start, null, 0, null, null)
            {
            }



            /// <summary>
            /// Get the amount of time this zoneinfo changes in the year.
            /// </summary>
            public TimeSpan Delta
            {
                // Delta subtracts the HHMM values as plain integers, so 0100 minus 0000 gives 100,
                // which is one hour. Pairs that straddle a half-hour, such as 0130 minus 0045
                // giving 85, come out as 0 hours and 85 minutes, which TimeSpan normalises to
                // 1:25.
                get { int intsecs = (offsetTo - offsetFrom); int hours = intsecs / 100; int mins = Math.Abs(intsecs % 100); return new TimeSpan(hours, mins, 0); }
            }


            public Guid ID
            {
                get { return id; }
            }

            /// <summary>
            /// Get the local start time or recurrence for a year, given the year.
            /// </summary>
            /// <param name="year">The year for which to generate the local start date time</param>
            /// <returns>The local time on which this </returns>
            public DateTime GetStartDate(int year)
            {
                // This requires a recurrence rule; a ZoneInfo built without a frequency has a null
                // rule, and calling this on it throws.
                return this.rule.GetFirstDateInYear(startDate, year);
            }


            //Checks this time vs another zone
            public bool IsInEffectOn(DateTime time, ZoneInfo otherZI)
            {

                // Both zones must carry a rule, because the start dates of both changeovers are
                // computed for the same calendar year.
                DateTime thisDaylightStart = GetStartDate(time.Year); 
                DateTime otherDaylightStart = otherZI.GetStartDate(time.Year);     
             
                // A MinValue start means the rule yields no changeover in this year, so this zone
                // is treated as never in effect.
                if (thisDaylightStart == DateTime.MinValue)
                {
                    return false;
                }

                DateTime first,last;
                if (thisDaylightStart > otherDaylightStart)
                {
                    first = thisDaylightStart; last = otherDaylightStart;
                }
                else
                {
                    first = otherDaylightStart;  
                    last = thisDaylightStart;
                }

                // Between the earlier and the later changeover, the zone that starts later is
                // still not in effect, so the earlier one holds. Outside that window the
                // later-starting zone holds, which also covers the wrap past the year end in the
                // northern hemisphere.
                if (time >= last && time < first)
                    return thisDaylightStart == last;

                return thisDaylightStart == first;
            }



            /// <summary>
            /// Represent this info record, relative to a startdate as iCAL.
            /// </summary>
            /// <param name="iCal">The string Builder to represent the ICS data in</param>
            /// <param name="zone">The string Zone to compare (STANDARD or DAYLIGHT)</param>
            public void ToICal(System.Text.StringBuilder iCal, string zone)
            {
                iCal.AppendFormat("BEGIN:{0}\r\n", zone);
                iCal.AppendFormat("DTSTART:{0}\r\n", startDate.ToString("yyyyMMdd'T'HHmmss"));
                // The sign is written separately so that D4 pads the magnitude: -500 becomes -0500
                // and 100 becomes +0100.
                if (offsetFrom < 0)
                iCal.AppendFormat("TZOFFSETFROM:-{0:D4}\r\n", -offsetFrom);
                else
                iCal.AppendFormat("TZOFFSETFROM:+{0:D4}\r\n", offsetFrom);
                if (offsetTo < 0)
                iCal.AppendFormat("TZOFFSETTO:-{0:D4}\r\n", -offsetTo);
                else
                iCal.AppendFormat("TZOFFSETTO:+{0:D4}\r\n", offsetTo);
                iCal.AppendFormat("TZNAME:{0}\r\n", name);
                if (rule != null)
                {
                    // The recurrence is written relative to the same startDate used for DTSTART
                    // above.
                    rule.ToICal(iCal, startDate);
                }

                iCal.AppendFormat("END:{0}\r\n", zone);
            }
        }



		private int id = -1;

		private string tzid = null;
		private string licLoc = null;
        private ZoneInfo daylight = null;
        private ZoneInfo standard = null;

        /// <summary>
        /// These are cached per process. The attempted flags stop repeated loads when the first
        /// load returned null.
        /// </summary>
        private static ICTimeZone gmt = null;
        private static ICTimeZone local = null;

        private static bool attemptedGmtLoad = false;
        private static bool attemptedLocalLoad = false;

		/// <summary>
		/// Creation for Loading
		/// </summary>
        public ICTimeZone(int _llid, string _tzid, string _licLoc)
		{
			this.id = _llid;
			this.tzid = _tzid;
			this.licLoc = _licLoc;
		}

		public ICTimeZone(int _llid, string _tzid, string _licLoc, ZoneInfo _standard, ZoneInfo _daylight):this(_llid, _tzid, _licLoc)
		{
			this.standard = _standard;
			this.daylight = _daylight;
		}

        /// <summary>
        /// If we use recurrence, this needs to be a local to local conversion, only occasionally is a timezone converted to a local time.
        /// </summary>
        /// <param name="localTime">A time which is in the current locality, and needs conversion to GMT</param>
        /// <returns>The time that is input converted to GMT</returns>
		public DateTime ToUniversalTime(DateTime localTime)
		{
			// For a local time, the daylight test runs against the local wall clock, so times
			// close to a changeover are resolved using local dates.
			if(this.IsDaylight(localTime))
			{
				// Subtracting the target offset turns local time into UTC; for an offset of +0930
				// that means minus 9 hours and minus 30 minutes.
				return localTime.AddHours(-daylight.offsetToHours).AddMinutes(-daylight.offsetToMinutes);
			}
			else
			{
                return localTime.AddHours(-standard.offsetToHours).AddMinutes(-standard.offsetToMinutes);
			}
		}

        /// <summary>
        /// Convert from GMT time to local time
        /// </summary>
        /// <param name="universalTime">The time this appointment starts (GMT)</param>
        /// <returns>The time the appointment starts in the local time</returns>
		public DateTime ToLocalTime(DateTime universalTime)
        {

            // The daylight test here is given a UTC value, while the rule dates are local, so
            // results can be off by the offset around a changeover.
            if (this.IsDaylight(universalTime))
            {
                return universalTime.AddHours(daylight.offsetToHours).AddMinutes(daylight.offsetToMinutes);
            }
            else
            {
                return universalTime.AddHours(standard.offsetToHours).AddMinutes(standard.offsetToMinutes);
            }

        }
        public DateTime ToLocalTime(DateTime otherTime, ICTimeZone otherZone)
        {
            DateTime utcTime = otherZone.ToUniversalTime(otherTime);
            DateTime localTime = ToLocalTime(utcTime);
            return localTime;
        }

		/// <summary>
		/// Create a object compatible with the .NET DaylightTime object.
		/// </summary>
		/// <returns>A DaylightTime object</returns>
		public DaylightTime GetDaylightChanges(int year)
		{
			if(!this.HasDaylight())
			{
				//Get min date 
				return new DaylightTime(DateTime.MinValue, DateTime.MinValue, TimeSpan.Zero);
			}

			// Delta returns zero for years before the daylight rule began, although the start and
			// end dates are still computed.
			return new DaylightTime(this.DaylightStart(year), this.DaylightEnd(year), this.Delta(year));
		}

        public bool HasDaylight()
        {
            return !(daylight == null);
        }

		public DateTime DaylightStart(int year)
		{
			if(!this.HasDaylight())
			{
                return System.DateTime.MinValue;
			}

			return daylight.GetStartDate(year);
		}

		/**
	 * Determine when daylight savings ends for s given year, UTC value.
	 */
		public DateTime DaylightEnd(int year)
		{
			if(!this.HasDaylight() || standard == null)
			{
				return DateTime.MinValue;
			}

			return standard.GetStartDate(year);
		}

		/**
	 * Return the DST delta on a given year.
	 */
		public TimeSpan Delta(int year)
		{
			if(!this.HasDaylight() || standard == null || daylight.startDate.Year > year)
			{
                return System.TimeSpan.Zero;
            }
        
			return daylight.Delta;
		}

		/// <summary>
		/// Determine if this zone is in daylight savings for a certain date
		/// </summary>
		/// <param name="forDate">The date to test</param>
		/// <returns>True if this zone is in daylight, False otherwise</returns>
		public bool IsDaylight(DateTime forDate)
		{
			// With no daylight rule, the zone is always in standard time. With only a daylight
			// rule, it is always in daylight time.
			if(!this.HasDaylight() && standard == null)
			{
				return false; //In the case of GMT?
			}

			if(!this.HasDaylight() && standard != null)
			{
				return false;
			}

			if(this.HasDaylight() && standard == null)
			{
				return true;
			}


			return this.daylight.IsInEffectOn(forDate, standard);
		}

		public bool IsGMT()
		{
			// Instances loaded separately from the cached GMT are still recognised by their tzid.
			return this == gmt || this.tzid == "GMT";
		}


		public string Tzid
		{
			get { return this.tzid; }
		}

		public int ID
		{
			get { return this.id; }
		}

		public string LicLoc
		{
			get { return this.licLoc; }
		}

		public string ToICal()
		{
			System.Text.StringBuilder iCal = new System.Text.StringBuilder();
			ToICal(iCal);

			return iCal.ToString();
		}

		public void ToICal(System.Text.StringBuilder iCal)
		{
			iCal.AppendFormat("X-WR-TIMEZONE;VALUE=TEXT:{0}\r\n", licLoc);
		}

		public ZoneInfo Standard
		{
			set { standard = value; }
		}

		public ZoneInfo Daylight
		{
			set { daylight = value; }
		}

        public static ICTimeZone GMT
        {
            get { 
                if (!attemptedGmtLoad)
                {
                    // The cast assumes the DAO returns ICTimeZone or null for this key.
                    gmt = (ICTimeZone)TimeZoneDAO.Instance.Load("GMT");
                    attemptedGmtLoad = true;
                }
                return gmt; 
            }
        }

        public static ICTimeZone Local
        {
            get {
                if (!attemptedLocalLoad)
                {
                    local = (ICTimeZone)TimeZoneDAO.Instance.Load();
                    attemptedLocalLoad = true;
                }
                return local; }
        }

    }
}
