/*
 * Keeps fertilizer lines of field work orders in the local user database and queues every write
 * for upload. Save and Delete stamp dateChanged with the current UTC tick count, write the row,
 * then hand its FieldWorkOrderFertilizerDB_Sync JSON to addUploadString keyed by
 * fieldWorkOrderFertilizerID. DataIsTheSameAs decides whether Save writes at all, and the comparer
 * also uses it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;

namespace BelroVan
{
	/// <summary>
	/// Two lines count as equal when DataIsTheSameAs holds, so differing timestamps do not make
	/// them distinct.
	/// </summary>
	public class FieldWorkOrderFertilizerDB_Comparer : IEqualityComparer<FieldWorkOrderFertilizerDB> 
	{
		public bool Equals(FieldWorkOrderFertilizerDB item1, FieldWorkOrderFertilizerDB item2) 
		{
			return item1.DataIsTheSameAs(item2);
		}

		public int GetHashCode(FieldWorkOrderFertilizerDB od)
		{
			// Hashes six of the fields that DataIsTheSameAs compares, so equal lines always share
			// a hash. For example, fertilizerID "F1", rate 2.5, rateUnit "kg/ha", sortOrder 1,
			// total 10 and unit "kg" give "F12.5kg/ha110kg" in a culture that writes 2.5 with a
			// period.
			return (od.fertilizerID+od.rate.ToString()+od.rateUnit+
					od.sortOrder.ToString()+od.totalQuantityOfProduct.ToString()+
					od.totalQuantityUnit).GetHashCode();
		}

	}

	public static class FieldWorkOrderFertilizerDB_Manager
	{
		/// <summary>
		/// Returns true even when no row has the ID. In that case nothing is queued and nothing is
		/// deleted.
		/// </summary>
		public static bool Delete(this FieldWorkOrderFertilizerDB fieldWorkOrderFertilizerDB)
		{
			UserDatabase userDatabase = Global.navigationState.userDatabase;
			DatabaseWrapper connection = userDatabase.getCon();
			var rows = connection.Query<FieldWorkOrderFertilizerDB> ("select * from FieldWorkOrderFertilizerDB where fieldWorkOrderFertilizerID=?", fieldWorkOrderFertilizerDB.fieldWorkOrderFertilizerID);
			foreach (var row in rows) {
				row.dateChanged = System.DateTime.UtcNow.Ticks.ToString(
					CultureInfo.InvariantCulture);
				connection.Update(row);
				// Unlike Save, this passes true as the second toJsonObject argument. The row is
				// stamped and updated first, so the queued JSON carries the new dateChanged.
				userDatabase.addUploadString (FieldWorkOrderFertilizerDB_Sync.toJsonObject (row,true),
					row.fieldWorkOrderFertilizerID, typeof(FieldWorkOrderFertilizerDB).ToString ());
			}
			// The delete runs only after the upload record is queued, because the row can no
			// longer be read back once it is gone.
			connection.Query<FieldWorkOrderFertilizerDB>("delete from FieldWorkOrderFertilizerDB where fieldWorkOrderFertilizerID=?", fieldWorkOrderFertilizerDB.fieldWorkOrderFertilizerID);
			return true;
		}
			
		/// <summary>
		/// Returns true when a row was inserted or changed and queued. It returns false when a
		/// stored row already holds the same data.
		/// </summary>
		public static bool Save(this FieldWorkOrderFertilizerDB fieldWorkOrderFertilizerDB)
		{
			var returnValue = false;
			UserDatabase userDatabase = Global.navigationState.userDatabase;
			DatabaseWrapper connection = userDatabase.getCon();
			FieldWorkOrderFertilizerDB fieldWorkOrder = null;
			List<FieldWorkOrderFertilizerDB> list = connection.Query<FieldWorkOrderFertilizerDB>
				("select * from FieldWorkOrderFertilizerDB where fieldWorkOrderFertilizerID=?", fieldWorkOrderFertilizerDB.fieldWorkOrderFertilizerID);
			if (list != null && list.Count > 0) {
				fieldWorkOrder = list [0];
			}
			if (fieldWorkOrder != null) 
			{
				// DataIsTheSameAs ignores dateChanged, so stamping does not count as a change. An
				// unchanged save leaves both the row and the upload queue untouched.
				if (!fieldWorkOrderFertilizerDB.DataIsTheSameAs(fieldWorkOrder)) 
				{
					fieldWorkOrderFertilizerDB.dateChanged = System.DateTime.UtcNow.Ticks.ToString(
						CultureInfo.InvariantCulture);
					connection.Update (fieldWorkOrderFertilizerDB);
					userDatabase.addUploadString (
						FieldWorkOrderFertilizerDB_Sync.toJsonObject(fieldWorkOrderFertilizerDB, false), 
						fieldWorkOrderFertilizerDB.fieldWorkOrderFertilizerID, 
						typeof(FieldWorkOrderFertilizerDB).ToString ());
					returnValue = true;
				}
			} 
			else 
			{
				fieldWorkOrderFertilizerDB.dateChanged = System.DateTime.UtcNow.Ticks.ToString(
					CultureInfo.InvariantCulture);
				connection.Insert (fieldWorkOrderFertilizerDB);
				userDatabase.addUploadString (
					FieldWorkOrderFertilizerDB_Sync.toJsonObject(fieldWorkOrderFertilizerDB, false), 
					fieldWorkOrderFertilizerDB.fieldWorkOrderFertilizerID, 
					typeof(FieldWorkOrderFertilizerDB).ToString ());
				returnValue = true;
			}
				
			return returnValue;
		}

		/// <summary>
		/// Stops at the first differing field. dateChanged and previousDateChanged are not
		/// compared.
		/// </summary>
		public static bool DataIsTheSameAs(this FieldWorkOrderFertilizerDB fertilizer1, FieldWorkOrderFertilizerDB fertilizer2)
		{
			if (fertilizer1.fieldWorkOrderFertilizerID != fertilizer2.fieldWorkOrderFertilizerID)
				return false;
			if (fertilizer1.fertilizerID != fertilizer2.fertilizerID)
				return false;
			if (fertilizer1.fieldWorkOrderID != fertilizer2.fieldWorkOrderID)
				return false;
			if (fertilizer1.rate != fertilizer2.rate)
				return false;
			if (fertilizer1.rateUnit != fertilizer2.rateUnit)
				return false;
			if (fertilizer1.sortOrder != fertilizer2.sortOrder)
				return false;
			if (fertilizer1.totalQuantityOfProduct != fertilizer2.totalQuantityOfProduct)
				return false;
			if (fertilizer1.totalQuantityUnit != fertilizer2.totalQuantityUnit)
				return false;

			return true;
		}

		public static FertilizerDB Fertilizer (this FieldWorkOrderFertilizerDB fieldWorkOrderFertilizerDB)
		{
			return FertilizerDB_Manager.getFertilizer (fieldWorkOrderFertilizerDB.fertilizerID);
		}

		/// <summary>
		/// Copies the eight compared fields and previousDateChanged into a new object. dateChanged
		/// keeps whatever value the new object starts with.
		/// </summary>
		public static FieldWorkOrderFertilizerDB Clone (this FieldWorkOrderFertilizerDB source)
		{
			return new FieldWorkOrderFertilizerDB {
				fertilizerID = source.fertilizerID,
				fieldWorkOrderFertilizerID = source.fieldWorkOrderFertilizerID,
				fieldWorkOrderID = source.fieldWorkOrderID,
				rate = source.rate,
				rateUnit = source.rateUnit,
				sortOrder = source.sortOrder,
				totalQuantityOfProduct = source.totalQuantityOfProduct,
				totalQuantityUnit = source.totalQuantityUnit,
				previousDateChanged = source.previousDateChanged
			};
		}
					
		/// <summary>
		/// Overwrites the same nine fields on an existing object and leaves its dateChanged as it
		/// was.
		/// </summary>
		public static void CopyInto (this FieldWorkOrderFertilizerDB source, FieldWorkOrderFertilizerDB destination)
		{
			destination.fertilizerID = source.fertilizerID;
			destination.fieldWorkOrderFertilizerID = source.fieldWorkOrderFertilizerID;
			destination.fieldWorkOrderID = source.fieldWorkOrderID;
			destination.rate = source.rate;
			destination.rateUnit = source.rateUnit;
			destination.sortOrder = source.sortOrder;
			destination.totalQuantityOfProduct = source.totalQuantityOfProduct;
			destination.totalQuantityUnit = source.totalQuantityUnit;
			destination.previousDateChanged = source.previousDateChanged;
		}


	}
}
