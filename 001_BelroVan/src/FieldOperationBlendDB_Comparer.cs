/*
 * Compares FieldOperationBlendDB rows through FieldOperationBlendDB_Manager.DataIsTheSameAs, and
 * hashes four of the fields that method compares.
 */
using System.Collections.Generic;

namespace BelroVan
{
    public class FieldOperationBlendDB_Comparer : IEqualityComparer<FieldOperationBlendDB>
    {
        public bool Equals(FieldOperationBlendDB item1, FieldOperationBlendDB item2)
        {
            return FieldOperationBlendDB_Manager.DataIsTheSameAs(item1, item2);


        }
        public int GetHashCode(FieldOperationBlendDB od)
        {
            // Every field in this hash is also checked by DataIsTheSameAs, so two rows that
            // compare equal always get the same hash.
            return (od.blendID + od.rate.ToString() + od.rateUnit + od.sortOrder.ToString()).GetHashCode();
            
        }
    }
}
