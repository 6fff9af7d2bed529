/*
 * Thin wrappers over System.Text.RegularExpressions that return the first match or its first
 * capture group. Three of the methods throw an exception quoting the text and pattern when nothing
 * matches. The NoError variant returns an empty string instead.
 */
using System;
using System.Text.RegularExpressions;

namespace RenraTec.Helper
{
    public class SimpleRegex
    {
        public static string firstMatch(string text, string regex)
        {
            // Returns the whole text of the first match; the loop never goes past its first
            // iteration.
            foreach (Match match in Regex.Matches(text, regex))
            {
                return match.ToString();
            }
            throw new Exception("Regex Failed to match on anything. Text = '" + text + "', Regex = '" + regex + "'");
        }

        public static bool regexMatches(string text, string regex)
        {
            // Format the expression
            Regex exp = new Regex(regex);
            // Case-sensitive with default options. A null text or pattern throws
            // ArgumentNullException.
            return exp.IsMatch(text);
        }

        public static string firstGroupMatchJustLikeInPerl(string text, string regex)
        {
            // Format the expression
            Regex exp = new Regex(regex, RegexOptions.Compiled | RegexOptions.IgnoreCase );

            foreach (Match match in exp.Matches(text))
            {
                // Groups[1] is the first parenthesized group; if the pattern has none, it yields
                // an empty string rather than throwing. For text "ID=42" and pattern "id=(\d+)"
                // the result is "42", since matching ignores case.
                return match.Groups[1].ToString();
            }

            throw new Exception("Regex Failed to match on anything. Text = '" + text + "', Regex = '" + regex + "'");
        }

        public static string firstGroupMatchJustLikeInPerlGIS(string text, string regex)
        {
            // Format the expression
            Regex exp = new Regex(regex, RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Multiline );

            // Same as the previous method but with Multiline, so ^ and $ also match at line breaks
            // inside the text.
            foreach (Match match in exp.Matches(text))
            {
                return match.Groups[1].ToString();
            }

            throw new Exception("Regex Failed to match on anything. Text = '" + text + "', Regex = '" + regex + "'");
        }

        public static string firstGroupMatchJustLikeInPerlNoError(string text, string regex)
        {
            // Null or empty text returns an empty string before the pattern is built, and so does
            // no match. A blank result therefore cannot be told apart from an empty captured
            // group.
            if(string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            // Format the expression
            Regex exp = new Regex(regex, RegexOptions.Compiled | RegexOptions.IgnoreCase);

            foreach (Match match in exp.Matches(text))
            {
                return match.Groups[1].ToString();
            }

            return string.Empty;
        }
    }
}
