/*
 * Declares one method that returns a string of information for logging.
 */
namespace NORREVO.Common
{
	public interface ILogInfoProvider
	{
		string GetLogInfo();
	}
}
