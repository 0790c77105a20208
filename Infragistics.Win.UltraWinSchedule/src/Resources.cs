using System;

/// <summary>
/// Declared in the global namespace and reached through global:: below. The customizer is created
/// once and shared by all callers.
/// </summary>
internal class ResourceCustomizerLocator
{
	internal static readonly Infragistics.Shared.ResourceCustomizer Customizer = new Infragistics.Shared.ResourceCustomizer();
}

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Provides access to the control resources.
	/// </summary>
	public class Resources
	{
		/// <summary>
		/// Private, so this class is only used for its static member.
		/// </summary>
		private Resources() { }

		/// <summary>
		/// The <see cref="Infragistics.Shared.ResourceCustomizer"/> used to modify the control's resources.
		/// </summary>
		public static Infragistics.Shared.ResourceCustomizer Customizer
		{
			get
			{
				return global::ResourceCustomizerLocator.Customizer;
			}
		}
	}

	/// <summary>
	/// Used by <see cref="UltraDayView"/> to provide SelectableItem capabilities to single or multiple time slots on the screen.
	/// </summary>
	public class SelectableTimeSlot : Infragistics.Shared.ISelectableItem
	{
		private UltraDayView dayView;
		private DateTime startDateTime;
		private DateTime endDateTime;
		private SelectableTimeSlotType type = SelectableTimeSlotType.TimeSlotSelection;
		private int overallPosition = 0;

		/// <summary>
		/// Constructor
		/// </summary>
		internal SelectableTimeSlot( UltraDayView dayView, DateTime startDateTime, DateTime endDateTime, SelectableTimeSlotType type, int overallPosition )
		{
			this.dayView = dayView;
			this.startDateTime = startDateTime;
			this.endDateTime = endDateTime;
			this.type = type;
			this.overallPosition = overallPosition;
		}

		/// <summary>
		/// Returns true if the specified object is a time slot with the same start and end times.
		/// </summary>
		public override bool Equals(object obj)
		{
			// An exact type match is required, so instances of a derived type are never equal to a
			// SelectableTimeSlot.
			if(obj == null || obj.GetType() != typeof(SelectableTimeSlot))
				return false;
			else
				return (SelectableTimeSlot)obj == this;
		}

		/// <summary>
		/// Compares a time slot with an object by start and end times.
		/// </summary>
		public static bool operator ==( SelectableTimeSlot a, object b )
		{
			// A null right-hand side matches only a null left-hand side.
			if ( b == null )
				return object.ReferenceEquals( a, null );

			if ( object.ReferenceEquals( a, null ) || b.GetType() != typeof(SelectableTimeSlot) )
				return false;

			return a.StartDateTime == ((SelectableTimeSlot)b).StartDateTime && a.EndDateTime == ((SelectableTimeSlot)b).EndDateTime;
		}

		/// <summary>
		/// Returns the hash code of the object.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Compares a time slot with an object by start and end times.
		/// </summary>
		public static bool operator !=( SelectableTimeSlot a, object b )
		{
			if ( b == null )
				return !object.ReferenceEquals( a, null );

			if ( object.ReferenceEquals( a, null ) || b.GetType() != typeof(SelectableTimeSlot) )
				return true;

			return a.StartDateTime != ((SelectableTimeSlot)b).StartDateTime || a.EndDateTime != ((SelectableTimeSlot)b).EndDateTime;
		}

		#region ISelectableItem Members
		bool Infragistics.Shared.ISelectableItem.IsSelectable
		{
			get { return true; }
		}

		bool Infragistics.Shared.ISelectableItem.IsTabStop
		{
			get { return true; }
		}

		bool Infragistics.Shared.ISelectableItem.IsDraggable
		{
			get { return false; }
		}

		bool Infragistics.Shared.ISelectableItem.IsSelected
		{
			// Selection is decided by the start time alone, checked against the day view's
			// selected range.
			get { return this.dayView.IsDateTimeInSelectedTimeSlotRange( this.StartDateTime ); }
		}

		#endregion // ISelectableItem Members
		
		#region Style Properties
		internal DateTime StartDateTime
		{
			get
			{
				return this.startDateTime;
			}

		}

		internal DateTime EndDateTime
		{
			get
			{
				return this.endDateTime;
			}
		}

		internal SelectableTimeSlotType Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		}

		internal int OverallPosition
		{
			get
			{
				return this.overallPosition;
			}
		}
		#endregion Style Properties

		/// <summary>
		/// Both ends move by the same amount, so the duration is kept. Fractions are allowed: 0.5
		/// shifts the slot by 12 hours. Type and OverallPosition are unchanged.
		/// </summary>
		internal void OffsetTimeSlot( double numberOfDaysToOffset )
		{
			this.startDateTime = this.startDateTime.AddDays( numberOfDaysToOffset );
			this.endDateTime = this.endDateTime.AddDays( numberOfDaysToOffset );
		}
	}
}
