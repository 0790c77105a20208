using System;
using Renrero.Shared.Diagnostics;
using Renrero.Shared.Threading;

namespace Renrero.Shared.DAO
{
	/// <summary>
	/// thread that handles queries so that service threads do not have to wait for e.g.
	/// shutdown events for processes shutting down, and so that the service can exit even if a thread
	/// is trying to record a final state.
	/// </summary>
	public class ThreadedQuery : IThreadable
	{
		private string query;

		public ThreadedQuery(string query)
		{
			this.query = query;
		}
		
		public void Run()
		{
			// An empty command is skipped without touching the database.
			if ( query.Length > 0 )
			{
				try
				{
					// A command that affects zero rows is logged only when the driver also reports
					// an error text, so an update matching no rows stays silent.
					if ( DBDriver.Instance.ExecuteCommand( query ) < 1 && DBDriver.Instance.LastError.Length > 0 )
					{
						Log.WriteLine(LogLevel.ERROR, "Error executing query. {0}", DBDriver.Instance.LastError);
						Log.WriteLine(LogLevel.ERROR, "Query that failed was: {0}", query);
					}
				}
				catch ( Exception sqle )
				{
					// Thrown failures log only the message, not the command text.
					Log.WriteLine(LogLevel.ERROR, "Error executing query. {0}", sqle.Message );
				}
			}
		}
	}
}
