/*
 * Matches search text loosely: both strings are lowercased, punctuation becomes spaces, and every
 * searched word must appear as a substring of some word in the searched text.
 */
using System;
using System.Linq;
using System.Text;

namespace RenraTec.Helper
{
	public static class StringSearch
	{
		/// <summary>
		/// Example: searchFor "nor 12" against "Field-12, North" succeeds because "nor" sits inside
		/// "north" and "12" is a word of its own; "south" would fail.
		/// </summary>
		public static bool LooseCompare(string searchIn, string searchFor)
		{
			string searchInStripped = StripPunctuation(searchIn.ToLower());
			string searchForStripped = StripPunctuation(searchFor.ToLower());

			string[] searchInArray = searchInStripped.Split(' ');
			string[] searchForArray = searchForStripped.Split(' ');
			bool match = true; //we're gonna assume they get it
			foreach (string searchForWord in searchForArray) {
				if (!searchInArray.Any<string>(t => t.Contains(searchForWord))) {
					match = false;
					break; //we can break because we didn't find one of the searchers
				}
			}
			return match;
		}


		/// <summary>
		/// Each run of punctuation becomes one space, and no space is added right after a space.
		/// </summary>
		private static string StripPunctuation(string s)
		{
			StringBuilder sb = new StringBuilder();
			string prevCharString = "";
			foreach (char c in s) {
				if (!Char.IsPunctuation(c)) {
					sb.Append(c);
					prevCharString = c.ToString();
				} else {
					if (prevCharString != " ") {
						sb.Append(" ");
						prevCharString = " ";
					}
				}
			}
			return sb.ToString();
		}
	}
}
