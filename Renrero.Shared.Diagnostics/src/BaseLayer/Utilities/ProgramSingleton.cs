/*
 * Requests a named system mutex at construction and keeps whether this object obtained it, so a
 * program can tell if another instance already holds that name. The name is the executing
 * assembly's name unless an identifier is given. Dispose releases and closes the mutex.
 * BroadcastMessage sends a Windows message to every top-level window.
 */
using System;
using System.Threading;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Renrero.Shared.BaseLayer.Utilities
{
	public class ProgramSingleton : IDisposable
	{
		private Mutex _processSync = null;
		private bool _owned = false;

		public ProgramSingleton()
		{
			// Asks for initial ownership; _owned comes back false when the named mutex already
			// exists, and then this thread does not own it.
			_processSync = new Mutex(true, 
				Assembly.GetExecutingAssembly().GetName().Name, out _owned);
		}

		public ProgramSingleton(string identifier)
		{
			_processSync = new Mutex(true, 
				identifier, out _owned);
		}

		~ProgramSingleton()
		{
			try
			{
				Release();
			}
			catch( ApplicationException )
			{
				// The finalizer thread does not own the mutex; the system frees it when the owning thread ends.
			}
		}

		public bool IsSingleInstance
		{
			get{return _owned;}
		}

		public void BroadcastMessage( int msg )
		{
			// 0xffff is the Win32 HWND_BROADCAST handle, which delivers the message to every
			// top-level window.
			IntPtr HWND_BROADCAST = new IntPtr(0xffff);
			SendMessage( HWND_BROADCAST, msg, 0, 0 );
		}
		
		private void Release()
		{
			if( _owned )
			{
				_processSync.ReleaseMutex();
				_owned = false;
			}
		}

		[DllImport("User32.Dll")]
		public static extern IntPtr SendMessage( IntPtr hWnd, int msg, int wParam, int lParam );
		
		[DllImport("User32.Dll")]
		public static extern int RegisterWindowMessage( string lpString );

		#region IDisposable Members

		/// <summary>
		/// Release has to run before Close, because ReleaseMutex needs the handle to still be open.
		/// </summary>
		public void Dispose()
		{
			Release();
			_processSync.Close();
			_processSync = null;
			GC.SuppressFinalize( this );
		}

		#endregion
	}
}
