using System;
using System.Collections.Generic;
using System.Threading;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Calls the handlers attached to it at their times (the reminders of appointments). A handler is called once its
	/// time has come, on the thread of the program's first open window (reminders open windows), else through the
	/// synchronization context of the thread it was first attached from; it is called again at
	/// the time it sets in NextNotification of the event arguments. Setting TimerServer.NextNotification asks for a
	/// call of every handler at that time, for a reminder whose time has changed.
	/// </summary>
	internal static class TimerServer
	{
		static readonly object sync = new object();
		static readonly Dictionary<TimeElapsedEventHandler, DateTime> due = new Dictionary<TimeElapsedEventHandler, DateTime>();
		static DateTime general = DateTime.MaxValue;
		static SynchronizationContext context;
		static Timer timer;

		internal static void Attach(DateTime time, TimeElapsedEventHandler handler)
		{
			lock (sync)
			{
				if (context == null) context = SynchronizationContext.Current;
				due[handler] = time;
				Schedule();
			}
		}

		internal static void Detach(TimeElapsedEventHandler handler)
		{
			lock (sync)
			{
				due.Remove(handler);
				Schedule();
			}
		}

		internal static DateTime NextNotification
		{
			set
			{
				lock (sync)
				{
					if (value < general) general = value;
					Schedule();
				}
			}
		}

		static void Schedule()
		{
			DateTime next = general;
			foreach (DateTime t in due.Values) if (t < next) next = t;
			if (timer == null) timer = new Timer(delegate { Fire(); });
			if (next == DateTime.MaxValue) { timer.Change(Timeout.Infinite, Timeout.Infinite); return; }
			double ms = Math.Max(0, (next - DateTime.Now).TotalMilliseconds);
			timer.Change((long)Math.Min(ms, int.MaxValue - 1), Timeout.Infinite);
		}

		static void Fire()
		{
			System.Windows.Forms.Form window = System.Windows.Forms.Application.OpenForms.Count > 0 ? System.Windows.Forms.Application.OpenForms[0] : null;
			if (window != null && window.IsHandleCreated)
				try { window.BeginInvoke(new System.Windows.Forms.MethodInvoker(Notify)); return; }
				catch (InvalidOperationException) { }
			SynchronizationContext c = context;
			if (c != null && !(c.GetType() == typeof(SynchronizationContext))) c.Post(delegate { Notify(); }, null);
			else Notify();
		}

		/// <summary>Calls the handlers whose time has come (all of them at a general notification).</summary>
		static void Notify()
		{
			DateTime now = DateTime.Now;
			List<TimeElapsedEventHandler> callees = new List<TimeElapsedEventHandler>();
			lock (sync)
			{
				bool all = general <= now;
				if (all) general = DateTime.MaxValue;
				foreach (KeyValuePair<TimeElapsedEventHandler, DateTime> p in due)
					if (all || p.Value <= now) callees.Add(p.Key);
				foreach (TimeElapsedEventHandler h in callees) due[h] = DateTime.MaxValue;
			}
			foreach (TimeElapsedEventHandler h in callees)
			{
				TimeElapsedEventArgs e = new TimeElapsedEventArgs(now);
				h(null, e);
				lock (sync) if (due.ContainsKey(h) && due[h] == DateTime.MaxValue) due[h] = e.NextNotification;
			}
			lock (sync) Schedule();
		}
	}
}
