/*
 * Stores harvest lines of field work orders locally and queues every insert, update or deletion
 * for upload as FieldWorkOrderHarvestDB_Sync JSON keyed by fieldWorkOrderHarvestID. Writes stamp
 * dateChanged with the current UTC ticks, and DataIsTheSameAs decides whether Save touches the
 * database.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

namespace BelroVan
{
	/// <summary>
	/// Equality comes from DataIsTheSameAs, so items that differ only in dateChanged compare equal.
	/// </summary>
	public class FieldWorkOrderHarvestDB_Comparer : IEqualityComparer<FieldWorkOrderHarvestDB> 
	{
		public bool Equals(FieldWorkOrderHarvestDB item1, FieldWorkOrderHarvestDB item2) 
		{
			return item1.DataIsTheSameAs(item2);
		}

		public int GetHashCode(FieldWorkOrderHarvestDB od)
		{
			// Hashes description and harvestOperationType, fields that DataIsTheSameAs also
			// compares, so equal items always share a hash. Items that differ only in IDs or notes
			// collide.
			return (od.description+od.harvestOperationType).GetHashCode();
		}

	}

	public static class FieldWorkOrderHarvestDB_Manager
	{
		/// <summary>
		/// The true flag on toJsonObject is used only here. Each matching row is stamped and queued
		/// before the delete, and the method returns true even when no row matched.
		/// </summary>
		public static bool Delete(this FieldWorkOrderHarvestDB fieldWorkOrderHarvestDB)
		{
			UserDatabase userDatabase = Global.navigationState.userDatabase;
			DatabaseWrapper connection = userDatabase.getCon();
			var rows = connection.Query<FieldWorkOrderHarvestDB> ("select * from FieldWorkOrderHarvestDB where fieldWorkOrderHarvestID=?", fieldWorkOrderHarvestDB.fieldWorkOrderHarvestID);
			foreach (var row in rows) {
				row.dateChanged = System.DateTime.UtcNow.Ticks.ToString(
					CultureInfo.InvariantCulture);
				connection.Update(row);
				userDatabase.addUploadString (FieldWorkOrderHarvestDB_Sync.toJsonObject (row,true),
					row.fieldWorkOrderHarvestID, typeof(FieldWorkOrderHarvestDB).ToString ());
			}
			connection.Query<FieldWorkOrderHarvestDB>("delete from FieldWorkOrderHarvestDB where fieldWorkOrderHarvestID=?", fieldWorkOrderHarvestDB.fieldWorkOrderHarvestID);
			return true;
		}
			
		/// <summary>
		/// Returns true after an insert or a changed update. It returns false when the stored row
		/// equals this one, and in that case nothing is written.
		/// </summary>
		public static bool Save(this FieldWorkOrderHarvestDB fieldWorkOrderHarvestDB)
		{
			var returnValue = false;
			UserDatabase userDatabase = Global.navigationState.userDatabase;
			DatabaseWrapper connection = userDatabase.getCon();
			FieldWorkOrderHarvestDB fieldWorkOrder = null;
			List<FieldWorkOrderHarvestDB> list = connection.Query<FieldWorkOrderHarvestDB>
				("select * from FieldWorkOrderHarvestDB where fieldWorkOrderHarvestID=?", fieldWorkOrderHarvestDB.fieldWorkOrderHarvestID);
			if (list != null && list.Count > 0) {
				fieldWorkOrder = list [0];
			}
			if (fieldWorkOrder != null) 
			{
				// Because dateChanged is not compared, re-saving unchanged data neither updates
				// the row nor queues an upload.
				if (!fieldWorkOrderHarvestDB.DataIsTheSameAs(fieldWorkOrder)) 
				{
					fieldWorkOrderHarvestDB.dateChanged = System.DateTime.UtcNow.Ticks.ToString(
						CultureInfo.InvariantCulture);
					connection.Update (fieldWorkOrderHarvestDB);
					userDatabase.addUploadString (
						FieldWorkOrderHarvestDB_Sync.toJsonObject(fieldWorkOrderHarvestDB, false), 
						fieldWorkOrderHarvestDB.fieldWorkOrderHarvestID, 
						typeof(FieldWorkOrderHarvestDB).ToString ());
					returnValue = true;
				}
			} 
			else 
			{
				fieldWorkOrderHarvestDB.dateChanged = System.DateTime.UtcNow.Ticks.ToString(
					CultureInfo.InvariantCulture);
				connection.Insert (fieldWorkOrderHarvestDB);
				userDatabase.addUploadString (
					FieldWorkOrderHarvestDB_Sync.toJsonObject(fieldWorkOrderHarvestDB, false), 
					fieldWorkOrderHarvestDB.fieldWorkOrderHarvestID, 
					typeof(FieldWorkOrderHarvestDB).ToString ());
				returnValue = true;
			}
				
			return returnValue;
		}

		/// <summary>
		/// Returns false at the first mismatch among the IDs, description, harvestOperationType and
		/// notes.
		/// </summary>
		public static bool DataIsTheSameAs(this FieldWorkOrderHarvestDB fieldwork1, FieldWorkOrderHarvestDB fieldwork2)
		{
			if (fieldwork1.fieldWorkOrderHarvestID != fieldwork2.fieldWorkOrderHarvestID)
				return false;
			if (fieldwork1.fieldWorkOrderID != fieldwork2.fieldWorkOrderID)
				return false;
			if (fieldwork1.description != fieldwork2.description)
				return false;
			if (fieldwork1.harvestOperationType != fieldwork2.harvestOperationType)
				return false;
			if (fieldwork1.notes != fieldwork2.notes)
				return false;
			return true;
		}

	}
}
