/*
 * Equality comparer for product rows that hands Equals to the manager's data comparison.
 */
using System.Collections.Generic;

using SQLite;

namespace BelroVan
{
	public class FieldOperationProductDB_Comparer : IEqualityComparer<FieldOperationProductDB>
	{
		public bool Equals(FieldOperationProductDB item1, FieldOperationProductDB item2)
		{
			return FieldOperationProductDB_Manager.DataIsTheSameAs (item1, item2);
		}

		/// <summary>
		/// Hashes six product fields joined as one string; items that compare equal must agree on
		/// these fields.
		/// </summary>
		public int GetHashCode(FieldOperationProductDB od)
		{
			return (od.herbicideID + od.rate.ToString () +
				od.rateType + od.hoursRainfast +
				od.totalQuantityOfProduct.ToString () +
				od.totalQuantityUnit).GetHashCode ();
		}
	}
}
