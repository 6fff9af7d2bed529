/*
 * Treats two insect details as equal when insect name, severity and distribution match, ignoring
 * IDs and links.
 */
using System.Collections.Generic;

namespace BelroVan
{
	public class InsectObservationDetailDB_Comparer : IEqualityComparer<InsectObservationDetailDB>
	{
		public bool Equals(InsectObservationDetailDB od1, InsectObservationDetailDB od2)
		{
			if (od1.insectName == od2.insectName && od1.severity == od2.severity && od1.distribution == od2.distribution)
			{
				return true;
			}
			return false;
		}

		public int GetHashCode(InsectObservationDetailDB od)
		{
			// Equal fields concatenate to equal strings, so equal details hash alike, as
			// IEqualityComparer requires.
			return (od.insectName + od.severity + od.distribution).GetHashCode();
		}
	}
}
