using System;
using Infragistics.Shared;
using System.ComponentModel;
using Renrero.Shared.CalendarBeans.Calendars;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Summary description for AppointmentSubset.
	/// </summary>
	public class AppointmentsSubsetCollection : SubObjectsCollectionBase
	{
		/// <summary>
		/// The subset covers the range from subsetStartDate to subsetEndDate, with both ends
		/// inclusive, and it is rebuilt from the owner's appointments whenever their version
		/// changes.
		/// </summary>
		private DateTime subsetStartDate;
		private DateTime subsetEndDate;
		private UltraCalendarInfo owningCalendarInfo = null;
		private int initialCapacity = 50;
		/// <summary>
		/// This starts at 0, so the first read always rebuilds unless the owner's version is also
		/// 0.
		/// </summary>
		private int appointmentsCollectionVersion = 0;

		internal AppointmentsSubsetCollection(UltraCalendarInfo owningCalendarInfo,
												DateTime subsetStartDate,
												DateTime subsetEndDate,
												bool adjustDates)
		{
			this.owningCalendarInfo = owningCalendarInfo;

			// When adjustDates is set, the range is widened to whole days, from the earliest time
			// of the first day to the latest time of the last.
			if (adjustDates) 
			{
				this.subsetStartDate = UltraCalendarInfo.ForceEarliestTimeOfDay(subsetStartDate);
				this.subsetEndDate = UltraCalendarInfo.ForceLatestTimeOfDay(subsetEndDate);
			} 
			else 
			{
				this.subsetStartDate = subsetStartDate;
				this.subsetEndDate = subsetEndDate;
			}
		}

		public override int Count 
		{
			get
			{
				this.VerifyCollectionIsUpToDate();
				return base.Count;
			}
		}

		/// <summary>
		/// Every read path calls this first, so the contents follow the owner's Appointments
		/// lazily. A rebuild happens only when its Version differs from the version last seen.
		/// </summary>
		private void VerifyCollectionIsUpToDate()
		{
			if (this.appointmentsCollectionVersion != this.owningCalendarInfo.Appointments.Version)
			{
				this.InternalClear();

				foreach(Appointment appt in this.owningCalendarInfo.Appointments)
				{
					// A non-zero-length appointment that ends exactly at midnight on the start day
					// is skipped. For example, 22:00 to 00:00 belongs to the previous day only.
					if ((appt.EndDateTime == this.subsetStartDate.Date && appt.StartDateTime != appt.EndDateTime))
						continue;

					// An appointment is included if it starts inside the range, spans the whole
					// range, or ends inside it.
					if (
						(appt.StartDateTime >= subsetStartDate && appt.StartDateTime <= this.subsetEndDate) ||						
						(appt.StartDateTime < subsetStartDate && appt.EndDateTime > this.subsetEndDate) ||
						(appt.EndDateTime >= this.subsetStartDate && appt.EndDateTime <= this.subsetEndDate)
						)
						this.InternalAdd(appt);
				}

				// The version is recorded after the rebuild, so the next call skips the loop until
				// the owner changes again.
				this.appointmentsCollectionVersion = this.owningCalendarInfo.Appointments.Version;
			}
		}

		/// <summary>
		/// The subset is brought up to date first, so the index refers to the current appointments.
		/// </summary>
		public void RemoveAt(int index)
		{
			this.VerifyCollectionIsUpToDate();
			Appointment appt = (Appointment)GetItem(index);
			this.owningCalendarInfo.Appointments.Remove(appt);

			this.InternalRemove(index);
		}

		/// <summary>
		/// The appointment is removed from the owner, which holds the real data, and then from this
		/// subset's own list.
		/// </summary>
		public void Remove(Appointment value)
		{
			this.VerifyCollectionIsUpToDate();
			this.owningCalendarInfo.Appointments.Remove(value);

			this.InternalRemove(value);
		}

		/// <summary>
		/// Gets the Appointment at the specified position.
		/// </summary>
		public Appointment this[int index]
		{
			get
			{
				this.VerifyCollectionIsUpToDate();
				return (Appointment)GetItem(index);
			}
		}

	    /// <summary>
		/// A value representing the initial capacity of the collection.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		protected override int InitialCapacity
		{
			get
			{
				return this.initialCapacity;
			}
		}

		/// <summary>
		/// Returns the owning calendar info.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[Browsable(false)]
		public UltraCalendarInfo CalendarInfo
		{
			get
			{
				return this.owningCalendarInfo;
			}
		}

		/// <summary>
		/// Each removal from the owner can change its version. The loop reads the built list
		/// directly, since this.Count or this[i] would rebuild the subset and shift the indexes.
		/// </summary>
		public void Clear()
		{			
			this.VerifyCollectionIsUpToDate();
			for(int i = 0; i < base.Count; i++)
			{
				this.owningCalendarInfo.Appointments.Remove((Appointment)GetItem(i));
			}
			this.InternalClear();
		}

		/// <summary>
		/// Returns the enumerator for the collection
		/// </summary>
		public AppointmentSubsetEnumerator GetEnumerator() 
		{ 
			this.VerifyCollectionIsUpToDate();
			return new AppointmentSubsetEnumerator( this ); 
		}

		#region Abstract implementation

		// IsReadOnly
		public override bool IsReadOnly
		{
			// Items are added only by the rebuild, not by callers.
			get 
			{ 
				return true; 
			}
		}

		// CopyTo
		public override void CopyTo( Array array, int index )
		{
			this.VerifyCollectionIsUpToDate();
			base.CopyTo( array, index );
		}

		// CreateArray
		protected override object[] CreateArray() { return new Appointment[this.Count]; }
		#endregion 

        #region All
        // All 
        public override object[] All
        {
            get
            {
                this.VerifyCollectionIsUpToDate();
                return base.All;
            }
            set
            {
                // The contents are derived from the owner, so they cannot be assigned directly.
                throw new System.NotSupportedException();
            }
        }
        #endregion // All

		#region IndexOf
		/// <summary>
		/// The subset is refreshed first so that the index matches the current contents.
		/// </summary>
		public override int IndexOf( object obj )
		{
			this.VerifyCollectionIsUpToDate();
			return List.IndexOf( obj );
		}
		#endregion // IndexOf
		#region CopyTo
		public void CopyTo( Appointment[] array, int index )
		{
			this.CopyTo( (Array)array, index );
		}
		#endregion // CopyTo
	}
}
