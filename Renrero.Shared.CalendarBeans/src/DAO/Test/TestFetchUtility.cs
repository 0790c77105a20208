/*
 * Tests FetchUtility.Fetch against a local .ics file given as a file URI. TestFetchProgress stands
 * in for the user interface. The test polls Finished, which is set only when InvokeIt has run the
 * callback, and then rethrows anything the callback's asserts threw.
 */
using System;

using csUnit;

using Renrero.Shared.BaseLayer.Utilities;
using Renrero.Shared.CalendarBeans.Calendars;

namespace Renrero.Shared.CalendarBeans.DAO.Test
{
  /// <summary>
  /// Test class for FetchUtility
  /// </summary>
  public class FetchUtilityTest
  {
    public FetchUtilityTest()
    {

    }

    /// <summary>
    /// The fetch is asynchronous: the test waits until TestFetchProgress.InvokeIt has run
    /// finishedTheCall, and fails with what its asserts threw.
    /// </summary>
    public void testLocalFetch()
    {
      TestFetchProgress progress = new TestFetchProgress();
      FetchUtility.Fetch(
        new Uri(System.IO.Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + "/../Renrero.Shared.CalendarBeans/src/ICalParser/testcases/Home.ics")).ToString(), 
        "", 
        "", 
        "",
        DateTime.MinValue,
        new FetchUtility.FinishedFetchingDelegate(this.finishedTheCall), 
        progress);
      while (!progress.Finished) System.Threading.Thread.Sleep(10);
      // The asserts in finishedTheCall run on the fetch thread. Rethrowing their exception here
      // makes them fail this test method.
      if (progress.Error != null) throw progress.Error;
    }

    public void finishedTheCall(FinishedFetchingEventArgs args, IFetchProgress progress)
    {
      Assert.True(args != null);
      Assert.True(args.Succeeded);
      Assert.True(args.Calendar.Appointments.Count > 1);
    }
  }

  public class TestFetchProgress : IFetchProgress
  {
    public TestFetchProgress()
    {
    }

    #region IFetchProgress Members

    public void Start()
    {
      Console.Out.WriteLine("TestFetchProgress.Start()");
    }

    public void Finish()
    {
      Console.Out.WriteLine("TestFetchProgress.Finish()");
      finished = true;
    }

    /// <summary>
    /// Calls the delegate on the fetching thread and keeps what it threw.
    /// </summary>
    public void InvokeIt(Delegate del, object[] args)
    {
      Console.Out.WriteLine("TestFetchProgress.InvokeIt()");
      // DynamicInvoke wraps anything the target throws in TargetInvocationException, so
      // InnerException keeps the assert failure. Finish runs even after a failure, so the polling
      // loop in testLocalFetch ends.
      try { del.DynamicInvoke(args); } catch (System.Reflection.TargetInvocationException e) { Error = e.InnerException; }
      Finish();
    }
    public Exception Error;

    public AuthorizeInfo Authorize(string message)
    {
      return new AuthorizeInfo("userid", "password");
    }

    private bool finished = false;
    public bool Finished
    {
      get { return finished; }
    }
    #endregion
  }
}
