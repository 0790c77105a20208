using System;

namespace Renrero.Shared.CalendarBeans.DAO
{
  /// <summary>
  ///  Class EventArgs for when something is attempting to load.
  ///  Has a count for how many have been loaded so far and a total
  ///  for how many we are going to try and load.
  /// </summary>
  public class LoadedEventArgs : EventArgs
  {
    private int count;
    private int total;
    private string title;

    /// <summary>
    /// Count is how many have loaded so far, and Total is how many will be attempted.
    /// </summary>
    public int Count { get { return count; }}
    public int Total { get { return total; }}
    public string Title { get { return title; }}

    public LoadedEventArgs(int _count, int _total, string _title)
    {
      count = _count;
      total = _total;
      title = _title;
    }
  }
}
