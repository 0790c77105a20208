/*
 * Records, per calendar, which days of each month hold appointments, with one bit per day in two
 * masks: one for single-day appointments and one for multi-day appointments. The cals table maps
 * each calendar to its own Hashtable, keyed by a FastMonth value made from a date, whose values
 * are MonthMask objects. SetBusy and RecalcCalendar set bits from appointment start and end dates,
 * and ClearBusy and ClearCalendar remove them. The query methods build a bit mask for the
 * requested days and test it against each calendar's mask for the start date's month.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Renrero.Shared.CalendarBeans.Calendars;

namespace Infragistics.Win.UltraWinSchedule
{
	public class BusyCache
	{
		/// <summary>
		/// Calling Clear here ensures cals exists before any other member reads it.
		/// </summary>
		public BusyCache() 
		{
			Clear();
		}

		public void Clear()
		{
			this.cals = new Hashtable();
		}

		/// <summary>
		/// Returns the calendar's existing month table, or creates, stores and returns an empty
		/// one, so repeated calls never replace a table.
		/// </summary>
		public Hashtable AddCalendar(ICCalendar cal)
		{
			if(cals[cal]!= null)
				return (Hashtable)cals[cal];
			Hashtable h = new Hashtable();
			cals[cal] = h;
			return h;
		}

		public void RemoveCalendar(ICCalendar cal)
		{
			cals.Remove(cal);
		}

		/// <summary>
		/// Creates the table if it is absent and then empties it, so the calendar stays registered
		/// with zero months.
		/// </summary>
		public void ClearCalendar(ICCalendar cal)
		{
			Hashtable h = AddCalendar(cal);
			h.Clear();
		}

		/// <summary>
		/// Counts months that have a mask entry, including months whose bits have all been cleared
		/// by ClearBusy.
		/// </summary>
		public int MonthsInCalendar(ICCalendar cal)
		{
			if(cals.Contains(cal))
				return ((Hashtable)cals[cal]).Count;
			return 0;
		}

		/// <summary>
		/// Clearing first is needed because SetBusy only ever sets bits, so bits from appointments
		/// no longer in the list would otherwise remain.
		/// </summary>
		public void RecalcCalendar(ICCalendar cal, ArrayList apps)
		{
			ClearCalendar(cal);
			foreach(Appointment a in apps)
				SetBusy(cal,a.StartDate, a.ApparentEndDate); 
		}


		internal void RecalcCalendar(ICCalendar cal)
		{
			ClearCalendar(cal);
			foreach(Renrero.Shared.CalendarBeans.Appointments.ICAppointment a in cal.Appointments)
				SetBusy(cal, a.StartDate, a.ApparentEndDate); 
		}

		/// <summary>
		/// Marks every date from start through end. When the appointment spans more than one date,
		/// each of those days goes into the multi-day mask. An end date earlier than the start date
		/// marks nothing.
		/// </summary>
		public void SetBusy(ICCalendar cal, DateTime start, DateTime end)
		{
			bool multiDay = false;
			DateTime endDate = end.Date;

			DateTime startDate = start.Date;

			if(endDate < startDate)
				return;

			if(endDate > startDate)
				multiDay = true;

			// d starts at midnight and is compared with end itself, so a start of Mar 3 10:00 and
			// an end of Mar 5 09:00 marks days 3, 4 and 5.
			for(DateTime d = startDate; d <= end; d = d.AddDays(1.0))
				SetBusy(cal, d, multiDay);
		}


		public void SetBusy(ICCalendar cal, DateTime date) 
		{
			SetBusy(cal, date, false);
		}

		public void SetBusy(ICCalendar cal, DateTime date, bool multiDay) 
		{
			Hashtable monthMasks = (Hashtable)cals[cal];
			if(monthMasks == null)
				monthMasks = AddCalendar(cal);

			Renrero.Shared.Utilities.FastMonth monthKey = new Renrero.Shared.Utilities.FastMonth(date);

			if(!monthMasks.Contains(monthKey))
				monthMasks[monthKey] = new MonthMask();
			
			// Day 1 maps to bit 0 and day 31 maps to bit 30.
			uint dayMask = DayMask(date.Day);

			MonthMask m = (MonthMask)monthMasks[monthKey];
			if(multiDay)
				m.MultiMask |= dayMask;
			else
				m.SingleMask |= dayMask;
		}

		public void ClearBusy(ICCalendar cal, DateTime date) 
		{
			Hashtable monthMasks = (Hashtable)cals[cal];
			if(monthMasks == null)
				return;
			Renrero.Shared.Utilities.FastMonth monthKey = new Renrero.Shared.Utilities.FastMonth(date);

			if(monthMasks.Contains(monthKey))
			{
				uint dayMask = DayMask(date.Day);
			
				MonthMask m = (MonthMask)monthMasks[monthKey];
				// Removes the day from both masks, so it no longer counts as busy of either kind.
				m.MultiMask &= ~dayMask;
				m.SingleMask &= ~dayMask;
			}
		}

		/// <summary>
		/// Only the start date's month is looked up, and rangeMask uses day numbers alone; if end's
		/// day is before start's day, RangeMask returns 0 and the result is false.
		/// </summary>
		public bool DoesDateRangeHaveVisibleActivity(DateTime start, DateTime end)
		{
			uint rangeMask = RangeMask(start.Day, end.Day);
			foreach(ICCalendar cal in cals.Keys)
			{
				// Calendars whose Checked is false are ignored here, unlike in
				// DoesDateRangeHaveActivity.
				if(!cal.Checked)
					continue;
				Hashtable monthMasks = (Hashtable)cals[cal];
				Renrero.Shared.Utilities.FastMonth monthKey = new Renrero.Shared.Utilities.FastMonth(start.Date);
				if(monthMasks.Contains(monthKey) && (((MonthMask)monthMasks[monthKey]).Mask & rangeMask) != 0)
					return true;
			}
			return false;
		}

		public bool DoesDateRangeHaveActivity(DateTime start, DateTime end)
		{
			uint rangeMask = RangeMask(start.Day, end.Day);
			foreach(ICCalendar cal in cals.Keys)
			{
				Hashtable monthMasks = (Hashtable)cals[cal];
				Renrero.Shared.Utilities.FastMonth monthKey = new Renrero.Shared.Utilities.FastMonth(start.Date);
				if(monthMasks.Contains(monthKey) && (((MonthMask)monthMasks[monthKey]).Mask & rangeMask) != 0)
					return true;
			}
			return false;
		}


		public bool DoesDateRangeHaveVisibleActivity(DateTime date)
		{
			return DoesDateRangeHaveVisibleActivity(date,date);
		}


		public bool DoesDateRangeHaveActivity(DateTime date)
		{
			return DoesDateRangeHaveActivity(date,date);
		}


		/// <summary>
		/// Tests only the multi-day bit, across every calendar regardless of Checked.
		/// </summary>
		public bool DoesDateHaveMultiDayActivity(DateTime date)
		{
			uint dayMask = DayMask(date.Day);
			foreach(ICCalendar cal in cals.Keys)
			{
				Hashtable monthMasks = (Hashtable)cals[cal];
				Renrero.Shared.Utilities.FastMonth monthKey = new Renrero.Shared.Utilities.FastMonth(date.Date);
				if(monthMasks.Contains(monthKey) && (((MonthMask)monthMasks[monthKey]).MultiMask & dayMask) != 0)
					return true;
			}
			return false;
		}

		private uint DayMask(int day)
		{
			uint m = 1;
			return m << (day-1);
		}

		/// <summary>
		/// Builds numDays+1 set bits and shifts them to start's bit; RangeMask(3, 5) gives 0b111
		/// shifted left by 2, which is bits 2 to 4, days 3 to 5.
		/// </summary>
		private uint RangeMask(int start, int end) 
		{
			int numDays = end - start;
			if(numDays < 0)
				return 0;
			uint m = 1;
			for(int i = 0; i < numDays; i++) 
			{
				m <<= 1;
				m |= 1;
			}
			return m << (start-1);

		}


		private class MonthMask
		{
			private uint singleMask = 0;
			private uint multiMask = 0;

			public MonthMask() { }

			public uint SingleMask
			{
				set { singleMask = value; }
				get { return singleMask; }
			}
			public uint MultiMask
			{
				set { multiMask = value; }
				get { return multiMask; }
			}

			/// <summary>
			/// The union of both masks, which the range activity queries test against.
			/// </summary>
			public uint Mask
			{
				get { return multiMask | singleMask; }
			}
		}

		private Hashtable cals;
	}
}
