/*
 * Adds per-device deleted flags, per-device IDs and an Outlook last-modified time to the
 * ISyncInfoDirty flags.
 */
using System;

namespace Renrero.Synchronize.ISynchronizeBeans
{
	/// <summary>
	/// Summary description for ISyncInfo.
	/// </summary>
	public interface ISyncInfoBean : ISyncInfoDirty
	{
		bool PalmDeleted{get; set;}
		
		bool OutlookDeleted{get; set;}

		string PalmID{get; set;}

		string OutlookID{get; set;}

		DateTime OutlookLastModified{get; set;}
	}
}
