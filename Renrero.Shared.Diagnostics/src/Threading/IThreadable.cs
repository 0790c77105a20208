/*
 * One unit of work that ThreadManager runs on its worker thread by calling Run.
 */
using Renrero.Shared.Diagnostics;

namespace Renrero.Shared.Threading
{
	public interface IThreadable
	{
		void Run();
	}
}
