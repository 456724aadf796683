/*
 * Lists fuel card states, with None as the zero default value.
 */
namespace NORREVO.Common
{
	public enum FuelCardStatus
	{
		None,
		Active,
		OnHold,
		LostStolen,
		Expired,
		Cancelled
	}
}
