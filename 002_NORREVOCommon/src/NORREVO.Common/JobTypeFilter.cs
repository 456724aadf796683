/*
 * Lists the job type filters, with All as the zero default value.
 */
namespace NORREVO.Common
{
	public enum JobTypeFilter
	{
		All,
		Hourly,
		Pile,
		Drilling,
		Helical,
		NotLinkedToBid,
	}
}
