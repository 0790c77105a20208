/*
 * Runs queued IThreadable work one item at a time, in arrival order, on a single worker thread
 * started when the instance is first needed. QueueWork enqueues an item and pulses the worker,
 * which blocks in GetWork while the queue is empty. WaitUntilEmpty holds callers on waitLock until
 * the worker finishes an item and finds the queue empty. Dispose makes the worker exit once the
 * queue is drained. Exceptions thrown by work are logged and do not stop the worker.
 */
using System;
using System.Threading;
using System.Collections;

using Renrero.Shared.Diagnostics;

namespace Renrero.Shared.Threading
{
	public class ThreadManager
	{
		private static ThreadManager instance = null;

		private Thread worker;
		private Queue queue;
		private bool close;
		private object waitLock;
		private object runLock;
		private bool running;

		private ThreadManager()
		{
			close = false;
			running = false;
			queue = new Queue();
			waitLock = new object();
			runLock = new object();

			// IsBackground is left false, so this thread keeps the process alive until Dispose
			// lets it exit.
			worker = new Thread( new ThreadStart( WorkerThread ) );
			worker.Name = "Worker Thread";
			worker.Start();
		}

		private static ThreadManager Instance
		{
			get
			{
				if( instance == null ) instance = new ThreadManager();
				return instance;
			}
		}

		public static void QueueWork(IThreadable work)
		{
			Instance.InstanceQueueWork( work );
		}

		public static void Dispose()
		{
			if( instance != null )
			Instance.InstanceDispose();
		}

		public static void WaitUntilEmpty()
		{
			if( instance != null)
			Instance.InstanceWaitUntilEmpty();
		}

		private void InstanceQueueWork( IThreadable work )
		{
			lock( queue.SyncRoot )
			{
				queue.Enqueue( work );
				Monitor.Pulse( queue.SyncRoot );
			}
		}

		private void InstanceDispose()
		{
			lock( queue.SyncRoot )
			{
				close = true;
				// Clearing instance makes the next QueueWork start a fresh manager and thread,
				// while this worker still finishes the items already queued.
				instance = null;
				Monitor.Pulse( queue.SyncRoot );
			}
		}

		private void InstanceWaitUntilEmpty()
		{
			lock( waitLock )
			{
				lock( queue.SyncRoot)
				{
					if( !Running && queue.Count == 0 )
						return;
				}
				// The check and the wait both happen while holding waitLock, so the worker cannot
				// pulse between them. Monitor.Wait releases waitLock until it is pulsed.
				Monitor.Wait( waitLock );
			}
		}

		private void WorkerThread()
		{
			while( true )
			{
				IThreadable work = GetWork();
				if( work == null )
					break;

				Running = true;
				try
				{
					work.Run();
				}
				catch( Exception e )
				{
					string message = string.Format( "An unhandled exception was thrown by queued work in the class {0}.  The error is {1}.  The stack trace is {2}.", work.GetType().ToString(), e.Message, e.StackTrace );
					Log.WriteLine( LogLevel.ERROR, message );
				}
				Running = false;

				lock( waitLock )
				{
					lock( queue.SyncRoot )
					{
						if( queue.Count == 0 )
							Monitor.PulseAll( waitLock );
					}
				}
			}
			// Wakes any remaining waiters when the worker exits.
			lock( waitLock )
			{
				Monitor.PulseAll( waitLock );
			}
		}

		private bool Running
		{
			get
			{
				bool retValue;
				lock( runLock )
				{
					retValue = running;
				}
				return retValue;
			}
			set
			{
				lock( runLock )
				{
					running = value;
				}
			}
		}

		private IThreadable GetWork()
		{
			IThreadable retValue = null;
			lock( queue.SyncRoot )
			{
				if( queue.Count == 0 )
				{
					if( close )
						return null;

					Monitor.Wait( queue.SyncRoot );
					// After a pulse the method calls itself to check again, which covers both new
					// work and a close request.
					retValue = GetWork();
				}
				else
				{
					retValue = (IThreadable) queue.Dequeue();
					// Marked running before the queue lock is released, so that WaitUntilEmpty
					// never sees an empty queue and an idle worker while this item is still to run.
					Running = true;
				}
			}
			return retValue;
		}
	}
}
