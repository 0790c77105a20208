/*
 * Runs one named background thread that wakes every ten seconds, reads the current process's
 * thread collection and logs a warning-level "waking" line. Start creates the single instance only
 * when none exists; End aborts its thread and clears the instance so that a later Start can create
 * a new one.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Renrero.Shared.Diagnostics;

namespace SynoNor
{
	public class DeadlockDetector
	{
		private static DeadlockDetector instance;
		private Thread executionThread;
		private Process process;

		public static void Start()
		{
			if (instance == null)
			{
				instance = new DeadlockDetector();
			}
		}

		public static void End()
		{
			instance.executionThread.Abort();
			instance = null;
		}

		private DeadlockDetector()
		{
			process = Process.GetCurrentProcess();
			executionThread = new System.Threading.Thread(new System.Threading.ThreadStart(exec));
			executionThread.Name = "__DEADLOCK_DETECTOR__";
			executionThread.Start();
		}

		private void exec()
		{
			while(true)
			{
				try
				{
					System.Threading.Thread.Sleep(1000 * 10);
					ProcessThreadCollection threads = process.Threads;
					Log.WriteLine(LogLevel.WARN, "waking");
				}
				catch (System.Threading.ThreadAbortException)
				{
					// The abort raised by End lands here and ends the loop, while any other
					// exception is logged and the loop keeps running.
					return;
				}
				catch (Exception e)
				{
					Log.WriteLine(LogLevel.ERROR, "Caught exception while detecting deadlock: " + e.Message );
				}
			}
		}
	}
}
