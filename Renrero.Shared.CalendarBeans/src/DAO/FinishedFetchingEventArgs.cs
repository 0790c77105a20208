/*
 * Carries the outcome of one calendar fetch. Success is set by the constructor chosen. With a
 * calendar it means a download; with only a URL it means not modified; with no arguments it means
 * a failure. Args is attached afterwards by the fetcher.
 */
using System;

using Renrero.Shared.CalendarBeans.Calendars;

namespace Renrero.Shared.CalendarBeans.DAO
{
  /// <summary>
  /// Event data for a finished calendar fetch.
  /// </summary>
  public class FinishedFetchingEventArgs : EventArgs
  {
    private ICCalendar calendar;
    private string url;
    private bool succeeded;
    private object[] args;

    public string URL { get { return url; } }
    public ICCalendar Calendar { get { return calendar; } }

    public bool Succeeded { get { return succeeded; } }
    /// <summary>
    /// True only for the URL-only constructor's case: succeeded with no calendar, e.g. after an
    /// HTTP 304.
    /// </summary>
    public bool NotModified { get { return (succeeded && calendar == null); } }
    
    public object[] Args
    {
      get { return args; }
      set { args = value; }
    }

    public FinishedFetchingEventArgs(ICCalendar _calendar, string _url, bool _succeeded)
    {
      calendar = _calendar;
      url = _url;
      succeeded = _succeeded;
      args = null;
    }

    /// <summary>
    /// Success follows the calendar: passing a null calendar here yields a failure that still keeps
    /// the URL.
    /// </summary>
    public FinishedFetchingEventArgs(ICCalendar _calendar, string _url) 
      : this(_calendar, _url, (_calendar != null))
    {
    }

    public FinishedFetchingEventArgs(string _url) 
      : this(null, _url, true)
    {
    }

    public FinishedFetchingEventArgs() 
      : this(null, null, false)
    {
    }

    public FinishedFetchingEventArgs(ICCalendar _calendar) 
      : this(_calendar, null, (_calendar != null))
    {
    }
  }
}
