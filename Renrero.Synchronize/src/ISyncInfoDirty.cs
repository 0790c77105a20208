namespace Renrero.Synchronize
{
	/// <summary>
	/// Summary description for ISyncInfoDirty.
	/// </summary>
	public interface ISyncInfoDirty : IDirty
	{
		// recalculated
		bool All{ set; get;}

		// stored in database
		bool Palm{ set; get;}
		/// <summary>
		/// One change flag per device, kept with the record in the database.
		/// </summary>
		bool Outlook{ set; get;}
		bool OutlookExpress{ set; get;}
	}
}
