/*
 * Models one recurrence rule (frequency, interval, count, end date, weekday, month-day and month
 * lists, plus excluded dates) and turns it into concrete dates or into RRULE and EXDATE text. Date
 * expansion always runs one calendar month at a time: the public GetDates overloads call
 * basicGetDates, which rejects months outside the start and until range and then picks one
 * generator per frequency. Each generator works out how many occurrences fell before the month, so
 * the count limit can apply, and then filters by until, by start and by exemptions. Every mutator
 * that changes a value sets dirty.All on the shared SynchroniseRequired object, which the IDirty
 * properties expose. Removing exemptions goes through CalendarDAO as well as the in-memory list.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using Renrero.Shared.CalendarBeans.DAO;

namespace Renrero.Shared.CalendarBeans.Recurrence
{
    /// <summary>
    /// Represents an iCalendar Recurrence Rule -- RFC-2445 RECUR
    /// </summary>
    public class ICRecurrence : Synchronize.IDirty
    {
        /// <summary>
        /// maximum number of weeks that a recurring event can recur if DSpec is not specified
        /// </summary>
        public const int MAX_WEEKS = 8;

        /// <summary>
        /// An excluded date for the recurrence, with the identifier it is stored under; Guid.Empty
        /// when none was given.
        /// </summary>
        public class Exemption
        {
            public Guid ID;
            public DateTime Date;

            public Exemption() : this(Guid.Empty, DateTime.MinValue) { }

            public Exemption(DateTime date) : this(Guid.Empty, date) { }

            public Exemption(Guid id, DateTime date)
            {
                ID = id;
                // Only the date part is kept, so IsInExemptionList and DeleteExemption match on
                // whole days and any time of day in the argument is dropped.
                Date = date.Date;
            }

            /// <summary>
            /// Wraps each date in a new Exemption with an empty ID; a null array gives an empty
            /// list rather than null, so the result can be assigned to Exemptions directly.
            /// </summary>
            public static ArrayList ExemptionList(DateTime[] dates)
            {
                if (dates == null)
                {
                    return new ArrayList();
                }

                ArrayList exemptions = new ArrayList();
                foreach (DateTime date in dates)
                {
                    exemptions.Add(new Exemption(date));
                }

                return exemptions;
            }
        }

        /// <summary>
        /// Frequency of recurrence
        /// </summary>
        public enum Freq
        {
            /// <summary>
            /// Doesn't recur
            /// </summary>
            Unset = 1,
            /// <summary>
            /// Recurs every day
            /// </summary>
            Daily = 2,
            /// <summary>
            /// Recurs every week
            /// </summary>
            Weekly = 3,
            /// <summary>
            /// Recurs every month
            /// </summary>
            Monthly = 4,
            /// <summary>
            /// Recurs every year
            /// </summary>
            Yearly = 5,
        }

        /// <summary>
        /// Frequency of the event
        /// </summary>
        private Freq freq = Freq.Unset;

        /// <summary>
        /// Number of units between occurences
        /// </summary>
        private int interval = 1;

        /// <summary>
        /// Number of recurrences
        /// </summary>
        private int count = 0;

        /// <summary>
        /// Date on which the the recurrence stops
        /// </summary>
        private DateTime until = DateTime.MinValue;

        /// <summary>
        /// Specifies which days the recurrence occurs
        /// </summary>
        private ICDaySpec[] daySpecs = null;

        /// <summary>
        /// Specifies which days of the month the recurrence occurs
        /// </summary>
        private int[] dayMonthSpecs = null;

        /// <summary>
        /// Specifies which months the recurrence occurs
        /// </summary>
        private int[] monthSpecs = null;

        /// <summary>
        /// Dates which the event doesn't occur
        /// </summary>
        private ArrayList exemptions = new ArrayList();

        /// <summary>
        /// database changed dirty flag
        /// </summary>
        private Synchronize.SynchroniseRequired dirty = new Synchronize.SynchroniseRequired();

        /// <summary>
        /// Does the object have a recurrence.
        /// </summary>
        /// <value>True or False</value>
        public bool Recurs
        {
            // Unset is the only non-recurring value; the parameterless constructor and Reset leave
            // freq there, so both give a rule that does not recur.
            get { return freq != Freq.Unset; }
        }

        /// <summary>
        /// The frequency of recurrence
        /// </summary>
        public Freq Frequency
        {
            get
            {
                return freq;
            }
            set
            {
                // The All flag is raised only when the value really changes, so writing back the
                // current value does not force a resynchronise; the other scalar setters follow
                // the same pattern.
                if (freq != value)
                {
                    freq = value;
                    dirty.All = true;
                }
            }
        }

        /// <summary>
        /// Number of occurrences of the event
        /// </summary>
        public int Duration
        {
            // A count of 0 means no occurrence limit; every generator applies the count only when
            // it is greater than zero.
            get { return count; }
            set
            {
                if (count != value)
                {
                    count = value;
                    dirty.All = true;
                }
            }
        }

        /// <summary>
        /// The intervals in Frequency in between occurrences
        /// </summary>
        public int Interval
        {
            get { return interval; }
            set
            {
                if (interval != value)
                {
                    interval = value;
                    dirty.All = true;
                }
            }
        }

        /// <summary>
        /// True if and only if there is a specified end date
        /// </summary>
        public bool HasEndDate
        {
            get
            {
                // DateTime.MinValue marks "no end date"; the constructors, Reset, the generators
                // and ToICal all test against it.
                if (!until.Equals(DateTime.MinValue))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// The ending date of the recurrence, if any
        /// </summary>
        public DateTime EndingOn
        {
            get { return until; }
            set
            {
                // Unlike the constructors, which truncate with .Date, this setter stores the value
                // as given, and the generators compare dates against it including its time of day.
                if (until != value)
                {
                    until = value;
                    dirty.All = true;
                }
            }
        }

        /// <summary>
        /// Specification of days on which the recurrence occurs
        /// </summary>
        public ICDaySpec[] Days
        {
            get { return daySpecs; }
            set
            {
                // The comparison is by reference, so assigning a new array with the same contents
                // still marks the object dirty; Update compares contents instead.
                if (daySpecs != value)
                {
                    daySpecs = value;
                    dirty.All = true;
                }
            }
        }

        /// <summary>
        /// Specification of days of the month on which the recurrence occurs
        /// </summary>
        public int[] MonthDays
        {
            get { return dayMonthSpecs; }
            set
            {
                if (dayMonthSpecs != value)
                {
                    dayMonthSpecs = value;
                    dirty.All = true;
                }
            }
        }

        /// <summary>
        /// Specification of month of the year on which the recurrence occurs
        /// </summary>
        public int[] Months
        {
            get { return monthSpecs; }
            set
            {
                if (monthSpecs != value)
                {
                    monthSpecs = value;
                    dirty.All = true;
                }
            }
        }

        /// <summary>
        /// Exceptions and dates to remember when iCal file created
        /// </summary>
        public ArrayList Exemptions
        {
            get { return exemptions; }
            set
            {
                // Stores the caller's list itself and marks dirty even when the same list is
                // passed again; later changes made through the caller's reference do not raise the
                // flag.
                exemptions = value;
                dirty.All = true;
            }
        }

        /// <summary>
        /// Adds an exemption with an empty ID; nothing checks for an existing entry on the same
        /// date, so several entries can share one date.
        /// </summary>
        public void AddExemption(DateTime exemption)
        {
            exemptions.Add(new Exemption(exemption));
            dirty.All = true;
        }

        /// <summary>
        /// Check if a date is in the exemption list
        /// </summary>
        /// <param name="d">d - Date to check</param>
        /// <returns></returns>
        public bool IsInExemptionList(DateTime d)
        {
            // The comparison is exact, so d must have no time part to match, because Exemption
            // keeps only the date.
            foreach (Exemption exemption in exemptions)
            {
                if (d == exemption.Date)
                {
                    return true;
                }
            }

            return false;
        }

        public void AddExemption(Guid id, DateTime exemption)
        {
            exemptions.Add(new Exemption(id, exemption));
            dirty.All = true;
        }

        public void ClearExemptions()
        {
            // Each exemption is passed to CalendarDAO.Instance.Delete before the list is emptied,
            // so stored copies are removed too; Reset, by contrast, only replaces the in-memory
            // list.
            foreach (Exemption exemption in exemptions)
            {
                CalendarDAO.Instance.Delete(exemption);
            }

            exemptions.Clear();
            dirty.All = true;
        }

        public void DeleteExemption(DateTime exemption)
        {
            foreach (Exemption e in exemptions)
            {
                // Only the first exemption on that date is removed. The break straight after
                // Remove is needed because moving a foreach over an ArrayList on after changing
                // the list makes its enumerator throw InvalidOperationException.
                if (e.Date == exemption)
                {
                    CalendarDAO.Instance.Delete(e);
                    exemptions.Remove(e);
                    break;
                }
            }

            // The object is marked dirty even when no exemption matched.
            dirty.All = true;
        }

        /// <summary>
        /// Delete an exemption
        /// </summary>
        /// <param name="exemption">Exemption to remove</param>
        public void DeleteExemption(Exemption exemption)
        {
            // The DAO delete and the list removal run whether or not the exemption is in this
            // list; ArrayList.Remove does nothing for an absent item.
            CalendarDAO.Instance.Delete(exemption);
            exemptions.Remove(exemption);
            dirty.All = true;
        }

        /// <summary>
        /// Database, Web and Palm forward straight to the shared SynchroniseRequired object; All
        /// adds an unchanged-value check before writing.
        /// </summary>
        public bool Database
        {
            get { return dirty.Database; }
            set { dirty.Database = value; }
        }

        public bool All
        {
            get { return dirty.All; }
            set
            {
                if (dirty.All != value)
                {
                    dirty.All = value;
                }
            }
        }

        public bool Web
        {
            get { return dirty.Web; }
            set { dirty.Web = value; }
        }

        public bool Palm
        {
            get { return dirty.Palm; }
            set { dirty.Palm = value; }
        }

        public Synchronize.SynchroniseRequired Dirty
        {
            get { return dirty; }
        }

        /// <summary>
        /// Leaves every field at its initializer: Unset frequency, interval 1, no count, no end
        /// date, null lists and an empty exemption list.
        /// </summary>
        public ICRecurrence() { }

        /// <summary>
        /// Creates a recurrence with the given frequency and interval
        /// </summary>
        public ICRecurrence(Freq _frequency, int _interval)
        {
            // Only frequency and interval are set; count, until and the lists keep their defaults,
            // and the dirty flags stay as initialised.
            freq = _frequency;
            interval = _interval;
        }

        public ICRecurrence(ICRecurrence recurrence)
        {
            // A copy is flagged for every kind of synchronisation. Each array is cloned, so
            // replacing elements in one object's arrays does not affect the other. Exemptions are
            // not copied, so the new rule starts with an empty list.
            Dirty.All = true;
            freq = recurrence.freq;
            interval = recurrence.interval;
            count = recurrence.count;
            until = recurrence.until;

            if (recurrence.daySpecs != null)
            {
                daySpecs = (ICDaySpec[])recurrence.daySpecs.Clone();
            }

            if (recurrence.dayMonthSpecs != null)
            {
                dayMonthSpecs = (int[])recurrence.dayMonthSpecs.Clone();
            }

            if (recurrence.monthSpecs != null)
            {
                monthSpecs = (int[])recurrence.monthSpecs.Clone();
            }
        }

        /// <summary>
        /// Full recurrence constructor.
        /// </summary>
        public ICRecurrence(Freq _freq, int _interval, int _count, DateTime _until, ICDaySpec[] _daySpecs, int[] _dayMonthSpecs, int[] _monthSpecs)
        {
            // The arrays are stored by reference, not cloned, so later changes to the caller's
            // arrays show through; only until is truncated to its date, and no dirty flag is
            // raised.
            freq = _freq;
            interval = _interval;
            count = _count;
            until = _until.Date;
            daySpecs = _daySpecs;
            dayMonthSpecs = _dayMonthSpecs;
            monthSpecs = _monthSpecs;
        }

        public ICRecurrence(string _freq, int _interval, int _count, DateTime _until, string _daySpecs, string _dayMonthSpecs, string _monthSpecs)
        {
            // Each text part is parsed only when present; null or empty leaves the field default,
            // so an empty frequency gives Unset and empty lists stay null.
            if (_freq != null && _freq.Length > 0)
            {
                freq = LookupFreq(_freq);
            }

            interval = _interval;
            count = _count;
            // Truncating DateTime.MinValue yields MinValue itself, so the "no end date" marker
            // survives.
            until = _until.Date;

            if (_daySpecs != null && _daySpecs.Length > 0)
            {
                daySpecs = ICDaySpec.ParseDaySpecList(_daySpecs);
            }

            if (_dayMonthSpecs != null && _dayMonthSpecs.Length > 0)
            {
                dayMonthSpecs = ICDaySpec.ParseIntList(_dayMonthSpecs);
            }

            if (_monthSpecs != null && _monthSpecs.Length > 0)
            {
                monthSpecs = ICDaySpec.ParseIntList(_monthSpecs);
            }
        }

        /// <summary>
        /// Create this recurrence from a database row.
        /// </summary>
        /// <param name="row">A sqlRow</param>
        public ICRecurrence(DataRow row)
        {
            if (row["freq"] is string)
            {
                // LookupFreq reads the names FreqString writes, NEVER included. Columns that are
                // DBNull or of another type keep their defaults.
                freq = LookupFreq((string)row["freq"]);
            }

            // For these two columns the defaults mean an interval of 1 and no occurrence limit.
            if (row["interval"] is Int16)
            {
                interval = (Int16)row["interval"];
            }

            if (row["count"] is Int16)
            {
                count = (Int16)row["count"];
            }

            if (row["until"] is DateTime)
            {
                // Only the date part of the stored end is kept, as in the constructors above.
                until = ((DateTime)row["until"]).Date;
            }

            if (row["byday"] is string)
            {
                daySpecs = ICDaySpec.ParseDaySpecList((string)row["byday"]);
            }

            if (row["bymonthday"] is string)
            {
                dayMonthSpecs = ICDaySpec.ParseIntList((string)row["bymonthday"]);
            }

            if (row["bymonth"] is string)
            {
                monthSpecs = ICDaySpec.ParseIntList((string)row["bymonth"]);
            }
        }

        /// <summary>
        /// Update the current recurrence with the new recurrence
        /// </summary>
        /// <param name="recurrence">recurrence to be update with. Cannot be null</param>
        public void Update(ICRecurrence recurrence)
        {
            // If frequencies not the same, update and mark as dirty
            if (freq != recurrence.freq)
            {
                // Each field is compared separately and copied only when it differs, so dirty.All
                // is left alone when the two rules already match; the exemption list is neither
                // compared nor copied.
                freq = recurrence.freq;
                Dirty.All = true;
            }

            if (interval != recurrence.interval)
            {
                interval = recurrence.interval;
                Dirty.All = true;
            }

            if (count != recurrence.count)
            {
                count = recurrence.count;
                Dirty.All = true;
            }

            if (until != recurrence.until)
            {
                until = recurrence.until;
                Dirty.All = true;
            }

            // check daySpecs
            if (!DaySpecsEquals(recurrence))
            {
                // Lists are compared by content, ignoring order, and a differing list is replaced
                // with a clone, so this rule never shares an array with the argument.
                if (recurrence.daySpecs != null)
                {
                    daySpecs = (ICDaySpec[])recurrence.daySpecs.Clone();
                }
                else
                {
                    daySpecs = null;
                }
                Dirty.All = true;
            }

            // check dayMonthSpecs
            if (!IntArrayEquals(dayMonthSpecs, recurrence.dayMonthSpecs))
            {
                if (recurrence.dayMonthSpecs != null)
                {
                    dayMonthSpecs = (int[])recurrence.dayMonthSpecs.Clone();
                }
                else
                {
                    dayMonthSpecs = null;
                }
                Dirty.All = true;
            }

            // check monthSpecs
            if (!IntArrayEquals(monthSpecs, recurrence.monthSpecs))
            {
                if (recurrence.monthSpecs != null)
                {
                    monthSpecs = (int[])recurrence.monthSpecs.Clone();
                }
                else
                {
                    monthSpecs = null;
                }
                Dirty.All = true;
            }
        }

        /// <summary>
        /// Public form comparing this rule's weekday specs with another rule's; the argument must
        /// not be null.
        /// </summary>
        public bool DaySpecsEquals(ICRecurrence recurrence)
        {
            return DaySpecsEquals(recurrence.daySpecs);
        }

        private bool DaySpecsEquals(ICDaySpec[] otherDaySpecs)
        {
            // A null array never matches a non-null one, and two nulls match because same stays
            // true. Two arrays match when they have the same length and every spec here equals,
            // through ICDaySpec.Equals, some spec in the other, so order does not matter.
            if (otherDaySpecs == null && daySpecs != null)
            {
                return false;
            }
            else if (otherDaySpecs != null && daySpecs == null)
            {
                return false;
            }

            bool same = true;
            if (daySpecs != null)
            {
                if (daySpecs.Length == otherDaySpecs.Length)
                {
                    foreach (ICDaySpec ds in daySpecs)
                    {
                        bool found = false;
                        foreach (ICDaySpec otherSpec in otherDaySpecs)
                        {
                            if (ds.Equals(otherSpec))
                            {
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                        {
                            same = false;
                            break;
                        }
                    }
                }
                else
                {
                    same = false;
                }
            }

            return same;
        }

        /// <summary>
        /// Follows the same rules as DaySpecsEquals for plain integers: {1, 15} equals {15, 1}, {1,
        /// 15} differs from {1} on length, and two nulls are equal. Update uses it for the
        /// month-day and month lists.
        /// </summary>
        public static bool IntArrayEquals(int[] lhs, int[] rhs)
        {
            if (rhs == null && lhs != null)
            {
                return false;
            }
            else if (rhs != null && lhs == null)
            {
                return false;
            }

            bool same = true;
            if (lhs != null)
            {
                if (lhs.Length == rhs.Length)
                {
                    foreach (int l in lhs)
                    {
                        bool found = false;
                        foreach (int r in rhs)
                        {
                            if (l == r)
                            {
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                        {
                            same = false;
                            break;
                        }
                    }
                }
                else
                {
                    same = false;
                }
            }

            return same;
        }

        public void Reset()
        {
            // Restores the parameterless-constructor values and replaces the exemption list with a
            // new one without calling CalendarDAO, then marks everything dirty.
            freq = Freq.Unset;
            interval = 1;
            count = 0;
            until = DateTime.MinValue;
            daySpecs = null;
            dayMonthSpecs = null;
            monthSpecs = null;
            exemptions = new ArrayList();
            dirty.All = true;
        }

        // Case when recurring event occurs on multiple days of the month
        public bool IsMonthDaysSpecified()
        {
            // Gives true when explicit month days exist, false when every day spec is monthly (an
            // empty Days array counts, since IsDaySpecMonthly returns true for it), and true
            // otherwise, including when Days is null.
            if (dayMonthSpecs != null && dayMonthSpecs.Length > 0)
            {
                return true;
            }

            if (IsDaySpecMonthly())
            {
                return false;
            }

            return true;
        }

        public bool IsDaySpecWeekly()
        {
            // Null Days gives false; an empty array gives true, as does any array in which no spec
            // is modified.
            if (Days != null)
            {
                foreach (ICDaySpec day in Days)
                {
                    if (day.IsModified())
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        public void SetDays(ArrayList list)
        {
            // Each element is cast to ICDaySpec, so a list holding anything else throws
            // InvalidCastException. Assigning through Days always marks dirty, because the new
            // array is never the old reference.
            ICDaySpec[] tempDays = new ICDaySpec[list.Count];

            for (int i = 0; i < list.Count; i++)
            {
                tempDays[i] = (ICDaySpec)list[i];
            }

            Days = tempDays;
        }

        public bool IsDaySpecMonthly()
        {
            // Null Days gives false; otherwise the result is true only when every spec reports
            // IsMonthly, which also holds for an empty array.
            if (Days != null)
            {
                foreach (ICDaySpec day in Days)
                {
                    if (!day.IsMonthly())
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        public ICDaySpec FirstMonthlyDaySpec()
        {
            // Returns the first spec, in array order, for which IsMonthly is true, or null when
            // there is none or Days is null.
            if (Days != null)
            {
                foreach (ICDaySpec day in Days)
                {
                    if (day.IsMonthly())
                    {
                        return day;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Performs string matching on freq and returns corresponding enumerated Freq.
        /// </summary>
        /// <param name="freqString">rfc 2445 FREQ string</param>
        /// <returns>Freq.Unset when no freqString or no matching freq</returns>
        public static Freq LookupFreq(string freqString)
        {
            // Matching is case-insensitive through ToUpper. A null argument is not handled here,
            // which is why the string and DataRow constructors check for null or for a string type
            // first.
            string freq = freqString.ToUpper();

            if (freq == "DAILY")
            {
                return Freq.Daily;
            }
            else if (freq == "WEEKLY")
            {
                return Freq.Weekly;
            }
            else if (freq == "MONTHLY")
            {
                return Freq.Monthly;
            }
            else if (freq == "YEARLY")
            {
                return Freq.Yearly;
            }
            else
            {
                return Freq.Unset;
            }
        }

        public string FreqString()
        {
            // Unset and any value outside the enum become "NEVER"; the other four names are
            // exactly the ones LookupFreq maps back.
            switch (freq)
            {
                case Freq.Daily:
                    return "DAILY";
                case Freq.Monthly:
                    return "MONTHLY";
                case Freq.Weekly:
                    return "WEEKLY";
                case Freq.Yearly:
                    return "YEARLY";
                default:
                    return "NEVER";
            }
        }

        public string ByDayString()
        {
            StringBuilder sb = new StringBuilder();

            // The trailing comma from the loop is removed at the end; a null or empty array gives
            // "", which ToICal tests by length.
            if (daySpecs != null && daySpecs.Length > 0)
            {
                foreach (ICDaySpec daySpec in daySpecs)
                {
                    sb.Append(daySpec.ToString()).Append(',');
                }

                sb.Remove(sb.Length - 1, 1);
            }
            return sb.ToString();
        }

        public string ByMonthDayString()
        {
            StringBuilder sb = new StringBuilder();

            // Example: {1, 15} becomes "1,15"; the last comma is removed by the Remove call below.
            if (dayMonthSpecs != null && dayMonthSpecs.Length > 0)
            {
                foreach (int i in dayMonthSpecs)
                {
                    sb.Append(i.ToString()).Append(',');
                }

                sb.Remove(sb.Length - 1, 1);
            }

            return sb.ToString();
        }

        public string ByMonthString()
        {
            StringBuilder sb = new StringBuilder();

            if (monthSpecs != null && monthSpecs.Length > 0)
            {
                foreach (int i in monthSpecs)
                {
                    sb.Append(i.ToString()).Append(',');
                }

                sb.Remove(sb.Length - 1, 1);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns the first recurring date in a year
        /// </summary>
        /// <param name="startDate">Recurrence start date</param>
        /// <param name="forYear">The year to check</param>
        /// <returns>The recurring date in the year</returns>
        public DateTime GetFirstDateInYear(DateTime startDate, int forYear)
        {
            // Months are tried from 1 to 12, so the result comes from the earliest month that
            // yields any date. DateTime.MinValue comes back when no month of forYear has one, for
            // example a year before the start, or a year off the interval cycle for a yearly rule.
            for (int i = 1; i <= 12; ++i)
            {
                // Each month goes through the full per-month generation, so count, until and
                // exemptions are already applied to what comes back.
                DateSet d = GetDates(startDate.Date, forYear, i);

                if (d != null && d.Count > 0)
                {
                    return d.FirstDate();
                }
            }

            return DateTime.MinValue;
        }

        // GetDates returns the first n recurring Dates from the StartDate
        public DateSet GetDates(DateTime startDate, int n)
        {
            // Max number of days into the future to try to find the n recurrences requested
            const int maxDays = 3650;

            // Collects dates one calendar month at a time until n are gathered, the end date is
            // passed, or more than 3650 days from the start have been scanned. A rule with Unset
            // frequency yields null for every month and so runs to that limit, returning an empty
            // set.
            DateSet allDates = new DateSet();

            // now keeps the start's time of day only for the first pass; the bottom of the loop
            // moves it to midnight on the first of the next month.
            DateTime now = startDate;
            while (true)
            {
                TimeSpan diff = now.Subtract(startDate.Date);
                // An n of zero or less returns an empty set on the first pass.
                if (allDates.Count >= n || (HasEndDate && now > EndingOn) || diff.Days > maxDays)
                {
                    if (allDates.Count > n)
                    {
                        return allDates.FirstNDates(n);
                    }

                    return allDates;
                }

                // month by month
                DateSet ds = GetDates(startDate, now.Year, now.Month);
                // Months before the start or after until give null and are skipped, but the loop
                // still advances.
                if (ds != null)
                {
                    if (allDates.Count + ds.Count <= n)
                    {
                        allDates.AddRange(ds);
                    }
                    else if (allDates.Count + ds.Count > n)
                    {
                        // Only the slots still open are requested: with n = 3 and two dates
                        // collected from January, n - allDates.Count is 1.
                        allDates.AddRange(ds, n - allDates.Count);
                    }
                }

                now = now.AddMonths(1);
                // Moving to midnight on the first of the month means later months are requested
                // whole and the diff above counts whole days from the start.
                now = new DateTime(now.Year, now.Month, 1, 0, 0, 0, 0);
            }
        }

        public DateSet GetDates(DateTime startDate, int forYear, int forMonth)
        {
            // Strips any time from the start so every generator compares calendar days.
            DateSet ds = basicGetDates(startDate.Date, forYear, forMonth);

            return ds;
        }

        // Returns a set of Dates which are respect the recurrences pattern for the specified month
        private DateSet basicGetDates(DateTime startDate, int forYear, int forMonth)
        {
            int daysInMonth = DateTime.DaysInMonth(forYear, forMonth);
            DateTime lastDayOfMonth = new DateTime(forYear, forMonth, daysInMonth);

            DateTime firstDayOfMonth = new DateTime(forYear, forMonth, 1);

            // The start is compared at midnight, so a month whose last day is the start date
            // itself, for example a start on 31 January, is still generated.
            if (lastDayOfMonth.CompareTo(startDate) < 0)
            {
                return null; // case where month comes before startDate
            }

            // The test uses the month's first day, so the month in which until falls is still
            // generated and trimmed by the generator.
            if (until != DateTime.MinValue && firstDayOfMonth.CompareTo(until) > 0)
            {
                return null; // case where month comes after until date
            }

            switch (freq)
            {
                case Freq.Daily:
                    return getDailyDates(startDate, forYear, forMonth);
                case Freq.Weekly:
                    return getWeeklyDates(startDate, forYear, forMonth);
                case Freq.Monthly:
                    return getMonthlyDates(startDate, forYear, forMonth);
                case Freq.Yearly:
                    return getYearlyDates(startDate, forYear, forMonth);
                default:
                    return null;
            }
        }

        private DateSet getDailyDates(DateTime startDate, int forYear, int forMonth)
        {
            DateTime firstDayOfMonth = new DateTime(forYear, forMonth, 1);
            // With a count, a month is skipped outright when it starts after start + count ×
            // interval days; for a start on 1 January with count 10 and interval 3 that is 31
            // January, so February and later months return null. The exact limit is enforced in
            // the loop below.
            if (count > 0)
            {
                DateTime lastDate = startDate.AddDays(count * interval);
                if (firstDayOfMonth.CompareTo(lastDate) > 0)
                {
                    return null;
                }
            }

            DateSet ds = new DateSet();

            TimeSpan diff = firstDayOfMonth.Subtract(startDate.Date);
            // setDays is the number of whole days from the start to the first of the month; it is
            // zero or negative for the start's own month, and generation then begins at the start
            // itself.
            int setDays = (int)diff.TotalDays;

            int startingDays = 0;
            int recurrencesBeforeFirstCounter = 0;

            if (setDays > 0)
            {
                // Rounds setDays up to the next multiple of interval so the first date lands on
                // the rule's cycle, and recurrencesBeforeFirstCounter becomes the number of
                // occurrences, start included, before it. Example: start 30 January, interval 3,
                // February: setDays 2, mod 2, startingDays 3 gives 2 February, with one occurrence
                // before it. interval is a divisor here, so it has to be at least 1.
                int mod = setDays % interval;

                if (mod == 0)
                {
                    startingDays = setDays;
                }
                else
                {
                    startingDays = setDays + (interval - mod);
                }

                recurrencesBeforeFirstCounter = (startingDays / interval);
            }

            for (DateTime date = startDate; ; )
            {
                // Each date is computed from the start plus startingDays; the loop stops when it
                // leaves the month, when the running counter reaches count, or when it passes
                // until.
                date = startDate.AddDays(startingDays);

                if (date.Month != forMonth)
                {
                    break;
                }

                if ((count > 0 && recurrencesBeforeFirstCounter >= count) || (until != DateTime.MinValue && date.CompareTo(until) > 0))
                {
                    break;
                }

                if (!exemptions.Contains(date.Date))
                {
                    ds.Add(date);
                }

                // The counter advances for exempted dates too, so an exemption uses up an
                // occurrence from the count rather than pushing the series later.
                ++recurrencesBeforeFirstCounter;
                startingDays += interval;
            }

            // Final filtering with DateSet.DatesAfter against the start and Excluding against the
            // exemption list; every generator ends with these two steps.
            ds = ds.DatesAfter(startDate);
            ds = ds.Excluding(exemptions);

            return ds;
        }

        private DateSet getWeeklyDates(DateTime startDate, int forYear, int forMonth)
        {
            DateTime firstDayOfMonth = new DateTime(forYear, forMonth, 1);

            int occurencesBeforeMonth = 0;
            bool dayModified = false;
            DateSet dateSet = new DateSet();

            if (daySpecs != null)
            {
                foreach (ICDaySpec day in daySpecs)
                {
                    // Only specs for which IsModified is false are used here. dayModified is set
                    // as soon as one such spec exists, and occurencesBeforeMonth sums each spec's
                    // dates between the start and the month's first day.
                    if (!day.IsModified())
                    {
                        dayModified = true;
                        occurencesBeforeMonth += day.NumberOfDatesBetween(startDate, firstDayOfMonth, interval);
                        dateSet.Add(day.GetDates(startDate, forYear, forMonth, interval));
                    }
                }
            }

            if (!dayModified)
            {
                // With no such spec, the rule falls back to the start date's weekday.
                ICDaySpec day = new ICDaySpec(startDate.DayOfWeek);
                occurencesBeforeMonth = day.NumberOfDatesBetween(startDate, firstDayOfMonth, interval);
                dateSet.Add(day.GetDates(startDate, forYear, forMonth, interval));
            }

            if (startDate.Year == forYear && startDate.Month == forMonth)
            {
                // The start date itself is added in its own month, whether or not it falls on a
                // listed weekday.
                dateSet.Add(startDate);
            }

            if (count > 0 && occurencesBeforeMonth >= count)
            {
                // Once the occurrences before this month reach count, nothing is left for this
                // month and null is returned.
                return null;
            }

            if (until != DateTime.MinValue)
            {
                // The until trim runs before the count trim, so dates after until never take up
                // one of the remaining slots.
                dateSet = dateSet.DatesBefore(until);
            }

            //Add the previous month's count to calculate weekly over M 
            if (count > 0 && occurencesBeforeMonth + dateSet.Count > count)
            {
                // The set is cut to count - occurencesBeforeMonth dates: with count 5, three
                // occurrences before the month and four dates in it, that is 2.
                dateSet = dateSet.FirstNDates(count - occurencesBeforeMonth);
            }

            dateSet = dateSet.DatesAfter(startDate);
            dateSet = dateSet.Excluding(exemptions);
            return dateSet;
        }

        private DateSet getMonthlyDates(DateTime startDate, int forYear, int forMonth)
        {
            DateTime firstDayOfMonth = new DateTime(forYear, forMonth, 1);

            int occurencesBeforeMonth = 0;
            DateSet ds = new DateSet();
            bool dayModified = false;
            bool dayMonthSpecified = false;

            if (daySpecs != null)
            {
                foreach (ICDaySpec day in daySpecs)
                {
                    // Unlike the weekly generator, only specs for which IsModified is true are
                    // used, each adding its dates for the month and its count of earlier
                    // occurrences.
                    if (day.IsModified())
                    {
                        dayModified = true;
                        occurencesBeforeMonth += day.NumberOfDatesBetween(startDate, firstDayOfMonth, interval);
                        ds.Add(day.GetDates(startDate, forYear, forMonth, interval));
                    }
                }

            }

            int[] dayMonths;
            // Without explicit month days the start's day of month is used, so a rule that begins
            // on the 15th repeats on the 15th.
            if (dayMonthSpecs != null && dayMonthSpecs.Length > 0)
            {
                dayMonthSpecified = true;
                dayMonths = dayMonthSpecs;
            }
            else
            {
                dayMonths = new int[1];
                dayMonths[0] = startDate.Day;
            }

            // Month-day numbers are used only when listed explicitly or when there is no modified
            // day spec, so a rule built only from modified specs does not also repeat on the
            // start's day.
            if (dayMonthSpecified || !dayModified)
            {
                foreach (int dayMonth in dayMonths)
                {
                    // Invalid parameters added
                    if (forYear == startDate.Year && forMonth == startDate.Month && dayMonth > DateTime.DaysInMonth(startDate.Year, startDate.Month))
                    {
                        continue;
                    }

                    /* Do not add any days that don't exist this month or are less than the start range.
                     * 
                     * How to handle 31st of Monthly on a month which does not have 31 days.
                     * Two options: When a month does not have 31 days should the event be hidden; or should the event show on that day 31 when it can
                     * -- case 1: The event gets hidden on month without 31 days
                     * -- case 2: The event shows up on last day of month without 31 days
                     * -- Currently hidden.
                     */
                    if (dayMonth > DateTime.DaysInMonth(forYear, forMonth))
                    {
                        continue;
                    }

                    // calcDayMonthSpecOccurences counts this day's occurrences from the start up
                    // to the month's first day, which feeds the count limit below.
                    occurencesBeforeMonth += calcDayMonthSpecOccurences(dayMonth, startDate, firstDayOfMonth, interval);

                    // Months become a running index, 12 × year + month, so the difference is a
                    // month count across years. Example: start 15 January 2020, interval 2: May
                    // 2020 gives difference 4, a multiple of 2, so 15 May is added; April gives 3
                    // and is skipped.
                    int startMonthSpec = 12 * startDate.Year + startDate.Month;
                    int firstDayMonthSpec = 12 * firstDayOfMonth.Year + firstDayOfMonth.Month;

                    int difference = firstDayMonthSpec - startMonthSpec;
                    if (difference >= 0 && difference % interval == 0)
                    {
                        ds.Add(ICDaySpec.GetMonthDayDate(forYear, forMonth, dayMonth));
                    }
                }
            }

            // Add on initial date as ds do not do this
            if (startDate.Year == forYear && startDate.Month == forMonth)
            {
                ds.Add(startDate);
            }

            if (count > 0 && occurencesBeforeMonth >= count)
            {
                // As in the weekly generator, a month that starts after the count is used up
                // yields null.
                return null;
            }

            if (until != DateTime.MinValue)
            {
                ds = ds.DatesBefore(until);
            }

            //Add the previous month's count to calculate monthly over days M 
            if (count > 0 && occurencesBeforeMonth + ds.Count > count)
            {
                // The set is cut to the occurrences still allowed under count, after the until
                // trim above.
                ds = ds.FirstNDates(count - occurencesBeforeMonth);
            }

            ds = ds.DatesAfter(startDate);
            ds = ds.Excluding(exemptions);

            return ds;
        }

        private DateSet getYearlyDates(DateTime startDate, int forYear, int forMonth)
        {
            DateTime firstDayOfMonth = new DateTime(forYear, forMonth, 1);

            DateSet ds = new DateSet();

            int occurencesBeforeMonth = 0;

            int diff = forYear - startDate.Year;

            // Only years a whole number of intervals after the start's year produce dates: with a
            // 2020 start and interval 2, that is 2020, 2022 and 2024, while 2021 and any year
            // before 2020 give null.
            if (diff < 0 || diff % interval != 0)
            {
                return null;
            }

            int[] months;

            if (monthSpecs != null)
            {
                months = monthSpecs;
                // With a month list, the start counts as one occurrence up front; without a list,
                // only the start's month is used and the tally starts at zero.
                occurencesBeforeMonth = 1;
            }
            else
            {
                months = new int[1];
                months[0] = startDate.Month;
                occurencesBeforeMonth = 0;
            }

            foreach (int month in months)
            {
                // diff / interval is the number of whole intervals since the start year, so each
                // month adds that many occurrences from earlier years. Example: start 10 March
                // 2020, interval 1, count 3, no lists: March 2022 starts with 2 and keeps 10 March
                // 2022 as the third occurrence; 2023 starts with 3 and returns null.
                occurencesBeforeMonth += diff / interval;

                if (daySpecs != null)
                {
                    foreach (ICDaySpec day in daySpecs)
                    {
                        // Only the first modified spec is used, because both paths out of this
                        // branch end in break. Its date in the start year does not count as an
                        // extra occurrence when it falls on or before the start, and its date this
                        // year has already occurred when it falls before this month.
                        if (day.IsModified())
                        {
                            if (startDate >= day.GetDateForModifier(startDate.Year, month))
                            {
                                --occurencesBeforeMonth;
                            }

                            if (firstDayOfMonth > day.GetDateForModifier(forYear, month))
                            {
                                ++occurencesBeforeMonth;
                            }

                            if (forMonth != month)
                            {
                                break;
                            }

                            // The spec's date is added only when the listed month is the one being
                            // generated.
                            ds.Add(day.GetDateForModifier(forYear, forMonth));
                            break;
                        }
                    }
                }
                else
                {
                    // As for a day rule above: with a month list, a listed month up to the start's
                    // has no occurrence of its own in the start year (the start counts as the first),
                    // and a listed month before this one has already had this year's.
                    if (monthSpecs != null && month <= startDate.Month)
                    {
                        --occurencesBeforeMonth;
                    }

                    if (monthSpecs != null && month < forMonth)
                    {
                        ++occurencesBeforeMonth;
                    }

                    // A start day that is missing from this month adds nothing; for example, a
                    // rule started on 29 February gives no date in February of a non-leap year.
                    if (DateTime.DaysInMonth(forYear, forMonth) >= startDate.Day)
                    {
                        if (forMonth == month)
                        {
                            ds.Add(new DateTime(forYear, forMonth, startDate.Day));
                        }
                    }
                }
            }

            if (startDate.Year == forYear && startDate.Month == forMonth)
            {
                ds.Add(startDate);
            }

            if (count > 0 && occurencesBeforeMonth >= count)
            {
                // Same count cut-off as the monthly generator: nothing is left once the earlier
                // occurrences reach count.
                return null;
            }

            if (until != DateTime.MinValue)
            {
                ds = ds.DatesBefore(until);
            }

            //Add the previous month's count to calculate monthly over days M 
            if (count > 0 && occurencesBeforeMonth + ds.Count > count)
            {
                ds = ds.FirstNDates(count - occurencesBeforeMonth);
            }

            ds = ds.DatesAfter(startDate);
            ds = ds.Excluding(exemptions);

            return ds;
        }

        /// <summary>
        /// Given 2 dates, calculate how many times a day occurs between the two dates taking into account the day/month specification
        /// e.g. Every 15th of the month; or Every last day of the month
        /// </summary>
        /// <param name="day">Occurence day number, e.g. 1 to 31</param>
        /// <param name="date1">First date</param>
        /// <param name="date2">Second date</param>
        /// <param name="interval">interval over which the day reoccurs</param>
        private static int calcDayMonthSpecOccurences(int day, DateTime date1, DateTime date2, int interval)
        {
            // Uses the same running month index as getMonthlyDates; when date2's month comes
            // before date1's, the result is 0.
            int date1Occurs = 12 * date1.Year + date1.Month;
            int date2Occurs = 12 * date2.Year + date2.Month;

            int diff = date2Occurs - date1Occurs;

            if (diff < 0)
            {
                return 0;
            }

            // Starts from the number of interval-aligned months from date1's month through
            // date2's, both included; interval is a divisor and has to be non-zero.
            int occurences = diff / interval + 1;

            bool inMonth1 = day <= DateTime.DaysInMonth(date1.Year, date1.Month);
            // When date1's month has no such day, date1 itself stands in, and the test below then
            // takes that month out.
            DateTime day1 = inMonth1 ? ICDaySpec.GetMonthDayDate(date1.Year, date1.Month, day) : date1;
            DateTime day2 = ICDaySpec.GetMonthDayDate(date2.Year, date2.Month, day);

            // Takes one back when date1's month has no such day, when the occurrence in date1's
            // month came before date1, or when date2 is earlier than that occurrence.
            if (!inMonth1 || date1 > day1 || date2 < day1)
            {
                occurences--;
            }

            // Takes date2's own month out when that month lies on the interval cycle and its
            // occurrence has not yet come. Example: day 15, date1 20 January, date2 1 April,
            // interval 1: diff 3 gives 4; 20 January is after 15 January, giving 3; 1 April is
            // before 15 April, giving 2, which are 15 February and 15 March.
            if (date2 < day2 && diff % interval == 0 && diff > 0)
            {
                occurences--;
            }

            return occurences;
        }

        public string ToICal(DateTime startDate)
        {
            StringBuilder sb = new StringBuilder();

            // Convenience form that returns the text built by the StringBuilder overload.
            ToICal(sb, startDate);

            return sb.ToString();
        }

        public void ToICal(StringBuilder iCal, DateTime startDate)
        {
            if (Frequency == Freq.Unset)
            {
                // A rule that does not recur writes nothing, not even its exemption lines.
                return;
            }

            // Example: weekly, count 5, interval 2, no lists gives
            // "RRULE:FREQ=WEEKLY;COUNT=5;INTERVAL=2;BYDAY=" followed by the start weekday's spec
            // text.
            iCal.AppendFormat("RRULE:FREQ={0}", FreqString());

            // When both an end date and a count are set, only UNTIL is written, in yyyyMMdd form,
            // because RFC 2445 does not allow both in one rule.
            if (until != DateTime.MinValue)
            {
                iCal.AppendFormat(";UNTIL={0}", until.ToString("yyyyMMdd"));
            }
            else if (count > 0)
            {
                iCal.AppendFormat(";COUNT={0}", count);
            }

            // INTERVAL is always written, even when it is 1.
            iCal.AppendFormat(";INTERVAL={0}", interval);

            string s;

            s = ByDayString();
            if (s.Length > 0)
            {
                iCal.AppendFormat(";BYDAY={0}", s);
            }
            else if (Frequency == Freq.Weekly)
            {
                // Weekly rules without a weekday list name the start's weekday explicitly, as
                // getWeeklyDates does when it expands the rule.
                iCal.AppendFormat(";BYDAY={0}", new ICDaySpec(startDate.DayOfWeek).ToString());
            }

            s = ByMonthDayString();
            if (s.Length > 0)
            {
                iCal.AppendFormat(";BYMONTHDAY={0}", s);
            }
            else if (Frequency == Freq.Monthly)
            {
                // Monthly rules with neither month days nor day specs name the start's day of
                // month, as getMonthlyDates does when it expands the rule.
                if (daySpecs == null || daySpecs.Length == 0)
                {
                    iCal.AppendFormat(";BYMONTHDAY={0}", startDate.Day);
                }
            }

            s = ByMonthString();
            if (s.Length > 0)
            {
                iCal.AppendFormat(";BYMONTH={0}", s);
            }
            else if (Frequency == Freq.Yearly)
            {
                // Yearly rules without a month list name the start's month.
                iCal.AppendFormat(";BYMONTH={0}", startDate.Month);
            }

            // The RRULE line ends with CRLF, the line ending iCalendar uses, and each exemption
            // follows on its own EXDATE line in yyyyMMdd form.
            iCal.Append("\r\n");

            foreach (Exemption exemption in exemptions)
            {
                iCal.AppendFormat("EXDATE:{0}\r\n", exemption.Date.ToString("yyyyMMdd"));
            }
        }
    }
}
