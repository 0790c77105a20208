/*
 * Wraps a named system mutex requested at construction and records in _owned whether this object
 * holds it. Release calls ReleaseMutex only when _owned is set. Wait blocks to take the mutex
 * again, and Dispose releases it without closing the handle.
 */
using System;
using System.Threading;

namespace Renrero.Shared.BaseLayer.Utilities
{
	public class WinMutex : IDisposable
	{
		private Mutex _processSync;

		public bool Owned
		{
			get{return _owned;}
		}
		
		private bool _owned = false;

		public WinMutex( string name )
		{
			_processSync = new Mutex( true, name, out _owned );
		}

		~WinMutex()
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

		public void Release()
		{
			if( _owned )
			{
				_processSync.ReleaseMutex();
				_owned = false;
			}
		}

		public void Wait( int millis )
		{
			// _owned is set only when the wait succeeds within millis milliseconds; on a timeout
			// it keeps its previous value.
			if( _processSync.WaitOne( millis, true ) )
			{
				_owned = true;
			}
		}

		public void Wait()
		{
			_processSync.WaitOne();
			_owned = true;
		}

		#region IDisposable Members

		public void Dispose()
		{
			Release();
			GC.SuppressFinalize( this );
		}

		#endregion
	}
}
