using System;

using Renrero.Shared.BaseLayer.Utilities;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.WebServices;
using Renrero.Shared.Diagnostics;

namespace Renrero.Shared.CalendarBeans.DAO
{
  /// <summary>
  /// Summary description for PublishUtility.
  /// </summary>
  public class PublishUtility
  {
    private PublishUtility()
    {
    }

    /// <summary>
    /// This gets where signature of expected delegate function must
    /// look like, so we may easily convert this to a delegate.
    /// </summary>
    public delegate void FinishedPublishingDelegate(object sender, FinishedPublishingEventArgs e);

    /// <summary>
    /// Delegate used for async finishedSendingSubscriptionList call.
    /// </summary>
    public delegate void FinishedSendSubscriptionListDelegate(object sender, FinishedSendingSubscribedListEventArgs args);

    /// <summary>
    /// A null calendar is ignored and onFinished is never called for it.
    /// </summary>
    public static void Publish(ICCalendar calendar, FinishedPublishingDelegate onFinished, bool secure, IFetchProgress progress)
    {
      if (calendar != null)
      {
        PublishDelegate del = new PublishDelegate(OnPublish);
        del.BeginInvoke(calendar, secure, progress, onFinished, null, null);
      }
    }

    public static void UnPublish(ICCalendar calendar, FinishedPublishingDelegate onFinished, IFetchProgress progress)
    {
      // There is no null check here, unlike Publish, so OnUnPublish reads calendar.PublishedName
      // directly.
      PublishDelegate del = new PublishDelegate(OnUnPublish);
      del.BeginInvoke(calendar, false, progress, onFinished, null, null);
    }
 
    /// <summary>
    /// An empty array does nothing, so onFinished is not called; progresses must match calendars
    /// index by index.
    /// </summary>
    public static void PublishAll(ICCalendar[] calendars, IFetchProgress[] progresses, FinishedPublishingDelegate onFinished)
    {
      if (calendars.Length > 0)
      {
        PublishAllDelegate del = new PublishAllDelegate(OnPublishAll);
        del.BeginInvoke(calendars, progresses, onFinished, null, null);
      }
    }

    /// <summary>
    /// SendSubscriptionList: call this to send the subscription list
    /// up to web servers.
    /// </summary>
    public static void SendSubscriptionList(FinishedSendSubscriptionListDelegate onFinished, IFetchProgress progress)
    {
      SendSubscriptionListDelegate del = new SendSubscriptionListDelegate(OnSendSubscriptionList);
      del.BeginInvoke(onFinished, progress, null, null);
    }

    // This is a delegate function and can be declared in the same way as another delegate
    private delegate void PublishAllDelegate(ICCalendar[] cals, IFetchProgress[] progresses, FinishedPublishingDelegate onFinished);
    /// <summary>
    /// Publishes one at a time on this single worker thread with no callback each, so the
    /// subscription list is sent only once at the end; onFinished is then called directly with two
    /// nulls, not through InvokeIt.
    /// </summary>
    private static void OnPublishAll(ICCalendar[] cals, IFetchProgress[] progresses, FinishedPublishingDelegate onFinished)    
    {
      for(int i = 0; i < cals.Length; i++)
      {
        OnPublish(cals[i], cals[i].Secure, progresses[i], null);
      }
      
      // One final call to send subscription list.
      CalendarPublisher publisher = new CalendarPublisher();
      try
      {
        publisher.SendSubscriptionList();
      }
      catch(Exception e)
      {
        Log.WriteLine(LogLevel.Error, "Failed to send subscription list. Error: " + e.Message);
      }

      if(onFinished != null)
        onFinished(null, null);
    }

    /// <summary>
    /// This gets where signature of expected delegate function must
    /// look like, so we may easily convert this to a delegate.
    /// </summary>
    private delegate void PublishDelegate(ICCalendar cal, bool secure, IFetchProgress progress, FinishedPublishingDelegate onFinished);
	
    private static void OnPublish(ICCalendar cal, bool secure, IFetchProgress progress, FinishedPublishingDelegate onFinished)
    {
      progress.Start();

      FinishedPublishingEventArgs theArgs;
 
      // Without a username, publishing stops here and NotLoggedIn is set so the caller can ask for
      // login.
      if (User.Instance.Username == null || User.Instance.Username.Length == 0)
      {
        theArgs = new FinishedPublishingEventArgs(cal, "User must be logged in to publish calendars.", false, false);
        theArgs.NotLoggedIn = true;
      }
      else
      {
        CalendarPublisher publisher = new CalendarPublisher();
      
        // The published state from before the call is kept so Republish tells the caller whether
        // this was an update.
        bool cPublished = cal.Published;

        try
        {
          WebServiceResponse response = publisher.Publish(cal, secure);
          // Only code 0 counts as success; the calendar's fields change only in that case.
          if (response.code == 0)
          {
            cal.Secure = secure;
            cal.LastPublished = DateTime.Now;

            cal.Published = true;

            // DB field 'web' in CalDownload table is not in use.
            // CalendarImporter.Import() in SaveCalendar() calls importTableRow() which sets 
            // web to false on import. So if web is true, we won't be able to save it and it 
            // will end up just false anyway. So set the default to false and leave it in limbo.
            cal.Web = false;
            Log.WriteLine(LogLevel.Info, "After Publish cal.web dirty bit is: " + cal.Web);

            theArgs = new FinishedPublishingEventArgs(cal);

            // A single publish with a callback also refreshes the subscription list; PublishAll
            // passes null so the list is sent once for the batch.
            if (onFinished != null)
            {
              publisher.SendSubscriptionList();
            }
          }
          else 
          {
            Log.WriteLine(LogLevel.Error, "Error publishing calendar: " + response.message + " for Calendar: " + cal.Name);
            theArgs = new FinishedPublishingEventArgs(cal, "Error publishing calendar: " + response.message, cPublished, false);
          }

          // Set to the right value even if
          // we failed.
          theArgs.Republish = cPublished;
        }
        catch(Exception e)
        {
          theArgs = new FinishedPublishingEventArgs(cal, e.Message, cPublished, false);
        }
      }

      // Finish runs on every path before the callback, including not logged in and exceptions.
      progress.Finish();
      
      if (onFinished != null)
      {
        progress.InvokeIt(onFinished, new object[2] {null, theArgs});
      }
    } // OnPublish
 
    private static void OnUnPublish(ICCalendar calendar, bool secure, IFetchProgress progress, FinishedPublishingDelegate onFinished)
    {
      progress.Start();

      FinishedPublishingEventArgs theArgs;
 
      if (User.Instance.Username == null || User.Instance.Username.Length == 0)
      {
        theArgs = new FinishedPublishingEventArgs(calendar, "You must be logged in to un-publish calendars.", false, true);
        theArgs.NotLoggedIn = true;
      }
      else
      {
        try
        {
          CalendarPublisher publisher = new CalendarPublisher();
          WebServiceResponse response = publisher.RemoveCalendar(calendar.PublishedName);

          // Only negative codes count as failure here, while publish needs exactly 0.
          if (response.code < 0)
          {
            Log.WriteLine(LogLevel.Error, "Failed to remove calendar from server. Error: " + response.message);
            theArgs = new FinishedPublishingEventArgs(calendar, "Error unpublishing calendar, " + response.message, false, true);
          }
          else
          {						
            // Local published state is cleared only after the server accepted the removal.
            calendar.LastPublished = DateTime.MinValue;
            calendar.AutoPublish = false;
            calendar.Published = false;
            
            theArgs = new FinishedPublishingEventArgs(calendar);
          }
        }
        catch(Exception e)
        {
          Log.WriteLine(LogLevel.Error, "Failed to remove calendar from server. Error: " + e.Message);
          theArgs = new FinishedPublishingEventArgs(calendar, "Error unpublishing calendar, " + e.Message, false, true);
        }
      }

      progress.Finish();
      
      if (onFinished != null)
      {
        progress.InvokeIt(onFinished, new object[2] {null, theArgs});
      }
    } // OnUnPublish

    // This is a delegate function and can be declared in the same way as another delegate
    private delegate void VoidDelegate();

    /// <summary>
    /// SendSubscriptionListDelegate: Used for async call to send subscriptionList.
    /// </summary>
    private delegate void SendSubscriptionListDelegate(FinishedSendSubscriptionListDelegate onFinished, IFetchProgress control);
    /// <summary>
    /// OnSendSublistDelegate: used for asynchronous call to webservice. 
    /// finishedSendingSubscriptionList: event handler for async call to webservice.
    /// </summary>
    private static void OnSendSubscriptionList(FinishedSendSubscriptionListDelegate onFinished, IFetchProgress progress)    
    {
      // Exceptions from the web service are reported to onFinished as a failed send.
      FinishedSendingSubscribedListEventArgs args;
      try
      {
        CalendarPublisher publisher = new CalendarPublisher();
        WebServiceResponse response = publisher.SendSubscriptionList();

        args = new FinishedSendingSubscribedListEventArgs(response.code == 0, response.message);
      }
      catch(Exception e)
      {
        Log.WriteLine(LogLevel.Error, "Failed to send subscription list. Error: " + e.Message);
        args = new FinishedSendingSubscribedListEventArgs(false, e.Message);
      }

      if (onFinished != null)
      {
        progress.InvokeIt(onFinished, new object[2] {null, args});
      }
    } // OnSendSubscriptionList
  }
}
