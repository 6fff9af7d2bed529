/*
 * Holds string helpers and a color-to-zone lookup. StringConvert wraps Base64 conversion and uses
 * UTF-8 as the default encoding. String_Helper adds case-aware replacing and finding or replacing
 * the word around a character position, with WordAndLocation and StringWithWordReplaced carrying
 * the results. It also offers bracket-aware comma splitting, regex shortcuts and character
 * filtering. SYBEBEX reads ten reference colors from a shared color map once, in its static
 * constructor. It maps a pixel color to the closest of them as a zone from 1 to 10, or to 0 when
 * the pixel is transparent, white or near none of them.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using System.Runtime.InteropServices;


namespace RenraTec.Helper
{
	static class StringConvert
	{
		public static string Base64Encode(string plainText)
		{
			var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
			return System.Convert.ToBase64String(plainTextBytes);
		}
		public static string Base64Decode(string base64EncodedData)
		{
			var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
			return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
		}

		public static string FromBase64(this string text)
		{
			return FromBase64(text, Encoding.UTF8);
		}
		/// <summary>
		/// Null or empty text comes back unchanged here and in ToBase64, while Base64Encode and
		/// Base64Decode do no such check.
		/// </summary>
		public static string FromBase64(this string text, Encoding encoding)
		{
			if (string.IsNullOrEmpty(text)) {
				return text;
			}
			var bytes = System.Convert.FromBase64String(text);
			return encoding.GetString(bytes);
		}
		public static string ToBase64(this string text)
		{
			return ToBase64(text, Encoding.UTF8);
		}
		public static string ToBase64(this string text, Encoding encoding)
		{
			if (string.IsNullOrEmpty(text)) {
				return text;
			}
			var bytes = encoding.GetBytes(text);
			return System.Convert.ToBase64String(bytes);
		}

		public static bool TryParseBase64(this string text, out string decodedText)
		{
			return TryParseBase64(text, Encoding.UTF8, out decodedText);
		}
		/// <summary>
		/// Returns false with decodedText equal to the input for null or empty text, and false with
		/// null for text that is not valid Base64.
		/// </summary>
		public static bool TryParseBase64(this string text, Encoding encoding, out string decodedText)
		{
			if (string.IsNullOrEmpty(text)) {
				decodedText = text;
				return false;
			}
			try {
				var bytes = System.Convert.FromBase64String(text);
				decodedText = encoding.GetString(bytes);
				return true;
			} catch (Exception) {
				decodedText = null;
				return false;
			}
		}
	}

	public static class String_Helper
	{
		/// <summary>
		/// Each search resumes after the previous match, so replaced text is never rescanned.
		/// Example: "AbAB" with "ab", "x" and OrdinalIgnoreCase finds indexes 0 and 2 and gives
		/// "xx". A null or empty oldValue returns str unchanged.
		/// </summary>
		public static string Replace(this string str, string oldValue, string newValue, StringComparison comparison)
		{
			if (oldValue == null) {
				return str;
			}

			if (oldValue == "") {
				return str;
			}

			StringBuilder sb = new StringBuilder();

			int previousIndex = 0;
			int index = str.IndexOf(oldValue, comparison);
			while (index != -1) {
				sb.Append(str.Substring(previousIndex, index - previousIndex));
				sb.Append(newValue);
				index += oldValue.Length;

				previousIndex = index;
				index = str.IndexOf(oldValue, index, comparison);
			}
			sb.Append(str.Substring(previousIndex));

			return sb.ToString();
		}
		/// <summary>
		/// Scans back from location for a space, newline or comma, then forward from just after it
		/// for the next one; EndLocation is exclusive. Example: "one two,three" at 5 finds the
		/// space at 3 and the comma at 7, and returns "two", 4 and 7.
		/// </summary>
		public static WordAndLocation GetWordAtLocation(this string str, int location)
		{
			WordAndLocation ret = new WordAndLocation();
			char[] trimmers = { ' ', '\n', ',' };

			int startSearch = (location > 0) ? location : 0;

			int firstSpace = str.LastIndexOfAny(trimmers, startSearch);

			if (firstSpace == -1) {
				firstSpace = 0;
			} else {
				firstSpace = firstSpace + 1;
			}
			int nextSpace = str.IndexOfAny(trimmers, firstSpace);
			if (nextSpace == -1) {
				nextSpace = str.Length;
			}

			ret.Word = str.Substring(firstSpace, nextSpace - firstSpace);
			ret.Word = ret.Word.Trim();

			ret.StartLocation = firstSpace;
			ret.EndLocation = firstSpace + ret.Word.Length;
			return ret;
		}

		/// <summary>
		/// Example: "one two,three" at 5 with "2" gives "one 2,three", StartLocation 4 and
		/// EndLocation 5. When no word is found, Success stays false and Str stays empty.
		/// </summary>
		public static StringWithWordReplaced ReplaceWordAtLocation(this string str, int location, string newword)
		{
			StringWithWordReplaced ret = new StringWithWordReplaced();
			WordAndLocation loc = GetWordAtLocation(str, location);
			if (loc.Word != "") {
				string newstr = "";
				if (loc.StartLocation > 0) {
					newstr += str.Substring(0, loc.StartLocation);
				}
				newstr += newword;
				if (loc.EndLocation < str.Length) {
					newstr += str.Substring(loc.EndLocation, str.Length - loc.EndLocation);
				}
				ret.Str = newstr;
				ret.StartLocation = loc.StartLocation;
				ret.EndLocation = loc.StartLocation + newword.Length;
				ret.Success = true;
			}
			return ret;
		}
		public static bool StartsWithString(string string1, string string2, StringComparison comparisonType)
		{
			bool ans = false;
			if (string1.Length >= string2.Length) {
				ans = (string1.Substring(0, string2.Length).Equals(string2, comparisonType));
			}
			return ans;
		}
		public static string Truncate(this string value, int maxLength)
		{
			if (string.IsNullOrEmpty(value)) return value;
			return value.Length <= maxLength ? value : value.Substring(0, maxLength);
		}
		/// <summary>
		/// A depth counter rises on '(' and falls on ')', and only commas at depth 0 split the
		/// input. Example: "a,f(b,c),d" splits at 1 and 8 into "a", "f(b,c)" and "d".
		/// </summary>
		public static List<string> SplitByCommasButNotInBrackets(this string input)
		{
			//we need to find all of the commas, but not within brakcets. And get back the strings in between
			List<int> commaPositions = new List<int>();
			int bracketCount = 0;
			for (int i = 0; i < input.Length; i++) {
				switch (input[i]) {
				case '(':
					bracketCount++;
					break;
				case ')':
					bracketCount--;
					break;
				}
				if (bracketCount == 0 && input[i] == ',') {
					commaPositions.Add(i);
				}
			}

			return SplitAtPositions(input, commaPositions);
		}
		/// <summary>
		/// n ascending positions give n+1 pieces without the delimiters; a trailing delimiter
		/// yields an empty last piece.
		/// </summary>
		private static List<string> SplitAtPositions(string input, List<int> delimiterPositions)
		{
			List<string> ss = new List<string>();
			if (delimiterPositions.Count > 0) {
				for (int i = 0; i < delimiterPositions.Count; i++) {
					int startAt = i == 0 ? 0 : delimiterPositions[i - 1] + 1;
					int howLong = delimiterPositions[i] - startAt;
					string s = input.Substring(startAt, howLong);
					ss.Add(s);
				}
				string lastS = input.Substring(delimiterPositions.Last() + 1);
				ss.Add(lastS);
			} else {
				ss.Add(input);
			}

			return ss;
		}
		public static bool RegexMatch(string text, string expr)
		{
			MatchCollection m = Regex.Matches(text, expr);
			if (m.Count > 0) {
				return true;
			}
			return false;
		}
		/// <summary>
		/// Matches case-insensitively and collects capture group 1 of every match, giving an empty
		/// string where that group did not take part.
		/// </summary>
		public static List<string> RegexSingleGroupMatch(string text, string expr)
		{
			MatchCollection mc = Regex.Matches(text, expr, RegexOptions.IgnoreCase);
			List<string> retVal = new List<string>();
			foreach (Match m in mc) {
				retVal.Add(m.Groups[1].ToString());
			}
			return retVal;
		}
		public static bool Contains(this string source, string toCheck, StringComparison comp)
		{ //case and culture insenstive comparison
			// A null source makes the lifted comparison null >= 0, which is false.
			return source?.IndexOf(toCheck, comp) >= 0;
		}

		public static string RemoveSpecialCharacters(this string str)
		{
			StringBuilder sb = new StringBuilder();
			foreach (char c in str) {
				// Only ASCII letters, digits, '.' and '_' survive. Example: "Field 1-b.tif"
				// becomes "Field1b.tif".
				if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c == '.' || c == '_') {
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
		public static string SecureStringToString(SecureString value)
		{
			IntPtr bstr = IntPtr.Zero;
			try {
				bstr = Marshal.SecureStringToGlobalAllocUnicode(value);
				return Marshal.PtrToStringUni(bstr);
			} finally {
				// Runs even if the conversion throws and zeroes and frees the unmanaged copy; the
				// returned managed string is not cleared.
				Marshal.ZeroFreeGlobalAllocUnicode(bstr);
			}
		}
		public static string GetRandomAsciiString(int stringLength)
		{
			Random rng = new Random();
			var ascii = "az";
			byte[] ba = Encoding.ASCII.GetBytes(ascii);
			List<byte> b = new List<byte>();
			for (int i = 0; i < stringLength; i++) {
				// Random.Next excludes its upper bound, hence the +1, so each byte lies between
				// the codes of 'a' and 'z' inclusive.
				b.Add((byte)rng.Next(ba[0], ba[1] + 1));
			}
			return Encoding.Default.GetString(b.ToArray());
		}
	}

	public class WordAndLocation
	{
		public string Word = "";
		public int StartLocation;
		public int EndLocation;
	}

	public class StringWithWordReplaced
	{
		public bool Success = false;
		public string Str = "";
		public int StartLocation;
		public int EndLocation;
	}

	public static class SYBEBEX
	{
		/// <summary>
		/// Holds ten reference colors; entry i stands for zone i + 1.
		/// </summary>
		private static TD.Vector3Double[] zoneVectorColors;

		/// <summary>
		/// Runs once before first use; if reading the color map throws, every later use of SYBEBEX
		/// fails with TypeInitializationException.
		/// </summary>
		static SYBEBEX ()
		{
			zoneVectorColors = CreateZoneVectorColors ();
		}
		private static TD.Vector3Double[] CreateZoneVectorColors ()
		{
			// Each color takes four bytes, and the first three become red, green and blue; at
			// least eleven colors are needed because entries 1 to 10 are used.
			byte[] colorMapData = GIS.SurferGrid.Grid.GetColorMapColors ();
			SkiaSharp.SKColor[] colors = new SkiaSharp.SKColor[colorMapData.Length / 4];
			for (int i = 0; i < colorMapData.Length / 4; i++) {
				colors [i] = new SkiaSharp.SKColor (colorMapData [(i * 4) + 0],colorMapData [(i * 4) + 1],colorMapData [(i * 4) + 2]);
			}
			TD.Vector3Double[] retVal = new TD.Vector3Double[10];
			for (int i = 0; i < 10; i++) {
				retVal [i] = GetVectorColor (colors [i + 1]); //skip the first as white
			}
			return retVal;
		}
		private static TD.Vector3Double GetVectorColor (SkiaSharp.SKColor color)
		{
			return new TD.Vector3Double () {
				X = color.Red/255.0,
				Y = color.Green/255.0,
				Z = color.Blue/255.0
			};
		}
		public static int GetSYBEBEXZoneFromColor (SkiaSharp.SKColor color)
		{
			if (color.Alpha == 0 || color == SkiaSharp.SKColors.White) {
				return 0; //no data
			} else {
				TD.Vector3Double pixelColor = GetVectorColor (color);
				//find closest match
				double minSoFar = 0.1;
				int bestIndexSoFar = 0;
				for (int i = 0; i < zoneVectorColors.Length; i++) {
					double dist = pixelColor.DistanceToSquared (zoneVectorColors [i]);
					if (dist < minSoFar) {
						minSoFar = dist;
						bestIndexSoFar = i + 1;
					}
				}
				return bestIndexSoFar;
			}
		}
		/// <summary>
		/// Tests case-insensitively for any of the three substrings. Example: "Farm_ZoneMap.tif"
		/// returns true.
		/// </summary>
		public static bool IsSybebexMapName(string fileName)
		{
			//SYBEBEX map names are supposed to have either "sybebex", "zonemap", or "zone map" in the name
			if (fileName == null) return false;
			if ((!fileName.ToLowerInvariant().Contains("sybebex")) && (!fileName.ToLowerInvariant().Contains("zonemap")) && (!fileName.ToLowerInvariant().Contains("zone map"))) return false;
			return true;
		}
	}
}
