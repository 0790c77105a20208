namespace Renrero.Shared.Utilities
{
	using System;
	using System.IO;
	using System.Runtime.InteropServices;
	using System.Threading;
	using System.Reflection;

	/// <summary>
	/// Guards against a second running copy with a named system mutex. Only the first creator gets
	/// ownership.
	/// </summary>
	public class ProgramSingleton : IDisposable
	{
	    [DllImport("User32.Dll")]
        public static extern IntPtr SendMessage(
            IntPtr hWnd,
            int msg,
            int wParam,
            int lParam);
 
	    [DllImport("User32.Dll")]
	    public static extern int RegisterWindowMessage(string lpString);

		private Mutex _processSync;
		private bool _owned = false;
		private FileStream _lock;
		
		public ProgramSingleton()
		{
			// The mutex is named after the assembly, so every copy of the same program competes
			// for the same mutex.
			_processSync = new Mutex(true, Assembly.GetExecutingAssembly().GetName().Name, out _owned);
		}
		public ProgramSingleton(string identifier)
		{
			_processSync = new Mutex(true, identifier, out _owned);
			// Under Mono a named mutex is seen by its own process alone: a lock on a file named after it, in the
			// user's local data folder, is held as long as the mutex, so that a copy in another process sees it.
			if (_owned)
			{
				_lock = new FileStream(Path.Combine(Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)).FullName, identifier), FileMode.OpenOrCreate);
				try
				{
					_lock.Lock(0, 1);
				}
				catch (IOException)
				{
					Release();
				}
			}
		}
		~ProgramSingleton()
		{
			// The finalizer thread never owns the mutex, so ReleaseMutex throws here.
			try
			{
				Release();
			}
			catch (ApplicationException)
			{
			}
		}
		public bool IsSingleInstance
		{ 
			get { return _owned; }
		}
		/// <summary>
		/// HWND_BROADCAST sends the message to all top-level windows. SendMessage waits until each
		/// window has handled it.
		/// </summary>
		public void BroadcastMessage(int msg)
		{
			IntPtr HWND_BROADCAST = new IntPtr(0xffff);
			SendMessage(HWND_BROADCAST, msg, 0, 0);   
		}

		/// <summary>
		/// Only the owning instance releases, because ReleaseMutex throws when the calling thread
		/// does not own the mutex.
		/// </summary>
		private void Release()
		{
			if(_owned)
			{
				_processSync.ReleaseMutex();
				_owned = false;
				if (_lock != null)
					_lock.Close();
			}
		}


		#region IDisposable Members

		public void Dispose()
		{
			// Ownership must be released before Close, or other copies would see the mutex as
			// abandoned.
			Release();			// Release the mutex first
			_processSync.Close();
			_processSync = null;

			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
