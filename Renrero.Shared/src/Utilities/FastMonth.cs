/*
 * Stores a year and month in one uint, with the year shifted left four bits and the month in the
 * low four. Equality, ordering and hashing are then plain integer comparisons. Ordering matches
 * the calendar as long as the month stays in 1 to 12. The day is dropped, so DateTime reads back
 * the first of the month.
 */
namespace Renrero.Shared.Utilities
{
	using System;

	public struct FastMonth
	{
		const uint monthMask = 0x0f;

		public FastMonth(DateTime date) 
		{
			mask = (uint) ((date.Year << 4) | date.Month);
		}
		public FastMonth(int year, int month)
		{
			mask =(uint)( (year << 4) | month );
		}
		public DateTime DateTime
		{
			get
			{
				// On an Empty value this throws, since year 0 and month 0 are outside DateTime's
				// range.
				return new DateTime((int)mask >> 4, (int)(mask & 0x0f), 1);
			}
			set
			{
				mask = (uint) ((value.Year << 4) | value.Month);
			}
		}
		
		public int Year
		{
			get{ return (int)mask >> 4; }
		}
		public int Month
		{
			get { return (int)mask & 0x0f; }
		}


		/// <summary>
		/// Difference in months: March 2004 minus November 2003 is 1*12 + (3 - 11) = 4.
		/// </summary>
		public static int operator - (FastMonth y, FastMonth x)
		{
			return (y.Year - x.Year) * 12 + (y.Month - x.Month);
		}
		public static bool operator == (FastMonth y, FastMonth x)
		{
			return (y.mask == x.mask);
		}
		public static bool operator != (FastMonth y, FastMonth x)
		{
			return (y.mask != x.mask);
		}
		public static bool operator < (FastMonth y, FastMonth x)
		{
			return (y.mask < x.mask);
		}
		public static bool operator > (FastMonth y, FastMonth x)
		{
			return (y.mask > x.mask);
		}
		public static bool operator <= (FastMonth y, FastMonth x)
		{
			return (y.mask <= x.mask);
		}
		public static bool operator >= (FastMonth y, FastMonth x)
		{
			return (y.mask >= x.mask);
		}
		public override int GetHashCode()
		{
			return (int)mask.GetHashCode(); 
		}
		public override bool Equals(object obj)
		{
			if(obj is FastMonth)
				return ((FastMonth)obj).mask == mask;
			else
				return false;
		}
		uint mask;
		/// <summary>
		/// True for the default value, whose mask is zero.
		/// </summary>
		public bool Empty { get { return mask == 0; } }
	}
}
