/*
 * Packs a year and a month into one uint, with the year shifted left four bits and the month in
 * the low four bits. Months can then be compared, hashed and tested for equality as plain
 * integers. The month difference is worked out from the separate Year and Month parts.
 */
using System;

namespace Renrero.Shared.BaseLayer.Utilities
{
	public struct FastMonth
	{
		/* this masks out the month */
		private const uint monthMask = 0xf;

		/// <summary>
		/// Example: year 5, month 3 gives (5&lt;&lt;4)|3 = 83. The month never exceeds 15, so a
		/// later month of the same year and any month of a later year both give a larger mask.
		/// </summary>
		private uint mask;
		public FastMonth(DateTime date)
		{
			mask = (uint) ((date.Year<<4) | date.Month);
		}

		public FastMonth(int year,int month)
		{
			mask = (uint)((year<<4) | month);
		}

		public DateTime DateTime
		{
			get
			{
				// Rebuilds the first day of the stored month, because the day is not kept.
				return new DateTime((int)(mask>>4),(int)mask&0xf,1);
			}
			set
			{
				mask = (uint)((value.Year<<4)|value.Month);
			}
		}

		public int Year
		{
			get
			{
				return (int) mask>>4;
			}
		}

		public int Month
		{
			get
			{
				return (int) mask&0xf;
			}
		}
		
		/// <summary>
		/// Counts whole months between the two values: year 5 month 3 minus year 4 month 11 gives
		/// 12 + (3 - 11) = 4.
		/// </summary>
		static public int operator-(FastMonth y, FastMonth x)
		{
			return ((y.Year - x.Year)*12 + (y.Month - x.Month));
		}

		static public bool operator==(FastMonth y, FastMonth x)
		{
			return y.mask == x.mask;
		}

		static public bool operator!=(FastMonth y, FastMonth x)
		{
			return y.mask != x.mask;
		}
		static public bool operator<(FastMonth y, FastMonth x)
		{
			return y.mask < x.mask;
		}

		static public bool operator>(FastMonth y, FastMonth x)
		{
			return y.mask > x.mask;
		}

		static public bool operator<=(FastMonth y, FastMonth x)
		{
			return y.mask <= x.mask;
		}

		static public bool operator>=(FastMonth y, FastMonth x)
		{
			return y.mask >= x.mask;
		}

		public override int GetHashCode()
		{
			return mask.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			if( obj is FastMonth)
			{
				return ((FastMonth)obj).mask == mask;
			}
			else
				return false;
		}

		/// <summary>
		/// True for the default struct, or for one built from year 0 and month 0; only then is mask
		/// zero.
		/// </summary>
		public bool Empty
		{
			get
			{
				return mask == 0;

			}
		}
	}
}
