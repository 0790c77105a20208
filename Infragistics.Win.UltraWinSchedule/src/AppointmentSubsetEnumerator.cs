/*
 * Enumerates an AppointmentsSubsetCollection by passing it to the base enumerator, and adds a
 * strongly typed Current.
 */
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// AppointmentSubset Enumerator Class
	/// </summary>
	public class AppointmentSubsetEnumerator : DisposableObjectEnumeratorBase
	{
		#region Constructor
		internal AppointmentSubsetEnumerator( AppointmentsSubsetCollection AppointmentsSubset ): base( AppointmentsSubset ) {}
		#endregion 

		#region Current
		/// <summary>
		/// Reads the base IEnumerator.Current explicitly and casts the item to Appointment.
		/// </summary>
		public Appointment Current { get { return (Appointment)((System.Collections.IEnumerator)this).Current; } }
		#endregion
	}
}
