/*
 * Adapts a parameterless method to IThreadable so it can be queued on ThreadManager; Run invokes
 * the method on whichever thread calls it.
 */
using Renrero.Shared.Diagnostics;

namespace Renrero.Shared.Threading
{
	public class ThreadedMethodCaller : IThreadable
	{
		private event VoidDelegate OnVoidDelegate;
		
		public ThreadedMethodCaller(VoidDelegate method)
		{
			OnVoidDelegate += method;
		}

		public delegate void VoidDelegate();

		public void Run()
		{
			// If the constructor was given null, the event has no handlers and this call throws
			// NullReferenceException.
			OnVoidDelegate();
		}
	}
}
