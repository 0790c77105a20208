namespace Renrero.Shared.CalendarBeans.Publisher
{
	/// <summary>The publishing service's answer: a code (0 for success) and a message.</summary>
	public struct PublishingResponse
	{
		public int code;
		public string message;
	}
}
