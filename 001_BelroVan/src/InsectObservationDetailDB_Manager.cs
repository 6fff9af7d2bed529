/*
 * Reads, saves, deletes and copies insect observation detail rows in the user database reached
 * through Global.navigationState, and links each detail to its weed observation. Save compares the
 * incoming record with the stored row of the same ID. Only a new or changed record is stamped with
 * dateChanged, written and queued for upload as JSON. Delete queues its entry before it removes
 * the row. Clone and CopyInto copy eight fields between in-memory instances.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BelroVan
{
	public static class InsectObservationDetailDB_Manager

	{
		
		/// <summary>
		/// Returns the row only when exactly one row matches. No match and duplicate matches both
		/// give null.
		/// </summary>
		public static InsectObservationDetailDB getInsectObservationDetail(string insectObservationDetailID)
		{

			List<InsectObservationDetailDB> rtnVals = Global.navigationState.userDatabase.getCon().Query<InsectObservationDetailDB> ("select * from InsectObservationDetailDB where insectObservationDetailID=?", insectObservationDetailID);

			if (rtnVals.Count == 1) {
				return rtnVals [0];
			}
			return null;
		}
	
		//returns true if it's changed, and false if no change

		public static bool Save(this InsectObservationDetailDB insectObservationDetailDB)
		{
			bool changed = false;

			UserDatabase userDatabase = Global.navigationState.userDatabase;

			DatabaseWrapper db = userDatabase.getCon();

			InsectObservationDetailDB existingInsectObservationDetail = null;

			// If the ID appears on several rows, the first row is taken as the stored copy.
			List<InsectObservationDetailDB> existingInsectObservationDetailList = db.Query<InsectObservationDetailDB>("select * from InsectObservationDetailDB where insectObservationDetailID=?", insectObservationDetailDB.insectObservationDetailID);

			if (existingInsectObservationDetailList != null && existingInsectObservationDetailList.Count > 0)
			{
				existingInsectObservationDetail = existingInsectObservationDetailList[0];

			}

			if (existingInsectObservationDetail != null)
			{
				// dateChanged and previousDateChanged are left out of the comparison, so a record
				// differing only in them is not written or queued, and Save returns false.
				if (DataIsTheSameAs(insectObservationDetailDB, existingInsectObservationDetail))
				{
					//don't need to do anything

				}
				else
				{
					// Stamped before Update so the stored row and the queued JSON carry the same
					// UTC tick count, written in invariant-culture digits.
					insectObservationDetailDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
					db.Update(insectObservationDetailDB);
					// The upload entry is keyed by ID and the full type name,
					// BelroVan.InsectObservationDetailDB. Delete passes true to toJsonObject,
					// while Save passes false.
					userDatabase.addUploadString(insectObservationDetailDB.toJsonObject(false), insectObservationDetailDB.insectObservationDetailID, typeof (InsectObservationDetailDB).ToString());
					changed = true;
				}

			}
			else
			{
				// No stored row has this ID, so the record is inserted, stamped and queued, and
				// Save reports a change.
				insectObservationDetailDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
				db.Insert(insectObservationDetailDB);
				userDatabase.addUploadString(insectObservationDetailDB.toJsonObject(false), insectObservationDetailDB.insectObservationDetailID, typeof (InsectObservationDetailDB).ToString());
				changed = true;
			}

			return changed;
		}

		/// <summary>
		/// Stamps and queues without checking that the row exists, then deletes by ID.
		/// </summary>
		public static void Delete(this InsectObservationDetailDB insectObservationDetailDB)
		{

			UserDatabase userDatabase = Global.navigationState.userDatabase;
			DatabaseWrapper db = userDatabase.getCon();

			insectObservationDetailDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
			userDatabase.addUploadString(insectObservationDetailDB.toJsonObject(true), insectObservationDetailDB.insectObservationDetailID, typeof (InsectObservationDetailDB).ToString());
			// Runs after the upload entry is queued, and the returned list is ignored.
			db.Query<InsectObservationDetailDB>("delete from InsectObservationDetailDB where insectObservationDetailID=?", insectObservationDetailDB.insectObservationDetailID);

		}

		//equals method is no good for our purpose because it would compare types even though we just want all the data to be the same
		//because objects are in different tables
		private static bool DataIsTheSameAs(this InsectObservationDetailDB insectObservationDetail1, InsectObservationDetailDB insectObservationDetail2)
		{
			// Checks the ID, weed observation link, severity, distribution, insect name and
			// dateCreated, returning false at the first difference.
			if (insectObservationDetail1.insectObservationDetailID != insectObservationDetail2.insectObservationDetailID)
			{
				return false;
			}

			if (insectObservationDetail1.weedObservationID != insectObservationDetail2.weedObservationID)
			{
				return false;
			}

			if (insectObservationDetail1.severity != insectObservationDetail2.severity)
			{
				return false;
			}

			if (insectObservationDetail1.distribution != insectObservationDetail2.distribution)
			{
				return false;
			}

			if (insectObservationDetail1.insectName != insectObservationDetail2.insectName)
			{
				return false;
			}

			if (insectObservationDetail1.dateCreated.CompareTo(insectObservationDetail2.dateCreated) != 0) 
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Resolves the parent weed observation through WeedObservationDB_Manager using
		/// weedObservationID.
		/// </summary>
		public static WeedObservationDB getWeedObservation(this InsectObservationDetailDB insectObservationDetailDB)

		{

			return WeedObservationDB_Manager.getWeedObservation(insectObservationDetailDB.weedObservationID);

		}

		/// <summary>
		/// Copies all eight fields, ID included, into a new instance, so saving it updates the
		/// source's row.
		/// </summary>
		public static InsectObservationDetailDB Clone(this InsectObservationDetailDB source)
		{
			var returnValue = new InsectObservationDetailDB
			{
				dateChanged = source.dateChanged,
				dateCreated = source.dateCreated,
				distribution = source.distribution,
				insectName = source.insectName,
				insectObservationDetailID = source.insectObservationDetailID,
				weedObservationID = source.weedObservationID,
				previousDateChanged = source.previousDateChanged,
				severity = source.severity
			};
			return returnValue;
		}

		/// <summary>
		/// Overwrites all eight fields of the destination, including its ID, so the destination
		/// then refers to the source's row.
		/// </summary>
		public static void CopyInto(this InsectObservationDetailDB source, InsectObservationDetailDB destination)
		{
			destination.dateChanged = source.dateChanged;
			destination.dateCreated = source.dateCreated;
			destination.distribution = source.distribution;
			destination.previousDateChanged = source.previousDateChanged;
			destination.severity = source.severity;
			destination.insectName = source.insectName;
			destination.insectObservationDetailID = source.insectObservationDetailID;
			destination.weedObservationID = source.weedObservationID;

		}

	}
}
