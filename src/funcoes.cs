/*
 * True only for a non-empty string of digits: "123" passes, while "12a" and "" fail.
 */
using System.Linq;

namespace beltaVia
{
	public static class funcoes
	{
		public static bool IsNumeric (string s) {
			return !string.IsNullOrEmpty (s) && s.All (char.IsDigit);
		}
	}
}
