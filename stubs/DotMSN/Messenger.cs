// Stand-in for the messenger service client library DotMSN (only the members ImporterMessenger's MessengerImporter calls).
// The messenger service itself can't be had: the account's contact list is the local text file named by the
// environment variable DOTMSN_CONTACTS, one contact a line, "name<TAB>e-mail" (a line without a tab is a contact
// with no e-mail address). Connect succeeds when that file exists; the user and password are not checked.
using System;
using System.Collections;
using System.IO;

namespace DotMSN
{
	public enum MSNStatus { ONLINE }

	public class MSNException : Exception
	{
		public MSNException(string message) : base(message) { }
	}

	public class MSNErrorEventArgs : EventArgs
	{
		public readonly string Error;
		public MSNErrorEventArgs(string error) { Error = error; }
	}

	public class Contact
	{
		public string Name, Mail;
		public override string ToString() { return Name + " <" + Mail + ">"; }
	}

	public class Messenger
	{
		public delegate void SynchronizationCompletedHandler(Messenger sender, EventArgs e);
		public delegate void ErrorReceivedHandler(Messenger sender, MSNErrorEventArgs e);
		public event SynchronizationCompletedHandler SynchronizationCompleted;
		public event ErrorReceivedHandler ErrorReceived;

		string file;
		bool connected;
		ArrayList allowed = new ArrayList();

		public bool Connected { get { return connected; } }
		public IEnumerable AllowedList { get { return allowed; } }

		public void Connect(string user, string password)
		{
			file = Environment.GetEnvironmentVariable("DOTMSN_CONTACTS");
			connected = file != null && File.Exists(file);
		}

		public void SetStatus(MSNStatus status) { }

		/// <summary>Reads the contact list, then raises SynchronizationCompleted, or ErrorReceived when it can't be read.</summary>
		public void SynchronizeList()
		{
			allowed.Clear();
			try
			{
				foreach (string line in File.ReadAllLines(file))
				{
					if (line.Trim().Length == 0) continue;
					string[] parts = line.Split('\t');
					allowed.Add(new Contact { Name = parts[0].Trim(), Mail = parts.Length > 1 ? parts[1].Trim() : null });
				}
			}
			catch (Exception e)
			{
				if (ErrorReceived != null) ErrorReceived(this, new MSNErrorEventArgs(e.Message));
				return;
			}
			if (SynchronizationCompleted != null) SynchronizationCompleted(this, EventArgs.Empty);
		}

		public void CloseConnection()
		{
			connected = false;
		}
	}
}
