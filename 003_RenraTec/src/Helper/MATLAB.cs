/*
 * Turns arbitrary text into a MATLAB-style identifier. It replaces backslash, dot, space and colon
 * with underscores, then shortens anything too long. Both overloads keep the first 16 characters
 * and fill the rest from the end of the string.
 */
using System;


namespace RenraTec.Helper
{
    public class MATLAB
    {
        public static string MakeStringAMATLABVariable(string s)
        {
            string value = s;

            value = value.Replace('\\', '_');
            value = value.Replace('.', '_');
            value = value.Replace(' ', '_');
            value = value.Replace(':', '_');
            // This is a single left-to-right pass, so "a___b" becomes "a__b": runs of three or
            // more underscores are shortened but not fully collapsed.
            value = value.Replace("__", "_");

            // Example: a 100-character value keeps characters 0–15 and the last 47 (indices
            // 53–99), giving exactly 63. Values of 63 characters or fewer pass through unchanged.
            int maxLength = 16; // maxOfFirstCharacters

            //MATLAB only allows 63 characters in
            //a variable.
            if (value.Length > 63)
                return value.Substring(0, maxLength) 
                    + value.Substring(value.Length - (63 - maxLength), 63 - maxLength);
            else
                return value;
        }

        public static string MakeStringAMATLABVariable(string s, int maxLengthOfVariable)
        {
            string value = s;

            value = value.Replace('\\', '_');
            value = value.Replace('.', '_');
            value = value.Replace(' ', '_');
            value = value.Replace(':', '_');
            value = value.Replace("__", "_");

            {
                // Limits of 64 or more are rejected with an exception. A limit below 16 makes the
                // tail length negative, and Substring then throws ArgumentOutOfRangeException.
                if (maxLengthOfVariable >= 64)
                {
                    throw new Exception("MATLAB length of varible > 63. Not allowed by MATLAB.");
                }
            }

            // With maxLengthOfVariable = 40 and a 50-character value, the result is the first 16
            // characters plus the last 24.
            int maxLength = 16; // maxOfFirstCharacters

            //MATLAB only allows 63 characters in
            //a variable.
            if (value.Length > maxLengthOfVariable)
                return value.Substring(0, maxLength) 
                    + value.Substring(value.Length - (maxLengthOfVariable - maxLength), 
                    maxLengthOfVariable - maxLength);
            else
                return value;
        }
    }
}
