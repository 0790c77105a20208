namespace SynoNor
{
	/// <summary>
	/// The calendar views the main window shows: one day, the working week, a week or a month.
	/// </summary>
	public enum Views { Day, WorkWeek, Week, Month }
}
