namespace Renrero.Shared.CalendarBeans.DAO
{
	/// <summary>
	///  Created to indicate finished event.
	/// </summary>
	public class FinishedSendingSubscribedListEventArgs
	{
    public bool Succeeded;
    public string Message;

    /// <summary>
    /// Succeeded is true only when the web service returned code 0.
    /// </summary>
    public FinishedSendingSubscribedListEventArgs(bool succeeded, string message)
    {
      Succeeded = succeeded;
      Message = message;
    }
	}
}
