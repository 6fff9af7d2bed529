/*
 * Parses a string into a double, int or long. Null, empty or unparseable input returns 0, so a
 * real zero and a failed parse give the same result.
 */
using System;

namespace BelroVan
{
	public static class Util
	{
		public static double StringToDouble(string input)
		{
			double retval = 0;
			if (input == null || input.Length == 0)
				return retval;

			try
			{
				// Convert uses the current culture, so text such as "1.5" may be read differently
				// on devices whose decimal separator is a comma.
				retval = Convert.ToDouble(input);
			}
			catch
			{
				retval = 0;
			}
			return retval;
		}

		public static int StringToInt(string input)
		{
			int retval = 0;
			if (input == null || input.Length == 0)
				return retval;

			try
			{
				// Out-of-range text such as "3000000000", or text with a fraction such as "1.5",
				// throws inside Convert and returns 0.
				retval = Convert.ToInt32(input);
			}
			catch
			{
				retval = 0;
			}
			return retval;
		}

		public static long StringToLong(string input)
		{
			long retval = 0;
			if (input == null || input.Length == 0)
				return retval;

			try
			{
				retval = Convert.ToInt64(input);
			}
			catch
			{
				retval = 0;
			}
			return retval;
		}
	}
}
