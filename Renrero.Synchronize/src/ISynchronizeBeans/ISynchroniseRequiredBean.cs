namespace Renrero.Synchronize.ISynchronizeBeans
{
	/// <summary>
	/// Summary description for ISynchroniseRequired.
	/// </summary>
	public interface ISynchroniseRequiredBean
	{
		/// <summary>
		/// Flags naming where a change still has to be sent.
		/// </summary>
		bool All{get ; set;}
		bool Web{get ; set;}
		bool Palm{get ; set;}
		bool Outlook{get ; set;}
		bool OutlookExpress{get ; set;}
	}
}
