/*
 * Reads, saves, deletes and copies the crop stage entries recorded against a weed observation, in
 * the user database reached through Global.navigationState. Save compares the incoming entry with
 * the stored row of the same ID. Only a new or changed entry is stamped with dateChanged, written
 * and queued for upload as JSON. Delete queues its entry before it removes the row. Clone and
 * CopyInto copy eight fields between in-memory instances.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BelroVan
{
	public static class WeedObservationCropStageDB_Manager

	{

		/// <summary>
		/// Returns the row only when exactly one row matches the ID. Otherwise it returns null.
		/// </summary>
		public static WeedObservationCropStageDB getWeedObservationCropStage(string weedObservationCropStageID)
		{

			List<WeedObservationCropStageDB> rtnVals = Global.navigationState.userDatabase.getCon().Query<WeedObservationCropStageDB> ("select * from WeedObservationCropStageDB where weedObservationCropStageID=?", weedObservationCropStageID );

			if (rtnVals.Count == 1) {
				return rtnVals [0];
			}
			return null;
		}

		//returns true if it's changed, and false if no change

		public static bool Save(this WeedObservationCropStageDB weedObservationCropStageDB)
		{
			bool changed = false;

			UserDatabase userDatabase = Global.navigationState.userDatabase;

			DatabaseWrapper db = userDatabase.getCon();

			WeedObservationCropStageDB existingWeedObservationCropStage = null;

			// When several rows share the ID, the first is taken as the stored copy.
			List<WeedObservationCropStageDB> existingWeedObservationCropStageList = db.Query<WeedObservationCropStageDB>("select * from WeedObservationCropStageDB where weedObservationCropStageID=?", weedObservationCropStageDB.weedObservationCropStageID);

			if (existingWeedObservationCropStageList != null && existingWeedObservationCropStageList.Count > 0)
			{
				existingWeedObservationCropStage = existingWeedObservationCropStageList[0];

			}

			if (existingWeedObservationCropStage != null)
			{
				// The change stamps are not compared, so an entry differing only in them is left
				// unwritten and unqueued, and Save returns false.
				if (DataIsTheSameAs(weedObservationCropStageDB, existingWeedObservationCropStage))
				{
					//don't need to do anything

				}
				else
				{
					// Stamped before Update so the stored row and the queued JSON carry the same
					// UTC tick count, written in invariant-culture digits.
					weedObservationCropStageDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
					db.Update(weedObservationCropStageDB);
					// The upload entry is keyed by ID and the full type name,
					// BelroVan.WeedObservationCropStageDB. Delete passes true to toJsonObject, and
					// Save passes false.
					userDatabase.addUploadString(weedObservationCropStageDB.toJsonObject(false), weedObservationCropStageDB.weedObservationCropStageID, typeof (WeedObservationCropStageDB).ToString());
					changed = true;
				}

			}
			else
			{
				// No stored row has this ID, so the entry is inserted, stamped and queued, and
				// Save reports a change.
				weedObservationCropStageDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
				db.Insert(weedObservationCropStageDB);
				userDatabase.addUploadString(weedObservationCropStageDB.toJsonObject(false), weedObservationCropStageDB.weedObservationCropStageID, typeof (WeedObservationCropStageDB).ToString());
				changed = true;
			}

			return changed;
		}

		/// <summary>
		/// Stamps and queues without checking that the row exists, then deletes by ID.
		/// </summary>
		public static void Delete(this WeedObservationCropStageDB weedObservationCropStageDB)
		{

			UserDatabase userDatabase = Global.navigationState.userDatabase;
			DatabaseWrapper db = userDatabase.getCon();

			weedObservationCropStageDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
			userDatabase.addUploadString(weedObservationCropStageDB.toJsonObject(true), weedObservationCropStageDB.weedObservationCropStageID, typeof (WeedObservationCropStageDB).ToString());
			// Runs after the upload entry is queued, and the returned list is ignored.
			db.Query<WeedObservationCropStageDB>("delete from WeedObservationCropStageDB where weedObservationCropStageID=?", weedObservationCropStageDB.weedObservationCropStageID);

		}

		//equals method is no good for our purpose because it would compare types even though we just want all the data to be the same
		//because objects are in different tables
		private static bool DataIsTheSameAs(this WeedObservationCropStageDB weedObservationCropStage1, WeedObservationCropStageDB weedObservationCropStage2)
		{
			// Checks the ID, weed observation link, planting variety, crop stage, crop variety ID
			// and name. There is no dateCreated check here, unlike the detail managers.
			if (weedObservationCropStage1.weedObservationCropStageID != weedObservationCropStage2.weedObservationCropStageID)
			{
				return false;
			}

			if (weedObservationCropStage1.weedObservationID != weedObservationCropStage2.weedObservationID)
			{
				return false;
			}

			if (weedObservationCropStage1.cropPlantingVarietyID != weedObservationCropStage2.cropPlantingVarietyID)
			{
				return false;
			}

			if (weedObservationCropStage1.cropStage != weedObservationCropStage2.cropStage)
			{
				return false;
			}

			if (weedObservationCropStage1.cropVarietyID != weedObservationCropStage2.cropVarietyID)
			{
				return false;
			}

			if (weedObservationCropStage1.cropVarietyName != weedObservationCropStage2.cropVarietyName)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Copies all eight fields, ID included, into a new instance, so saving it updates the
		/// source's row.
		/// </summary>
		public static WeedObservationCropStageDB Clone(this WeedObservationCropStageDB source)
		{
			var returnValue = new WeedObservationCropStageDB
			{
				cropPlantingVarietyID = source.cropPlantingVarietyID,
				cropStage = source.cropStage,
				cropVarietyID = source.cropVarietyID,
				cropVarietyName = source.cropVarietyName,
				dateChanged = source.dateChanged,
				previousDateChanged = source.previousDateChanged,
				weedObservationCropStageID = source.weedObservationCropStageID,
				weedObservationID = source.weedObservationID
			};
			return returnValue;
		}


		/// <summary>
		/// Overwrites all eight fields of the destination, including its ID.
		/// </summary>
		public static void CopyInto(this WeedObservationCropStageDB source, WeedObservationCropStageDB destination)
		{
			destination.dateChanged = source.dateChanged;
			destination.previousDateChanged = source.previousDateChanged;
			destination.cropStage = source.cropStage;
			destination.cropPlantingVarietyID = source.cropPlantingVarietyID;
			destination.cropVarietyID = source.cropVarietyID;
			destination.cropVarietyName = source.cropVarietyName;
			destination.weedObservationCropStageID = source.weedObservationCropStageID;
			destination.weedObservationID = source.weedObservationID;
		}

	}
}
