namespace Renrero.Synchronize
{
	/// <summary>
	/// Summary description for SyncDevice.
	/// </summary>
	public class SyncDevice
	{
		private SyncInfo.DeviceName deviceName;
		private string dirtycol;
		private string deletedcol;
		private string idcol;

		public SyncInfo.DeviceName DeviceName
		{
			get {return deviceName;}
			set { deviceName = value;}
		}

		public string Dirtycol
		{
			get { return dirtycol;}
			set {dirtycol = value;}
		}

		public string Deletedcol
		{
			get {return deletedcol;}
			set {deletedcol = value;}
		}

		public string Idcol
		{
			get {return idcol;}
			set { idcol = value;}
		}

		public SyncDevice(SyncInfo.DeviceName deviceName)
		{
			this.deviceName = deviceName;
			// Column names for the device's dirty, deleted and id fields; any device other than
			// the two Outlook kinds maps to the palm columns.
			if (deviceName.Equals(SyncInfo.DeviceName.Outlook)) {
				dirtycol = "outlook";
				deletedcol = "outlookdeleted";
				idcol = "outlookid";
			} else if (deviceName.Equals(SyncInfo.DeviceName.OutlookExpress)) {
				dirtycol = "outlookExpress";
				deletedcol = "outlookExpressdeleted";
				idcol = "outlookexpressid";
			} else {
				dirtycol = "palm";
				deletedcol = "palmdeleted";
				idcol = "palmid";
			}
		}
		
		// Note this is used by SyncInfo for setting and gettting the modified flags
		// for the online stuff as the flag is stored in the database with the data
		// and not in the syncInfo, hence you will not find these in the syncInfo class
		public void SetDirtyDevice(SyncInfo info, bool flag) 
		{							
			// Changing one device's flag marks the other two devices as needing sync, so the
			// change is passed on; setting the same value does nothing.
			if (deviceName.Equals(SyncInfo.DeviceName.Palm)) {
				if (info.Palm != flag) {
					info.Palm = flag;
					info.Outlook = true;
					info.OutlookExpress = true;
				}
			} else if (deviceName.Equals(SyncInfo.DeviceName.Outlook)) {
				if (info.Outlook != flag) {										
					info.Outlook = flag;
					info.OutlookExpress = true;
					info.Palm = true;
				}
			} else if (deviceName.Equals(SyncInfo.DeviceName.OutlookExpress)) {
				if (info.OutlookExpress != flag) {										
					info.OutlookExpress = flag;
					info.Outlook = true;
					info.Palm = true;
				}
			}
		}
	}
}
