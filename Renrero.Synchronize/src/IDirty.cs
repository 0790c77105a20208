namespace Renrero.Synchronize
{
	/// <summary>
	/// Summary description for IDirty.
	/// </summary>
	public interface IDirty 
	{
		/// <summary>
		/// Whether the local database copy needs syncing.
		/// </summary>
		bool Database{ set; get;}
	}
}
