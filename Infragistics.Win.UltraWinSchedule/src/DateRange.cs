namespace Infragistics.Win.UltraWinSchedule
{
	using System;
	using System.ComponentModel;
	using System.Xml.Serialization;
	using Infragistics.Shared;

	/// <summary>
	/// Represents a date range.
	/// </summary>
	public class DateRange : SubObjectBase
	{
		#region Private Members

		private UltraCalendarInfo owningCalendarInfo	= null;
		private Day			 firstDay				= null;
		private Day			 lastDay				= null;
		private DateTime	 startDate				= DateTime.MinValue;
		private DateTime	 endDate				= DateTime.MaxValue;
		private DaysCollection		 days				= null;

		#endregion Private Members

		#region Constructor

		internal DateRange( UltraCalendarInfo owningCalendarInfo, DateTime startDate, DateTime endDate )
		{					
			// The owning calendar info is required because Day objects and selectability all come
			// from it.
			if ( null == owningCalendarInfo )
				throw new ArgumentNullException( SR.GetString( "LE_ArgumentNullException_7" ) );

			this.owningCalendarInfo = owningCalendarInfo;
			this.Reset( startDate, endDate );
		}
		#endregion Constructor

		#region Public Properties

		/// <summary>
		/// Returns the start date as a Day type object
		/// </summary>
		public Day FirstDay
		{
			get
			{
				if ( null == this.firstDay ) 
					this.firstDay = this.owningCalendarInfo.GetDay( this.startDate, true );
				return this.firstDay;
			}
		}

		/// <summary>
		/// Returns the end date as a Day type object.
		/// </summary>
		public Day LastDay
		{
			get
			{
				if ( null == this.lastDay ) 
					this.lastDay = this.owningCalendarInfo.GetDay( this.endDate, true );
				return this.lastDay;
			}
		}

		/// <summary>
		/// Returns the ending DateTime value for this range.
		/// </summary>
		public DateTime EndDate
		{
			get
			{
				return this.endDate;
			}
		}

		/// <summary>
		/// Returns the starting DateTime value for this range.
		/// </summary>
		public DateTime StartDate
		{
			get
			{
				return this.startDate;
			}
		}

		#endregion Public Properties

		#region Internal Methods

		/// <summary>
		/// Dates are stored without time and swapped if given in reverse, so StartDate is never
		/// later than EndDate.
		/// </summary>
		internal void Reset( DateTime startDate, DateTime endDate )
		{
			if ( startDate < endDate )
			{
				this.startDate = UltraCalendarInfo.RemoveTime( startDate );
				this.endDate = UltraCalendarInfo.RemoveTime( endDate );
			} 
			else 
			{
				this.endDate = UltraCalendarInfo.RemoveTime( startDate );
				this.startDate = UltraCalendarInfo.RemoveTime( endDate );
			}
            
			// Cached Day objects and the days list are dropped so they are rebuilt for the new
			// range.
			this.firstDay = null;
			this.lastDay = null;

			this.days = null;
		}
		#endregion Internal Methods

		#region Public Methods and Properties

		/// <summary>
		/// Returns the collection of continguous days that comprise this range.
		/// </summary>
		public DaysCollection Days
		{
			get
			{
				if ( null == this.days )
				{
					this.days = new DaysCollection( this.CalendarInfo );

					// Only selectable dates are added, so the collection can have gaps or be empty
					// within the range.
					for ( DateTime dt = this.startDate, endDt = this.endDate; dt <= endDt; dt = dt.AddDays( 1 ) )
					{
						if ( this.CalendarInfo.IsDateSelectable( dt ) )
						{
							this.days.Add( this.CalendarInfo.GetDay( dt, true ) );
						}
					}

					// Raised only when the list is built, not on every read of the property.
					this.NotifyPropChange( PropertyIds.SelectedDays );
				}
                
				return this.days;
			}
		}
		#endregion Public Methods and Properties
		
		#region Internal Methods

		internal bool IsDateInRange( DateTime date )
		{
			// The time is removed so any moment on the last day counts as in range.
			DateTime nDate = UltraCalendarInfo.RemoveTime( date );
			
			if ( nDate >= this.startDate && nDate <= this.endDate )
				return true;

			return false;
		}

		#endregion Internal Methods

		#region CalendarInfo

		/// <summary>
		/// Returns the associated calendar info.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public UltraCalendarInfo CalendarInfo
		{
			get
			{
				return this.owningCalendarInfo;
			}
		}

		#endregion // CalendarInfo

		#region ClearDaysCollection

		// Clears the cached days collection so it will get recalculated the next time
		// the Days property is requested.
		//
		internal void ClearDaysCollection( )
		{
			// Unlike Reset, the cached first and last Day objects are kept.
			this.days = null;
		}

		#endregion // ClearDaysCollection

	}

}
