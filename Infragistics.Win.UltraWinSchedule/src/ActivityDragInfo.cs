using System;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Holds the dates involved while an activity is being dragged.
	/// </summary>
	internal class ActivityDragInfo
	{
		/// <summary>
		/// Both dates are default(DateTime) until they are set.
		/// </summary>
		private DateTime startDragDate;
		private DateTime lastDragDate;

		public ActivityDragInfo()
		{
		}

		/// <summary>
		/// Date on which the drag started.
		/// </summary>
		public DateTime StartDragDate
		{
			get { return this.startDragDate; }
			set { this.startDragDate = value; }
		}

		/// <summary>
		/// Date the drag was last over.
		/// </summary>
		public DateTime LastDragDate
		{
			get { return this.lastDragDate; }
			set { this.lastDragDate = value; }
		}
	}
}
