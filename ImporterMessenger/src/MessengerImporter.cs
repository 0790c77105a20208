/*
 * Imports the contacts of an MSN Messenger account into the importer's contact list. BeginImport
 * starts progress reporting, asks the user for a login, then runs OnBeginImport asynchronously.
 * OnBeginImport connects and requests a list synchronization. When the synchronization completes,
 * the handler converts the allowed contacts, closes the connection and calls the stored finished
 * callback. A library error or a failed login also ends by calling that callback.
 */
using System;

using Renrero.Shared.CalendarBeans.Contacts;

using Renrero.Shared.Diagnostics;
using Renrero.Shared;

using System.ComponentModel;


using Renrero.Shared.CalendarBeans.DAO;

namespace ImporterMessenger
{
	//I'm too lazy to pass this parameter around to the callbacks in the DotMSN library
	//Forgive me.
	public class MessengerImporter : Importer {
		private static string name="MessengerImporter";
		private static string[] dependencyList={"DotMSN.dll"};
		private static string displayName="MSN Messenger";
		/// <summary>
		/// The constructor creates this instance. It is set to null after a finished
		/// synchronization, and the Messenger property then creates a new one on next use.
		/// </summary>
		private DotMSN.Messenger messenger;

		private Importer.FinishedImportingDelegate onFinished;
		private AuthorizeInfo ai;
		public override string DisplayName { get { return displayName; } }
		private DotMSN.Messenger Messenger {
			get {
				if (messenger == null) {
					messenger=new DotMSN.Messenger();
				}
				return messenger;
			}
		}

		public override string[] DependencyList {
			get {
				return dependencyList;
			}
		}

		public static string Name {	get { return name; } }

		public MessengerImporter() {
			messenger=new DotMSN.Messenger();
		}

		/// <summary>
		/// Logs the library error and reports the import as finished, so the caller is not left
		/// waiting for a synchronization that will not come.
		/// </summary>
		private void OnErrorReceived(DotMSN.Messenger sender,DotMSN.MSNErrorEventArgs e) {
			Log.WriteLine(LogLevel.ERROR," error received while importing contacts from MSN messenger "+e.Error.ToString());
			if (onFinished!=null) {
				onFinished(new FinishedImportingEventArgs(this));
			}
		}

		private void OnSynchronizationCompleted(DotMSN.Messenger sender,EventArgs e) {
			try {
				// Only contacts on the allowed list are read. Contacts without an email address
				// convert to null and are skipped.
				foreach (DotMSN.Contact c in Messenger.AllowedList) {
					Log.WriteLine(LogLevel.DEBUG," name is " + c);
					Contact contact=ConvertToContact(c);
					if (contact!=null)
						list.Add(contact);
				}
				// Goes through the field rather than the property so that no new instance is
				// created just to be closed.
				messenger.CloseConnection();
				messenger=null;
				if (onFinished!=null) {
					onFinished(new FinishedImportingEventArgs(this));
				}
			} catch (Exception ex) {
				Log.WriteLine(LogLevel.ERROR," error accessing messenger contact list " + ex.Message);
			}
		}

		/// <summary>
		/// Handlers are attached before Connect so that events raised during the login reach this
		/// class. Returns true only when the connection succeeded and the list sync was requested;
		/// the contacts arrive later in OnSynchronizationCompleted.
		/// </summary>
		private bool StartMSN(string uname,string psswd) {
			try {
				Messenger.SynchronizationCompleted += new DotMSN.Messenger.SynchronizationCompletedHandler(OnSynchronizationCompleted);
				Messenger.ErrorReceived+=new DotMSN.Messenger.ErrorReceivedHandler(OnErrorReceived);
				Messenger.Connect(uname,psswd);

				if (Messenger.Connected) {
					Log.WriteLine(LogLevel.DEBUG,"Connected to MSN Messenger!");
					Messenger.SetStatus(DotMSN.MSNStatus.ONLINE);
					Log.WriteLine(LogLevel.DEBUG,"Status set to online!");

					Messenger.SynchronizeList();
					return true;
				} else {
					return false;
				}
			} catch (DotMSN.MSNException e) {
				Log.WriteLine(LogLevel.WARNING,"Failed to connect to MSN Messenger: " + e.Message);
				return false;
			} catch (Exception e) {
				Log.WriteLine(LogLevel.WARNING,"Failed to connect to MSN Messenger: " + e.Message);
				return false;
			}
		}

		public override bool IsInstalled() {
			return true;
		}

		public override void BeginImport(Importer.FinishedImportingDelegate onFinished,IFetchProgress progress) {
			this.progress=progress;

			progress.Start();

			// The result may be null, which OnBeginImport checks before using it.
			ai=progress.Authorize("Please login to MSN Messenger ");
			import=new ImportDelegate(OnBeginImport);
			import.BeginInvoke(onFinished,null,null);

		}

		public void OnBeginImport(Importer.FinishedImportingDelegate onFinished) {
			this.onFinished=onFinished;
			// An empty user id or password skips the connection attempt and goes straight to the
			// failure branch.
			if (ai!=null && ai.Userid!="" && ai.Password!="" && StartMSN(ai.Userid,ai.Password)) {
				//MSN messenger apps cannot close until they disconnect.
			} else {
				Log.WriteLine(LogLevel.ERROR,"Failed to connect to messenger");
				Progress.Finish();
				if (onFinished!=null) {
					onFinished(new FinishedImportingEventArgs(this));
				}
			}

		}


		public ImportedContact ConvertToContact(DotMSN.Contact msnContact) {
			//Messenger app has content, break it down:
			if (msnContact.Mail!=null && msnContact.Mail!="") {
				// A missing display name becomes an empty string. The importer's name marks where
				// the contact came from.
				return new ImportedContact(msnContact.Name==null?"":msnContact.Name,"",msnContact.Mail,false,name);
			} else {
				return null;
			}
		}

		public override string ToString() {
			return name;
		}

		public override void Dispose() {
			base.Dispose();
			// Closes a connection still open when the import is disposed mid-sync.
			if (messenger != null) {
				messenger.CloseConnection();
			}
			messenger=null;
			ai=null;
		}
	}
}
