using System;
using System.Reflection;
using Renrero.Shared.Diagnostics;
using Renrero.Shared.CalendarBeans.DAO;
using Renrero.Shared.Utilities;

namespace Renrero.Shared.CalendarBeans.Contacts
{
	public abstract class Importer : IDisposable
	{
		// declare the event handling delegate 
		public delegate void FinishedImportingDelegate(FinishedImportingEventArgs args );

		protected delegate void ImportDelegate(FinishedImportingDelegate onFinished);

		protected ImportDelegate import;

		protected ContactList list;

		protected Group group;

		protected IFetchProgress progress;

		public Group Group
		{
			get
			{
				return group;
			}
			set
			{
				group = value;
			}
		}

		public ContactList ContactList
		{
			get
			{
				// Dispose only clears the list, so it is normally present; this rebuilds it if a
				// subclass sets it to null.
				if( list == null )
				{
					list = new ContactList();
				}
				return list;
			}
		}

		public IFetchProgress Progress 
		{
			get 
			{
				return progress;		
			}
		}
	
		public Importer()
		{
			list = new ContactList();
		}

		public abstract void BeginImport( FinishedImportingDelegate onFinished, IFetchProgress progress );
		
		public abstract bool IsInstalled();

		public abstract override string ToString();

		public abstract string[] DependencyList { get; }

		/// <summary>
		/// Friendly display name.  Must be implemented by child classes to return the name of 
		/// their e-mail application / protocol.
		/// </summary>
		public abstract string DisplayName { get; }

		#region IDisposable Members
		/// <summary>
		/// Clean up the importer, release resources.  Releases progress.
		/// </summary>
		public virtual void Dispose()
		{
			if( list != null ) list.Clear();
			if( progress != null )
			{
				// Finishes an unfinished progress before dropping it so the progress shows
				// completion.
				if( !progress.Finished ) progress.Finish();
				progress = null;
			}
			if( import != null ) import = null;
		}
		#endregion

		/// <summary>
		/// Attempt to load the dependent assemblies.
		/// </summary>
		public bool LoadDependentDlls()
		{
			foreach(string dll in DependencyList)
			{
				try
				{
					// DLLs load in order from the importer folder; the first failure stops the
					// loop and returns false.
					Assembly.LoadFrom(Constants.ImporterDllLocation+"\\"+ dll );
					Log.WriteLine(LogLevel.MINOR, " dll " + dll + "loaded successfully");
				}
				catch( Exception e )
				{
					Log.WriteLine(LogLevel.MAJOR, " could not load dll " + dll + ": " + e.Message );
					return false;
				}
			}

			Log.WriteLine(LogLevel.MINOR, "all dlls for " + this.ToString() + " have been successfully loaded ");
			return true;
		}

		/// <summary>
		/// Populate contacts into an existing contact list.
		/// </summary>
		public void PopulateContacts( ContactList contacts )
		{
			// Appends to this importer's own list; the argument is only read.
			foreach( Contact c in contacts )
			{
				list.Add(c);
			}
		}
	}
}
