using System;

namespace Renrero.Shared.CalendarBeans.DAO
{
	/// <summary>The outcome of an import: successful, or the exception that stopped it.</summary>
	public class CalendarImporterResult
	{
		public bool Successful;
		public Exception NestedException;

		public CalendarImporterResult()
		{
			Successful = true;
		}

		public CalendarImporterResult(string message)
		{
			Successful = false;
		}
	}
}
