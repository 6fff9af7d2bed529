using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace RenraTec.Helper
{
	public static class StringTokenHelper
	{
		/// <summary>
		/// Extracts the string tokens in curly braces from the source string.
		/// </summary>
		/// <returns>The string tokens in curly braces.</returns>
		/// <param name="sourceString">Source string.</param>
		public static List<string> ExtractTokensInParenthesis(string sourceString)
		{
			List<string> s = new List<string>();
			// Matches braces around one or more letters, digits, hyphens or underscores. The
			// returned values keep their braces, e.g. "{FieldName}".
			Regex rx = new Regex(@"{[A-Za-z0-9\-_]+}");

			MatchCollection parameterTokenMatches = rx.Matches(sourceString);

			foreach (Match match in parameterTokenMatches) {
				s.Add(match.Value);
			}
			return s;
		}
	}
}
