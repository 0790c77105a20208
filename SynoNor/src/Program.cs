using System;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Renrero.Shared.BaseLayer.Utilities;
using Renrero.Shared.CalendarBeans;
using Renrero.Shared.Diagnostics;
using Renrero.Shared.Threading;
using Renrero.Shared.Utilities;

namespace SynoNor
{
	/// <summary>
	/// The start of the main program: one copy at a time, the calendars loaded before the main window,
	/// everything saved and closed after it.
	/// </summary>
	public class Program
	{
		[STAThread]
		static void Main()
		{
			Thread.CurrentThread.Name = "SynoNor Main";

			// the level LogLevel.exe sets
			Log.SetLogLevel(Registry.CurrentUser, Constants.PalmSyncRegistry);
			Log.AutoFlush = true;
			Log.WriteLine(LogLevel.INFO, Constants.ProgramName + " started");

			using (ProgramSingleton single = new ProgramSingleton("sherpacalendarappmutex"))
			{
				try
				{
					if (!single.IsSingleInstance)
					{
						Log.WriteLine(LogLevel.INFO, Constants.ProgramName + " is already running");
						return;
					}
					CalendarEngine.Instance.Load();
					Application.Run(new MainForm());
					CalendarEngine.Instance.SaveAll();
					User.Instance.Dispose();
					Log.WriteLine(LogLevel.INFO, Constants.ProgramName + " shutting down");
				}
				finally
				{
					// the saves still queued (contacts) are written, then the worker thread, which would keep the
					// program running, ends
					ThreadManager.WaitUntilEmpty();
					ThreadManager.Dispose();
					Renrero.Shared.DAO.DBDriver.Instance.Dispose();
					Log.Close();
				}
			}
		}
	}
}
