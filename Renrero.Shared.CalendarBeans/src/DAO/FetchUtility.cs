/*
 * Runs calendar downloads on background threads through delegate BeginInvoke and reports each
 * result to a callback through the caller's IFetchProgress. OnFetch imports one calendar and turns
 * the outcome into a FinishedFetchingEventArgs: a success, a not-modified result, or a failure.
 * FetchAll moves the loop to a background thread, where OnFetchAll starts one fetch per URL. All
 * of these fetches share one FetchCounter, and OnFetchAll waits on it before calling
 * afterFinishedAll once.
 */
using System;
using System.Threading;
using Renrero.Shared.BaseLayer.Utilities;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.Diagnostics;

namespace Renrero.Shared.CalendarBeans.DAO
{
  /// <summary>
  /// Summary description for FetchUtility.
  /// </summary>
  public class FetchUtility
  {
    private FetchUtility()
    {
    }

    /// <summary>
    /// This gets where signature of expected delegate function must
    /// look like, so we may easily convert this to a delegate.
    /// </summary>
    /// <param name="args"></param>
    /// <param name="progress"></param>
    public delegate void FinishedFetchingDelegate(FinishedFetchingEventArgs args, IFetchProgress progress);

    /// <summary>
    /// The arrays are parallel: fetch i uses urls[i], userids[i], passwords[i], messages[i],
    /// modified[i] and progresses[i], so each must be at least as long as urls. The method returns
    /// at once.
    /// </summary>
    public static void FetchAll(string[] urls, string[] userids, string[] passwords, string[] messages, DateTime[] modified,
      FinishedFetchingDelegate onFinished, FinishedFetchingDelegate afterFinishedAll,
      IFetchProgress[] progresses, object[] args)
    {
      FetchAllDelegate del = new FetchAllDelegate(OnFetchAll);
      del.BeginInvoke(urls, userids, passwords, messages, modified, onFinished, progresses, args, afterFinishedAll, null, null);
    } // FetchAll
 
    public static void Fetch(string url, string userid, string password, string message, DateTime modified, FinishedFetchingDelegate onFinished, IFetchProgress progress)
    {
      Fetch(url, userid, password, message, modified, onFinished, progress, null);
    } // Fetch

    public static void Fetch(string url, string userid, string password, string message, DateTime modified, FinishedFetchingDelegate onFinished, IFetchProgress progress, object[] args)
    {
      Fetch(url, userid, password, message, modified, onFinished, progress, args, null);
    } // Fetch
    
    private static void Fetch(string url, string userid, string password, string message, DateTime modified, FinishedFetchingDelegate onFinished, IFetchProgress progress, object[] args, FetchCounter counter)
    {
      FetchDelegate del = new FetchDelegate(OnFetch);
      // The URL is passed through Network.Urlize before the background call. Single fetches pass a
      // null counter, so nothing is counted for them.
      del.BeginInvoke(Network.Urlize(url), userid, password, message, modified, onFinished, progress, args, counter, null, null);
    }

    // This is a delegate function and can be declared in the same way as another delegate
    private delegate void FetchAllDelegate(string[] urls, string[] userids, string[] passwords, string[] messages, DateTime[] modified, FinishedFetchingDelegate onFinished, IFetchProgress[] progresses, object[] args, FinishedFetchingDelegate afterFinishedAll);
    private static void OnFetchAll(string[] urls, string[] userids, string[] passwords, string[] messages, DateTime[] modified, FinishedFetchingDelegate onFinished, IFetchProgress[] progresses, object[] args, FinishedFetchingDelegate afterFinishedAll)    
    {
      FetchCounter counter = new FetchCounter();
 
      // The lock is held while the fetches start. Increment needs the same lock, so no Pulse can
      // happen before WaitValue's Monitor.Wait releases it, and no completion is lost.
      Monitor.Enter(counter);
      bool success = false;

      try
      {
        for(int i = 0; i < urls.Length; i++)
        {
          // Each args element is wrapped on its own, so with args {a, b} fetch 0 gets Args {a} and
          // fetch 1 gets Args {b}.
          if (args == null)
            Fetch(urls[i], userids[i], passwords[i], messages[i], modified[i], onFinished, progresses[i], null, counter);
          else
            Fetch(urls[i], userids[i], passwords[i], messages[i], modified[i], onFinished, progresses[i], new object[] { args[i] }, counter);
        }
 
        // Each Monitor.Wait restarts the 60000 ms timeout. The wait fails only when 60 s pass with
        // no completion; with 3 URLs it returns true after the third Increment.
        success = counter.WaitValue(urls.Length, 60000);
      }
      finally
      {
        Monitor.Exit(counter);
      }
 
      // A timeout is only logged. When there is at least one URL, afterFinishedAll is still called
      // through progresses[0], with null for both its arguments.
      if (!success)
      {
        Log.WriteLine(LogLevel.Warning, "Error waiting for threads to finish executing in FetchUtility.OnFetchAll");
      }

      // Now that we have them all, call after all finished with a null object.
      if (urls.Length > 0)
        progresses[0].InvokeIt(afterFinishedAll, new object[2]{null, null});
    } // OnFetchAll

    /// <summary>
    /// This gets where signature of expected delegate function must
    /// look like, so we may easily convert this to a delegate.
    /// </summary>
    private delegate void FetchDelegate(string url, string userid, string password, string message, DateTime modified, FinishedFetchingDelegate onFinished, IFetchProgress progress, object[] args, FetchCounter counter);
	
    private static void OnFetch(string url, string userid, string password, string message, DateTime modified, FinishedFetchingDelegate onFinished, IFetchProgress progress, object[] args, FetchCounter counter)
    {
      FinishedFetchingEventArgs theArgs;

      try
      {
        // OnFetch calls Start but never Finish; the progress object learns of completion only
        // through InvokeIt.
        progress.Start();

        // We can't expect for the fetching to be in the user interface, but rather a helper function to the DLL
        // that is simpler and should now longer be responsible for updating the progress as it synchronizes.
        ICCalendar cal = CalendarImporter.ImportCalendar(url, userid, password, modified);
        theArgs = new FinishedFetchingEventArgs(cal, url);
      }
      catch(System.Net.WebException wex)
      {
        // On 401 the response is closed and the user is asked through Authorize. The fetch is then
        // retried recursively on the same thread with the new credentials. The inner call does the
        // callback and the counter increment, hence the return. Cancelling gives a failed result.
        if (wex.Response is System.Net.HttpWebResponse && ((System.Net.HttpWebResponse)wex.Response).StatusCode == System.Net.HttpStatusCode.Unauthorized)
        {
          wex.Response.Close();
          // Ask again.
          AuthorizeInfo info = progress.Authorize(message);
        
          if (!info.Cancel)
          {
            // recursion
            OnFetch(url, info.Userid, info.Password, message, modified, onFinished, progress, args, counter);
            return;
          }

          theArgs = new FinishedFetchingEventArgs();
        } 
        else if (wex.Response is System.Net.HttpWebResponse && ((System.Net.HttpWebResponse)wex.Response).StatusCode == System.Net.HttpStatusCode.NotModified)
        {
          // A 304 becomes succeeded with a null calendar, which FinishedFetchingEventArgs reports
          // as NotModified.
          theArgs = new FinishedFetchingEventArgs(url);
          wex.Response.Close();
        }
        else 
        {
          theArgs = new FinishedFetchingEventArgs();
          if (wex.Response != null)
            wex.Response.Close();
        }
      }
      catch
      {
        theArgs = new FinishedFetchingEventArgs();
      }

      if (onFinished != null)
      {
        theArgs.Args = args;
        // The argument order (theArgs, progress) matches FinishedFetchingDelegate.
        progress.InvokeIt(onFinished, new object[2]{theArgs, progress});
      }

      if(counter != null)
      {
        // The counter is incremented after the callback call, whether the fetch worked or not.
        counter.Increment();
      }
    } // OnFetch
 
    private class FetchCounter
    {
      private int count = 0;
 
      public FetchCounter()
      {
        Monitor.Enter(this);
        try
        {
          count = 0;
        }
        finally
        {
          Monitor.Exit(this);
        }
      }
 
      public void Increment()
      {
        Monitor.Enter(this);
        try
          {
            count++;
            Monitor.Pulse(this);
          }
          finally
          {
            Monitor.Exit(this);
          }
      }
 
      public int Count
      {
        get
        {
          int i;
          Monitor.Enter(this);
          try
          {
            i = count;
          }
          finally
          {
            Monitor.Exit(this);
          }
          return i;
        }
      }
 
      public bool WaitValue(int value, int timeout)
      {
        Monitor.Enter(this);
        try
        {
          do
          {
            // Wait returns false only when the timeout passes without a Pulse. Otherwise count is
            // checked again after each Pulse.
            if(!Monitor.Wait(this, timeout))
              return false;
          }
          while(count < value);
        }
        finally
        {
          Monitor.Exit(this);
        }
        return true;
      }
    } // Counter
  }
}
