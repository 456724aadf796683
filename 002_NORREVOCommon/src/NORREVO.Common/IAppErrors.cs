/*
 * Declares a contract for collecting error messages, optionally per field, then checking or
 * clearing them.
 */
using System.Collections.Generic;
namespace NORREVO.Common
{
	public interface IAppErrors
	{
		List<string> AppErrors { get; set; }
		bool HasAppErrors { get; }
		void ClearAppErrors();
		void AddAppError(string error);
		void AddAppError(string fieldName, string error);
	}
}
