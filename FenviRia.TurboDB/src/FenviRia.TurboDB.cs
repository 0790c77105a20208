namespace FenviRia.TurboDB
{
    using System;
    using System.Data.Common;
    using System.Data.Odbc;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.IO;
    using System.Text;
	using System.Resources;

/*--------------------------------------
 TurboDBLicenseProvider
--------------------------------------*/

    public class TurboDBLicenseProvider : LicenseProvider
    {

	  /// <summary>
	  /// Validates a key and returns whether it is unlocked. It throws a LicenseException for a
	  /// damaged key or an expired trial at runtime.
	  /// </summary>
	  protected bool TestKey(string key, LicenseUsageMode usageMode, Type type, object instance)
      {
         // A key must be exactly 256 characters. Any other length is treated as damaged before the
         // date characters are read.
         if (key.Length != 256)
         {
            throw new
            LicenseException(type, instance, "The license information for TurboDB.NET is damaged.");
         }
         else
         {
            bool isUnlocked;
            System.DateTime myKeyDate;

            try
            {
               // Characters 4, 9 and 10 hold year, month and day as raw char values. An
               // out-of-range value makes the constructor throw, which is reported as a damaged
               // key. For example, chars 2024, 5 and 1 give a start of 1 May 2024.
               myKeyDate = new DateTime((short)(key[4]), (short)(key[9]), (short)(key[10]));
            }
            catch (Exception)
            {
               throw new LicenseException(type, instance,
               "The license information for TurboDB.NET is damaged.");
            }

            // Only this exact date marks an unlocked key. Any other date makes it a trial key
            // whose date is the trial's start.
            isUnlocked = myKeyDate.CompareTo(new DateTime(1964, 03, 11)) == 0;

            // Design-time use is never limited by the trial date. Only the runtime mode checks
            // expiry.
            if (!isUnlocked && (usageMode == LicenseUsageMode.Runtime))
            {
               // A start date in the future counts as expired, so moving the key date forward does
               // not extend the trial.
               if (myKeyDate > DateTime.Today)
               {
                  throw new
                  LicenseException(type, instance, "This application uses a trial version of TurboDB.NET and runs for three days. This period has now expired.");
               }
               else if (myKeyDate.AddDays(3) < DateTime.Today)
               {
                  throw new
                  LicenseException(type, instance,
                  "This application uses a trial version of TurboDB.NET and runs for three days. This period has now expired.");
               }
            }
            // Callers use false to mean a trial key.
            return isUnlocked;
        }
    }

    /// <summary>
    /// At runtime this checks the key already saved with the application. At design time it reads
    /// the key file, stamps trial keys with today's date and saves the key.
    /// </summary>
    public override System.ComponentModel.License GetLicense(LicenseContext context, Type type, object instance,
        bool allowExceptions)
    {
        TurboDBLicense license = null;

        // Without a context there is nowhere to read or save a key, so no licence is granted.
        if (context == null)
            return license;

        try
        {
            if (context.UsageMode == LicenseUsageMode.Runtime)
            {
                string normalKey = context.GetSavedLicenseKey(type, null);

                // A null saved key skips validation, but a licence is still created from it.
                if (normalKey != null)
                  TestKey(normalKey, context.UsageMode, type, instance);
                license = new TurboDBLicense(this, normalKey);
            }
            else
            {
                // Get the file location of the currently executing assembly. This is the file
                // we're going to check for the .lic later
                ITypeResolutionService typeResService = (ITypeResolutionService)
                        context.GetService(typeof (ITypeResolutionService));
                String dllLocation = typeResService.GetPathOfAssembly(type.Assembly.GetName());
                // The key file is expected in the same folder as the assembly that defines the
                // licensed type, with this fixed name.
                String keyFileName = Path.GetDirectoryName(dllLocation) + "\\FenviRia.TurboDB.lic";

                // Read the license key from the disk
                string key;
                try
                {
                    FileStream keyFile = new FileStream(keyFileName, FileMode.Open);
                    // ReadString expects a length-prefixed string in UTF-16, so the key file must
                    // have been written the same way.
                    BinaryReader reader = new BinaryReader(keyFile, System.Text.Encoding.Unicode);
                    key = reader.ReadString();
                    reader.Close();
                    keyFile.Close();
                }
                catch (Exception)
                {
                    // A missing file, an unreadable stream and a bad length prefix all end here
                    // with the same message.
                    throw new LicenseException(type, instance, "The license information for TurboDB.NET cannot be found or is damaged.");
                }

                if (!TestKey(key, context.UsageMode, type, instance))
                {
                  StringBuilder sb = new StringBuilder(key);
                  // Rewriting the date characters to today starts the three-day trial when the
                  // licence is first created at design time, and the new key is what gets embedded
                  // for runtime.
                  sb[4] = (char)System.DateTime.Today.Year;
                  sb[9] = (char)System.DateTime.Today.Month;
                  sb[10] = (char)System.DateTime.Today.Day;
                  key = sb.ToString();
                }
                // The saved key is stored in the licence context so that runtime use can fetch it
                // later with GetSavedLicenseKey.
                context.SetSavedLicenseKey(type, key);
                license = new TurboDBLicense(this, key);
            }
        }
        catch (LicenseException)
        {
            // When exceptions are not allowed, any licence failure comes back as a null licence
            // instead.
            if (allowExceptions)
                throw;
            license = null;
        }
        return license;
       }

    }   // TurboDBLicenseProvider

/*--------------------------------------
 TurboDBFlushMode
--------------------------------------*/

    /// <summary>
    /// This is an enumerator to specify the flush mode when performing an update on the changes to
    /// the database.
    /// </summary>
    public enum TurboDBFlushMode:int
    {
        /// <summary>
        /// <para>Secure means that both the data in the TurboDB provider as well as the operating system
        /// buffer are being flushed to the disk. This is a lot slower than the Fast option below.</para>
        /// <para>You can however rely on the fact that in case of a power failure of any kind your
        /// database will keep the changes.</para>
        /// </summary>
		Secure = 0,

        /// <summary>
        /// <para>For performance reasons the changes to the database pages will not be written to disk.
        /// The data resides in the system buffers for a period of up to 30 seconds in most cases.</para>
        /// </summary>
		Fast = 1,

        /// <summary>
        /// <para>Changes are written to disk securely, but without waiting on every page while the
        /// application works in the foreground.</para>
        /// </summary>
		IfForegroundHasStopped = 2
	}

/*--------------------------------------
 TurboDBLockType
--------------------------------------*/

    /// <summary>
    /// <para>This is an enumerator to specify the locking mode of a select statement when querying a
    /// TurboDB database.</para>
    /// <para><b>Read</b> means that supplied row locks are to be disregarded when data is returned
    /// to the client.</para>
    /// <para><b>Write</b> means that each row fetched will be locked at the TurboDB level so that
    /// other clients will be prevented form viewing or modifying that record until a commit or
    /// rollback has occurred.</para>
    /// </summary>
	public enum TurboDBLockType:int
	{
        /// <summary>
        /// <para>Read means that supplied row locks are to be disregarded when data is returned
        /// </para>
        /// </summary>
		Read = 0,

        /// <summary>
        /// <para>Write means that each row fetched will be locked at the TurboDB level so that
        /// other clients will be prevented form viewing or modifying that record until a commit or
        /// rollback has occurred.</para>
        /// </summary>
		Write = 1
	}

/*--------------------------------------
 TurboDBPasswordNeededEventHandler
--------------------------------------*/

    /// <summary>
    /// <para>This event is triggered when a TurboDBConnection is attempt to connect and failed. In
    /// most cases the reason for the failed connection is that no password has been provided or
    /// an incorrect password has been provided. When the event is triggered an event handler can then
    /// designate a TurboDBConnection.Password and force a retry of the connection.</para>
    /// </summary>
    [Serializable]
    public delegate void TurboDBPasswordNeededEventHandler(object sender , TurboDBPasswordNeededEventArgs e);

/*--------------------------------------
 TurboDBRowUpdatedEventHandler
--------------------------------------*/

    /// <summary>
    /// This event is raised after an update statement has been executed against the database for a
    /// TurboDBDataAdapter.
    /// </summary>
    public delegate void TurboDBRowUpdatedEventHandler(object sender, System.Data.Common.RowUpdatedEventArgs e);

/*--------------------------------------
 TurboDBRowUpdatingEventHandler
--------------------------------------*/

    /// <summary>
    /// This event is raised before an update statement has been executed against the database for a
    /// TurboDBDataAdapter.
    /// </summary>
    public delegate void TurboDBRowUpdatingEventHandler(object sender, System.Data.Common.RowUpdatingEventArgs e);

/*--------------------------------------
 TurboDBType
--------------------------------------*/
/// <summary>
/// TurboDBType denotes the different options for each column in the database.
/// </summary>
public enum TurboDBType:int
{
		/// <summary>
		/// These numeric values are fixed. Changing or reordering them alters the meaning of any
		/// stored or exchanged column type value.
		/// </summary>
		String = 0,
		SmallInt = 1,
		Float = 2,
		Byte = 3,
		Boolean = 4,
		Date = 5,
		Memo = 6,
		Enum = 7,
		AutoInc = 8,
		Link = 9,
		Blob = 10,
		Relation = 11,
		Time = 12,
		Integer = 13,
		DateTime = 14,
		WideString = 15,
		WideMemo = 16,
		LargeInt = 17,
		Guid = 18
}

/*--------------------------------------
 TurboDBInfoMessageEventHandler
--------------------------------------*/

    /// <summary>
    /// This event is raised when the TurboDB provider has encountered serious problems inside the
    /// server. After successfully raising the infomessage event, the connection to TurboDB is dropped,
    /// and further usage of that connection object is prohibited. You should be able to catch, log,
    /// and inform the end user about what happened using this event handler. Again, this usually
    /// means the connection will need to be closed by the developer.
    /// </summary>
    [Serializable]
    public delegate void TurboDBInfoMessageEventHandler(object sender, TurboDBInfoMessageEventArgs e);
    
}
