/*
 * Defines equality for crop health observation details by health name, severity and distribution
 * only, so separate rows sharing those three values count as duplicates in a HashSet or Distinct.
 */
using System.Collections.Generic;

namespace BelroVan
{
    public class CropHealthObservationDetailDB_Comparer : IEqualityComparer<CropHealthObservationDetailDB>
    {
        public bool Equals(CropHealthObservationDetailDB od1, CropHealthObservationDetailDB od2)
        {
            return od1.cropHealthName == od2.cropHealthName && od1.severity == od2.severity && od1.distribution == od2.distribution;
        }

        public int GetHashCode(CropHealthObservationDetailDB od)
        {
            // Values whose text joins into the same string share a hash; this is allowed because
            // Equals still compares each field separately.
            return (od.cropHealthName + od.severity + od.distribution).GetHashCode();
        }
    }
}
