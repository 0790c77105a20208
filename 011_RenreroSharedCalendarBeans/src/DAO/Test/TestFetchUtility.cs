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
    /// The fetch is asynchronous and TestFetchProgress.InvokeIt never calls the delegate, so
    /// finishedTheCall and its asserts do not run from this test.
    /// </summary>
    public void testLocalFetch()
    {

      FetchUtility.Fetch(
        "file://c:/prj/Shared/CalendarBeans/ICalParser/testcases/Home.ics", 
        "", 
        "", 
        "",
        DateTime.MinValue,
        new FetchUtility.FinishedFetchingDelegate(this.finishedTheCall), 
        new TestFetchProgress());
    }

    /// <summary>
    /// Expects a parsed calendar holding more than one appointment from the local file.
    /// </summary>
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
    /// Only logs; the delegate passed in is never called.
    /// </summary>
    public void InvokeIt(Delegate del, object[] args)
    {
      Console.Out.WriteLine("TestFetchProgress.InvokeIt()");
    }

    /// <summary>
    /// Always returns fixed credentials and never cancels, so a 401 would make OnFetch retry
    /// without end.
    /// </summary>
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
