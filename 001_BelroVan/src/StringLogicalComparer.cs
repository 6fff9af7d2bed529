using System;

namespace BelroVan
{
	internal class StringLogicalComparer
	{
		/// <summary>
		/// Orders null before empty before any other text, and empty after non-empty. Strings
		/// starting with a symbol sort before strings starting with a letter or digit.
		/// </summary>
		public static int Compare(string s1, string s2)
		{
			if (((s1 == null) && (s2 == null)))
				return 0;

			if (s1 == null)
				return -1;

			if (s2 == null)
				return 1;

			if (s1.Equals(string.Empty) && s2.Equals(string.Empty))
				return 0;

			if (s1.Equals(string.Empty))
				return 1;

			if (s2.Equals(string.Empty))
				return -1;

			bool isLetterOrDigit1 = char.IsLetterOrDigit(s1, 0);
			bool isLetterOrDigit2 = char.IsLetterOrDigit(s2, 0);

			if (isLetterOrDigit1 && !isLetterOrDigit2)
				return 1;

			if (!isLetterOrDigit1 && isLetterOrDigit2)
				return -1;
			int i1 = 0;
			int i2 = 0;
			int result;

			// Walks both strings in step. A run of digits is compared as one number, and
			// CompareNum moves i1 and i2 to the last digit of that run.
			do
			{
				bool isDigit1 = char.IsDigit(s1, i1);
				bool isDigit2 = char.IsDigit(s2, i2);

				// Letters compare without regard to case. Two non-letters compare by char code. A
				// non-letter sorts before a letter.
				if (isDigit1 == false && isDigit2 == false)
				{
					bool isLetter1 = char.IsLetter(s1, i1);
					bool isLetter2 = char.IsLetter(s2, i2);

					if ((isLetter1 && isLetter2) || (isLetter1 == false && isLetter2 == false))
					{
						if (isLetter1 && isLetter2)
						{
							result = char.ToLower(s1[i1]).CompareTo(char.ToLower(s2[i2]));
						}
						else
						{
							//space is lower than punctuation
							result = s1[i1].CompareTo(s2[i2]);
						}

						if (result != 0)
							return result;
					}
					else if (isLetter1 == false && isLetter2)
						return -1;

					else if (isLetter1 && isLetter2 == false)
						return 1;
				}
				else if (isDigit1 && isDigit2)
				{
					result = CompareNum(s1, ref i1, s2, ref i2);

					if (result != 0)
						return result;
				}

				else if (isDigit1)
					return -1;

				else if (isDigit2)
					return 1;

				i1++;
				i2++;
				// If both strings end together they are equal. If only s1 has ended, s1 is the
				// smaller.
				if ((i1 >= s1.Length) && (i2 >= s2.Length))
				{
					return 0;
				}
				else if (i1 >= s1.Length) // nothing after i1, but something after i2.  i2 is greater
					return -1;
			} while (i2 < s2.Length);  // at this point, we know that i1 < s1.Length

			// The loop ended because s2 ran out while s1 still has characters.
			return -1;  // if we get this far, it means that both strings scanned ok, but s2 has something following, which non-letter, non-whitespace
						// this means s1 is less than s2, i.e.      folder1 < folder1+    and     folder 1 < folder 1-
		}

		/// <summary>
		/// Compare two substrings that represent numbers uses the following rules:
		/// a.If one number has more digits that the other (ignoring leading zeros) 
		/// then the number with more digits is the larger number
		/// b.If the numbers have the same number of digits then the number with the 
		/// larger first digit is the larger number.
		/// c.If the numbers have the same number of digits and the same first digit, 
		/// then compare substring following the 1st digit using rules 1-3.
		/// d.If the numbers are identical, but one has more leading zeros then the 
		/// other, then the number with more zeros is the smaller number.
		/// </summary>
		/// <param name="s1"> first full string</param>
		/// <param name="i1">beginning of substring in s1</param>
		/// <param name="s2"> second full string</param>
		/// <param name="i2">beginning of substring in s2</param>
		/// <returns></returns>
		private static int CompareNum(String s1, ref int i1, String s2, ref int i2)
		{
			int nzStart1 = i1, nzStart2 = i2; // nzStart = starting point after skipping leading 0's.
			int end1 = i1, end2 = i2;

			ScanNumEnd(s1, i1, ref end1, ref nzStart1); // set end1 to 1st non-digit index in s1 nzStart1 set to beginning of non-zero part or the number or zero
			ScanNumEnd(s2, i2, ref end2, ref nzStart2);

			int start1 = i1;
			// Leaves each index on the last digit, so the caller's i1++ and i2++ step just past
			// the number.
			i1 = end1 - 1;

			int start2 = i2;
			i2 = end2 - 1;

			int nzLength1 = end1 - nzStart1;
			int nzLength2 = end2 - nzStart2;

			if (nzLength1 < nzLength2)
				return -1;

			else if (nzLength1 > nzLength2)
				return 1;

			int i1a, i2a;
			// The lengths without leading zeros are equal here, so digit-by-digit char order
			// equals numeric order.
			for (i1a = nzStart1, i2a = nzStart2; i1a <= i1; i1a++, i2a++)
			{
				int result = s1[i1a].CompareTo(s2[i2a]);
				if (result != 0)
					return result;
			}

			// The values are equal, so the run with more leading zeros is the smaller. For
			// example, "007" sorts before "07".
			int length1 = end1 - start1;
			int length2 = end2 - start2;

			if (length1 == length2)
				return 0;

			if (length1 > length2)
				return -1;

			else
				return 1;  
		}

		/// <summary>
		/// Identifies the sub string from start until the next non-digit char
		/// </summary>
		/// <param name="s">string to scan</param>
		/// <param name="start">index to begin search</param>
		/// <param name="end">after method end is set to the end of the 
		/// substring, which is the first non-digit encountered</param>
		/// <param name="nzStart">index to the start of non zero start of the substring</param>
		private static void ScanNumEnd(string s, int start, ref int end, ref int nzStart)
		{
			nzStart = start;
			end = start;
			bool countZeros = true;

			// Stops at the first non-digit or at the end of the string. For "0040", nzStart moves
			// on by 2 and end stops past the "0" at the end.
			while (Char.IsDigit(s, end))
			{
				if (countZeros && s[end].Equals('0'))
                    nzStart++;
				else
					countZeros = false;
				end++;
				if (end >= s.Length)
					break;
			}
		}
	}
}
