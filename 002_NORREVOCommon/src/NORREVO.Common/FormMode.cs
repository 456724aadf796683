/*
 * Lists the modes a form can be in, with None as the zero default.
 */
namespace NORREVO.Common
{
	public enum FormMode
	{
		None,
		AddMode,
		EditMode,
	}
}
