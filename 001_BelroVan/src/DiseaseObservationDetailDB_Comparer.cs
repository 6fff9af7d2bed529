/*
 * Treats two disease details as equal when disease name, severity and distribution match, ignoring
 * IDs and links.
 */
using System.Collections.Generic;

namespace BelroVan
{
	public class DiseaseObservationDetailDB_Comparer : IEqualityComparer<DiseaseObservationDetailDB>
	{
		public bool Equals(DiseaseObservationDetailDB od1, DiseaseObservationDetailDB od2)
		{
			if (od1.diseaseName == od2.diseaseName && od1.severity == od2.severity && od1.distribution == od2.distribution)
			{
				return true;
			}
			return false;
		}

		public int GetHashCode(DiseaseObservationDetailDB od)
		{
			// Equal fields concatenate to equal strings, so equal details hash alike, as
			// IEqualityComparer requires.
			return (od.diseaseName + od.severity + od.distribution).GetHashCode();
		}
	}
}
