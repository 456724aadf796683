/*
 * Lists fuel providers with display text in Description attributes; the values run 0 to 4, then
 * SummitFleet is 6 and Other is 5.
 */
using System.ComponentModel;
namespace NORREVO.Common
{
	public enum FuelProviderType
	{
		[Description("Petro-Canada")]
		PetroCanada,
		[Description("Shell")]
		Shell,
		[Description("UFA")]
		UFA,
		[Description("Co-op")]
		Coop,
		[Description("Husky")]
		Husky,
		[Description("Summit Fleet")]
		SummitFleet = 6,
		[Description("Other")]
		Other = 5,
	}
}
