/*
 * Declares progress reporting: initialize with caption, maximum and step, then increment, clear,
 * and poll for cancellation.
 */
namespace NORREVO.Common
{
	public interface IStandardProgress
	{
		public void SetCaption(string caption);
		public void InitializeProgress(string caption, int max, int incStep);
		public void IncrementProgress();
		public void ClearProgress();
		public bool IsCancelled();
	}
}
