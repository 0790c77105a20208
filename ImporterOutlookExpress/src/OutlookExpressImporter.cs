/*
 * Imports contacts from an Outlook Express address book through a WABLib COM object that is
 * created lazily and shared by every instance. BeginImport starts the progress sink and runs
 * OnBeginImport asynchronously through a delegate. That method checks that the address book opens,
 * walks each entry by index, converts entries with a home email, adds them to ContactList, then
 * invokes the finished callback. Dispose closes and clears the shared object, so the next access
 * builds a new one.
 */
using System;
using Renrero.Shared.CalendarBeans.Contacts;
using Renrero.Shared.Diagnostics;

namespace ImporterOutlookExpress
{
    public class OutlookExpressImporter : Importer
    {
        private static WABLib.wjwabClass wab;

        /// <summary>
        /// Creates the COM object on first access only; after Dispose sets the field to null, the
        /// next read creates a fresh instance.
        /// </summary>
        private static WABLib.wjwabClass Wab
        {
            get { 
                if (wab == null) {
                    wab = new WABLib.wjwabClass();
                }
                return wab; 
            }
        }
        /// <summary>
        /// Returned by Name and ToString, and passed as the last argument of every ImportedContact
        /// this importer builds.
        /// </summary>
        private static string name = "OutlookExpressImporter";

        private static string[] dependencyList = new string[] { "Interop.WABLib.dll" };

        private static string displayName = "Outlook Express";

        /// <summary>
        /// This is the name of this Importer.
        /// </summary>
        public static String Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// Get the friendly name for this Importer
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return displayName;
            }
        }

        public override string[] DependencyList
        {
            get
            {
                return dependencyList;
            }
        }

        /// <summary>
        /// A nonzero return from Open("") counts as installed; a zero return or any exception is
        /// logged and yields false. A successful check leaves the shared address book open for the
        /// import loop.
        /// </summary>
        public override bool IsInstalled()
        {
            try
            {
                if (Wab.Open("") == 0)
                {
                    Log.WriteLine(LogLevel.ERROR, "Failed to open outlook express express ");
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                Log.WriteLine(LogLevel.ERROR, "Failed to open outlooke express " + e.Message);
            }

            return false;
        }

        /// <summary>
        /// Begin executing the import.  This method executes asynchronously, concurrently with the other
        /// methods of this class.
        /// </summary>
        public override void BeginImport(FinishedImportingDelegate onFinished, Renrero.Shared.CalendarBeans.DAO.IFetchProgress progress)
        {

            this.progress = progress;
            // Start runs on the caller's thread, before the import work is queued.
            progress.Start();
            import = new ImportDelegate(OnBeginImport);
            import.BeginInvoke(onFinished, null, null);
            
        }

        /// <summary>
        /// If the address book fails to open, this shows a message through Progress.InvokeIt, calls
        /// Progress.Finish and still invokes onFinished, so callers get a completion either way.
        /// </summary>
        private void OnBeginImport(FinishedImportingDelegate onFinished)
        {
           
            if (!IsInstalled())
            {
                Progress.InvokeIt(new Func<string, System.Windows.Forms.DialogResult>(Renrero.Shared.SMessageBox.Show), new object[] { " Outlook Express failed to open " });
                Log.WriteLine(LogLevel.ERROR, "Unable to open outlook express");
                Progress.Finish();
                if (onFinished != null)
                {
                    onFinished(new FinishedImportingEventArgs(this));
                }
                return;
            }

            // GetCount is read again on every pass. When Select returns 0 the failure is logged,
            // but the loop still converts whatever entry is current.
            for (short i = 0; i < Wab.GetCount(); i++)
            {

                if (Wab.Select(i) == 0)
                {
                    
                    Log.WriteLine(LogLevel.ERROR, "Unable to open selected contact in outlook express");
                }

                ImportedContact c = ConvertToContact(Wab);

                if (c != null)
                {
                    ContactList.Add(c);
                }

            }


            if (onFinished != null)
            {
                onFinished(new FinishedImportingEventArgs(this));
            }
        }

        /// <summary>
        /// Returns null for an entry whose HomeEmail is null or empty, and the loop skips it. The
        /// surname is removed from Name: with Name "Ann Lee" and Surname "Lee", the first name
        /// becomes "Ann". Replace removes every occurrence, and a null Surname becomes "".
        /// </summary>
        public ImportedContact ConvertToContact(WABLib.wjwabClass wab)
        {
            String emailAddress = wab.GetValue("HomeEmail");

            if (emailAddress != null && emailAddress != "")
            {
                String firstName = wab.GetValue("Name");
                String lastName = (wab.GetValue("Surname") ?? "").Trim();

                if (lastName != null && lastName.Length > 0)
                {
                    if (firstName != null)
                    {
                        firstName = firstName.Replace(lastName, "").Trim();
                    }
                }
                else
                {
                    lastName = "";
                }

                return new ImportedContact(firstName == null ? "" : firstName, lastName, emailAddress, false, name);
            }
            else
            {
                return null;
            }
        }

        public override string ToString()
        {
            return OutlookExpressImporter.name;
        }

        /// <summary>
        /// Because the COM object is static, disposing any one instance closes it for all
        /// instances.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (wab != null)
            {
                wab.Close();
            }
            wab = null;
        }
    }


}
