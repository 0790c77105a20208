/*
 * Receives progress over a minimum-to-maximum range and exposes a cancellation flag.
 */
namespace Renrero.Shared
{
	public interface IProgressCallback
	{
		void Begin(int minimum, int maximum);
		void SetText(string text);
		void StepTo(int val);
		void Increment(int val);
		void End();
		bool Cancel { get; }
	}
}
