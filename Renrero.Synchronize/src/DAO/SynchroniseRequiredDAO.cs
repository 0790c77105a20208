/*
 * Fills either a sync-required bean or a sync-dirty bean from one database row, with the overload
 * picked by the bean's type; both overloads read the palm, outlook and outlookExpress columns. One
 * instance is created on the first read of Instance and then reused.
 */
using System.Data;
using Renrero.Shared.DAO;
using Renrero.Synchronize.ISynchronizeBeans;

namespace Renrero.Synchronize.DAO
{
	public class SynchroniseRequiredDAO : Dao
	{
		private static SynchroniseRequiredDAO instance = null;

		protected SynchroniseRequiredDAO() : base(DBDriver.Instance)
		{
		}

		public static SynchroniseRequiredDAO Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new SynchroniseRequiredDAO();
				}
				return instance;
			}
		}

		public void Load(System.Data.DataRow row, ISynchroniseRequiredBean syncReq)
		{
			// All has no column here and is always set to false.
			syncReq.All = false;
			syncReq.Web = (bool)row["web"];
			syncReq.Palm = (bool)row["palm"];
			syncReq.Outlook = (bool)row["outlook"];
			syncReq.OutlookExpress = (bool)row["outlookExpress"];
		}

		public void Load(System.Data.DataRow row, ISyncInfoDirty syncDirty)
		{
			syncDirty.Palm = (bool)row["palm"];
			syncDirty.Outlook = (bool)row["outlook"];
			syncDirty.OutlookExpress = (bool)row["outlookExpress"];
			syncDirty.Database = false;
		}
	}
}
