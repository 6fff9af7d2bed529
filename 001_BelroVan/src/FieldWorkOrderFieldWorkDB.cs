/*
 * Stores field work lines of a work order locally and queues each insert, update or deletion for
 * upload as FieldWorkOrderFieldWorkDB_Sync JSON keyed by fieldWorkOrderFieldWorkID. Each write
 * first stamps dateChanged with the current UTC ticks, and DataIsTheSameAs decides whether Save
 * needs to write.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

namespace BelroVan
{
	/// <summary>
	/// Equality comes from DataIsTheSameAs, so dateChanged plays no part in it.
	/// </summary>
	public class FieldWorkOrderFieldWorkDB_Comparer : IEqualityComparer<FieldWorkOrderFieldWorkDB> 
	{
		public bool Equals(FieldWorkOrderFieldWorkDB item1, FieldWorkOrderFieldWorkDB item2) 
		{
			return item1.DataIsTheSameAs(item2);
		}

		public int GetHashCode(FieldWorkOrderFieldWorkDB od)
		{
			// Hashes only description and fieldWorkType, two of the five compared fields. Equal
			// items therefore share a hash, while items that differ only in IDs or notes still
			// collide.
			return (od.description+od.fieldWorkType).GetHashCode();
		}

	}

	public static class FieldWorkOrderFieldWorkDB_Manager
	{
		/// <summary>
		/// Rows are stamped, updated and queued with the true flag before the delete, so the upload
		/// record holds the final state. The method returns true even when nothing matched.
		/// </summary>
		public static bool Delete(this FieldWorkOrderFieldWorkDB fieldWorkOrderFieldWorkDB)
		{
			UserDatabase userDatabase = Global.navigationState.userDatabase;
			DatabaseWrapper connection = userDatabase.getCon();
			var rows = connection.Query<FieldWorkOrderFieldWorkDB> ("select * from FieldWorkOrderFieldWorkDB where fieldWorkOrderFieldWorkID=?", fieldWorkOrderFieldWorkDB.fieldWorkOrderFieldWorkID);
			foreach (var row in rows) {
				row.dateChanged = System.DateTime.UtcNow.Ticks.ToString(
					CultureInfo.InvariantCulture);
				connection.Update(row);
				userDatabase.addUploadString (FieldWorkOrderFieldWorkDB_Sync.toJsonObject (row,true),
					row.fieldWorkOrderFieldWorkID, typeof(FieldWorkOrderFieldWorkDB).ToString ());
			}
			connection.Query<FieldWorkOrderFieldWorkDB>("delete from FieldWorkOrderFieldWorkDB where fieldWorkOrderFieldWorkID=?", fieldWorkOrderFieldWorkDB.fieldWorkOrderFieldWorkID);
			return true;
		}
			
		/// <summary>
		/// Inserts when no row has this ID. Otherwise it updates only if some compared field
		/// differs, and it returns false for an unchanged save.
		/// </summary>
		public static bool Save(this FieldWorkOrderFieldWorkDB fieldWorkOrderFieldWorkDB)
		{
			var returnValue = false;
			UserDatabase userDatabase = Global.navigationState.userDatabase;
			DatabaseWrapper connection = userDatabase.getCon();
			FieldWorkOrderFieldWorkDB fieldWorkOrder = null;
			List<FieldWorkOrderFieldWorkDB> list = connection.Query<FieldWorkOrderFieldWorkDB>
				("select * from FieldWorkOrderFieldWorkDB where fieldWorkOrderFieldWorkID=?", fieldWorkOrderFieldWorkDB.fieldWorkOrderFieldWorkID);
			if (list != null && list.Count > 0) {
				fieldWorkOrder = list [0];
			}
			if (fieldWorkOrder != null) 
			{
				// Stamping happens after this check and dateChanged is not compared, so the new
				// time alone never triggers a write.
				if (!fieldWorkOrderFieldWorkDB.DataIsTheSameAs(fieldWorkOrder)) 
				{
					fieldWorkOrderFieldWorkDB.dateChanged = System.DateTime.UtcNow.Ticks.ToString(
						CultureInfo.InvariantCulture);
					connection.Update (fieldWorkOrderFieldWorkDB);
					userDatabase.addUploadString (
						FieldWorkOrderFieldWorkDB_Sync.toJsonObject(fieldWorkOrderFieldWorkDB, false), 
						fieldWorkOrderFieldWorkDB.fieldWorkOrderFieldWorkID, 
						typeof(FieldWorkOrderFieldWorkDB).ToString ());
					returnValue = true;
				}
			} 
			else 
			{
				fieldWorkOrderFieldWorkDB.dateChanged = System.DateTime.UtcNow.Ticks.ToString(
					CultureInfo.InvariantCulture);
				connection.Insert (fieldWorkOrderFieldWorkDB);
				userDatabase.addUploadString (
					FieldWorkOrderFieldWorkDB_Sync.toJsonObject(fieldWorkOrderFieldWorkDB, false), 
					fieldWorkOrderFieldWorkDB.fieldWorkOrderFieldWorkID, 
					typeof(FieldWorkOrderFieldWorkDB).ToString ());
				returnValue = true;
			}
				
			return returnValue;
		}

		/// <summary>
		/// Compares both IDs, description, fieldWorkType and notes with != and returns false at the
		/// first mismatch.
		/// </summary>
		public static bool DataIsTheSameAs(this FieldWorkOrderFieldWorkDB fieldwork1, FieldWorkOrderFieldWorkDB fieldwork2)
		{
			if (fieldwork1.fieldWorkOrderFieldWorkID != fieldwork2.fieldWorkOrderFieldWorkID)
				return false;
			if (fieldwork1.fieldWorkOrderID != fieldwork2.fieldWorkOrderID)
				return false;
			if (fieldwork1.description != fieldwork2.description)
				return false;
			if (fieldwork1.fieldWorkType != fieldwork2.fieldWorkType)
				return false;
			if (fieldwork1.notes != fieldwork2.notes)
				return false;
			return true;
		}

	}
}
