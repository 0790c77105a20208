/*
 * Event data that wraps a single PropChangeInfo, given at construction and exposed read-only, so
 * handlers can inspect the reported property change.
 */
using System;
using Infragistics.Shared;
using Infragistics.Shared.Serialization;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Used by a few events on CalendarInfo
	/// </summary>
	public class CalendarInfoChangedEventArgs : EventArgs
	{
		#region Private Member Variables

		/// <summary>
		/// Stored exactly as passed; a null argument is kept and returned as null.
		/// </summary>
		private PropChangeInfo propChangeInfo;

		#endregion Private Member Variables
		
		#region Constructors

		public CalendarInfoChangedEventArgs(PropChangeInfo propChangeInfo)
		{
			this.propChangeInfo = propChangeInfo;
		}

		#endregion Constructors

		#region Properties

		#region PropChangeInfo
		public PropChangeInfo PropChangeInfo
		{
			get
			{
				return this.propChangeInfo;
			}
		}
		#endregion PropChangeInfo

		#endregion Properties
	}
}
