/*
 * Lets IComparer<object> users sort objects by their ToString text with StringLogicalComparer's
 * digit-aware ordering.
 */
using System.Collections.Generic;

namespace RenraTec.Helper
{
	public class StringNaturalComparer : IComparer<object>
	{
		public int Compare(object x, object y)
		{
			string s1 = x.ToString();
			string s2 = y.ToString();

			return StringLogicalComparer.Compare(s1, s2);
		}
	}
}
