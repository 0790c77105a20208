/*
 * Contract for tracking a fetch from start to finish, requesting authorization and invoking
 * delegates.
 */
using System;

namespace Renrero.Shared.CalendarBeans.DAO
{
	public interface IFetchProgress
	{
		void Start();
		void Finish();
		bool Finished { get; }
		AuthorizeInfo Authorize(string message);
		void InvokeIt(Delegate del, object[] args);
	}
}
