using System;

namespace RenraTec.Helper
{
	/// <summary>
	/// Orders strings so that runs of digits compare by numeric value, e.g. "field2" sorts before
	/// "field10". Letters compare without regard to case.
	/// </summary>
	public class StringLogicalComparer
	{
		/// <summary>
		/// Null sorts before everything and empty sorts before any non-empty string. A string
		/// starting with a letter or digit sorts after one that starts with anything else.
		/// </summary>
		public static int Compare(string s1, string s2)
		{
			//get rid of special cases
			if ((s1 == null) && (s2 == null)) return 0;
			else if (s1 == null) return -1;
			else if (s2 == null) return 1;

			if (s1.Equals(string.Empty) && s2.Equals(string.Empty)) return 0;
			else if (s1.Equals(string.Empty)) return -1;
			else if (s2.Equals(string.Empty)) return 1;

			//special case: one string starts with letter/digit, and other doesn't
			bool digitleft = Char.IsLetterOrDigit(s1, 0);
			bool digitright = Char.IsLetterOrDigit(s2, 0);
			if (digitleft && !digitright) return 1;
			else if (!digitleft & digitright) return -1;

			int thisMarker = 0;
			int thatMarker = 0;
			int offset = 0;

			// The two markers advance together. After a digit run, each one has been moved to the
			// last digit of its own run, so the markers can differ.
			while ((thisMarker < s1.Length) || (thatMarker < s2.Length))
			{
				//if we've hit the end of one string, then that string
				//is "less" than the other
				if (thisMarker >= s1.Length) return -1;
				else if (thatMarker >= s2.Length) return 1;

				bool thisNumeric = char.IsDigit(s1, thisMarker);
				bool thatNumeric = char.IsDigit(s2, thatMarker);

				//if both chunks are non-numeric, handle simple case
				if (!thisNumeric && !thatNumeric)
				{
					bool thisLetter = char.IsLetter(s1, thisMarker);
					bool thatLetter = char.IsLetter(s2, thatMarker);

					if ((thisLetter && thatLetter) || (!thisLetter && !thatLetter))
					{
						if (thisLetter && thatLetter)
						{
							// Letters compare lowercased, so "a" and "A" are equal at this
							// position and comparison goes on.
							offset = char.ToLower(s1[thisMarker]).CompareTo(char.ToLower(s2[thatMarker]));
						}
						else
						{
							offset = s1[thisMarker].CompareTo(s2[thatMarker]);
						}

						if (offset != 0)
						{
							return offset;
						}
					}
					else
					{
						//if only one is a letter, the non-letter is "less" than
						//the letter
						if (!thisLetter && thatLetter) return -1;
						else if (thisLetter && !thatLetter) return 1;
					}
				}
				else if (thisNumeric && thatNumeric)
				{
					// CompareNum moves both markers onto the last digit of their runs, and the
					// increments below then step past the runs.
					offset = CompareNum(s1, ref thisMarker, s2, ref thatMarker);
					if (offset != 0) return offset;
				}
				else
				{
					//If only one is numeric, it is "less" than the other
					if (thisNumeric && !thatNumeric) return -1;
					if (thatNumeric && !thisNumeric) return 1;
				}

				//After a match, the "this" and "that" markers are incremented.

				thisMarker++;
				thatMarker++;

				//If we've reached the end of both, return equality

				if (thisMarker >= s1.Length && thatMarker >= s2.Length) return 0;
			}
			return 1;
		}

		/// <summary>
		/// Compares the digit runs that start at i1 and i2. On return, i1 and i2 point at the last
		/// digit of each run. Runs are compared by value first, then by how many leading zeros they
		/// have.
		/// </summary>
		private static int CompareNum(string s1, ref int i1, string s2, ref int i2)
		{
			int nzStart1, nzStart2; //non-zero-start chars
			int end1, end2;

			nzStart1 = end1 = i1;
			nzStart2 = end2 = i2;

			//ignore leading zeros
			ScanNumEnd(s1, i1, ref end1, ref nzStart1);
			ScanNumEnd(s2, i2, ref end2, ref nzStart2);

			//if one has more digits than other (after discounting leading zeros), it's bigger
			int start1 = i1;
			i1 = end1 - 1;
			int start2 = i2;
			i2 = end2 - 1;
			// Counting digits after the leading zeros decides magnitude without parsing, so long
			// runs cannot overflow. For example, "123" has 3 significant digits and is greater
			// than "0099", which has 2.
			int nzLength1 = end1 - nzStart1;
			int nzLength2 = end2 - nzStart2;
			if (nzLength1 < nzLength2) return -1;
			if (nzLength1 > nzLength2) return 1;

			//if same length, compare the whole thing

			int offset;
			int thisPos = nzStart1, thatPos = nzStart2;
			while (thisPos <= i1)
			{
				offset = s1[thisPos].CompareTo(s2[thatPos]);
				if (offset != 0) return offset;
				thisPos++;
				thatPos++;
			}

			//if we made it through this far, they must be equal
			int thisLength = end1 - start1;
			int thatLength = end2 - start2;
			// Equal values that differ only in leading zeros: the run with more zeros sorts first,
			// so "007" comes before "7".
			if (thisLength == thatLength) return 0;
			//if the only difference is leading zeros, the shorter is smaller
			else if (thisLength > thatLength) return -1;
			else return 1;
		}

		/// <summary>
		/// Sets end to one past the last digit and nzStart to the first non-zero digit. For
		/// "00120x", starting at 0, this gives nzStart=2 and end=5. An all-zero run leaves nzStart
		/// equal to end.
		/// </summary>
		private static void ScanNumEnd(string s, int start, ref int end, ref int nzStart)
		{
			nzStart = start;
			end = start;
			bool countedZeros = false;

			while (char.IsDigit(s, end))
			{
				if (!countedZeros)
				{
					if (s[end].Equals('0'))
					{
						nzStart++;
					}
					else countedZeros = true;
				}

				end++;
				// Stops at the end of the string, because char.IsDigit would throw for an index
				// past the end.
				if (end >= s.Length) break;
			}
		}
	}
}
