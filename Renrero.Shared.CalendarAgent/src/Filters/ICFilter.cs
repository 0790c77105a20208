using Renrero.Shared.CalendarAgent.Filters;

namespace Renrero.Shared.CalendarAgent.Filters
{
	/// <summary>
	/// Shared declaration
	/// </summary>
	public class ICFilter
	{
		/// <summary>
		/// ShowInfo defaults to true.
		/// </summary>
		private bool showinfo = true;

		/// <summary>
		/// showinfo
		/// </summary>
		public bool ShowInfo
		{ 
			get { return showinfo; }
			set { showinfo = value; }
		}
	}
}
