/*
 * Copies one database row into a sync-info bean, using a shared instance created on first use of
 * Instance over the driver singleton; callers take Instance and then call Load for each row.
 */
using System;
using System.Data;
using Renrero.Shared.DAO;
using Renrero.Synchronize.ISynchronizeBeans;

namespace Renrero.Synchronize.DAO
{
	public class SyncInfoDAO : Dao
	{
		private static SyncInfoDAO instance = null;

		protected SyncInfoDAO() : base(DBDriver.Instance)
		{
		}

		public static SyncInfoDAO Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new SyncInfoDAO();
				}
				return instance;
			}
		}

		public void Load(System.Data.DataRow row, ISyncInfoBean syncInfo)
		{
			syncInfo.PalmDeleted = (bool)row["palmdeleted"];
			syncInfo.OutlookDeleted = (bool)row["outlookdeleted"];
			syncInfo.PalmID = (string)row["palmid"];
			syncInfo.OutlookID = (string)row["outlookid"];
			// A missing modified time arrives as DBNull, so nothing is assigned and the bean keeps
			// whatever value it already had.
			if (row["outlookmodified"] is DateTime)
			{
				syncInfo.OutlookLastModified = (DateTime)row["outlookmodified"];
			}
			syncInfo.Database = false;
		}

	}
}
