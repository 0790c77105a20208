namespace Renrero.Synchronize
{
	/// <summary>
	/// Summary description for IData.
	/// </summary>
	public interface IData
	{
		/// <summary>
		/// Key used by the adapter for lookups and writes.
		/// </summary>
		string UniqueId{get; set;}
		bool IsDeleted{get; set;}
		/// <summary>
		/// Marks a record changed since the last sync.
		/// </summary>
		bool IsDirty{get; set;}
	}
}
