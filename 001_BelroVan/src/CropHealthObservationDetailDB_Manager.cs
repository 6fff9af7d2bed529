/*
 * Reads, saves, deletes and copies crop health observation detail rows in the user database
 * reached through Global.navigationState, and links each detail to its weed observation. Save
 * looks up the stored row by ID and compares it field by field with DataIsTheSameAs. Only when the
 * row is new or has changed does Save stamp dateChanged, write the row and queue a JSON upload
 * entry. Delete stamps and queues before it removes the row. Clone and CopyInto move the same
 * eight fields between in-memory instances and do not touch the database.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BelroVan
{
	public static class CropHealthObservationDetailDB_Manager

	{

		/// <summary>
		/// Returns the row only when exactly one row matches the ID. No match and two or more
		/// matches both give null, so callers must handle null.
		/// </summary>
		public static CropHealthObservationDetailDB getCropHealthObservationDetail(string cropHealthObservationDetailID)
		{

			List<CropHealthObservationDetailDB> rtnVals = Global.navigationState.userDatabase.getCon().Query<CropHealthObservationDetailDB> ("select * from CropHealthObservationDetailDB where cropHealthObservationDetailID=?", cropHealthObservationDetailID);

			if (rtnVals.Count == 1) {
				return rtnVals [0];
			}
			return null;
		}

		/// <summary>
		/// Resolves the parent weed observation through WeedObservationDB_Manager using the stored
		/// weedObservationID, adding no check of its own.
		/// </summary>
		public static WeedObservationDB getWeedObservation(this CropHealthObservationDetailDB cropHealthObservationDetail)

		{

			return WeedObservationDB_Manager.getWeedObservation(cropHealthObservationDetail.weedObservationID);

		}

		//returns true if it's changed, and false if no change

		public static bool Save(this CropHealthObservationDetailDB cropHealthObservationDetailDB)
		{
			bool changed = false;

			UserDatabase userDatabase = Global.navigationState.userDatabase;

			DatabaseWrapper db = userDatabase.getCon();

			CropHealthObservationDetailDB existingCropHealthObservationDetail = null;

			// Looks up the stored copy by the same ID. If several rows share the ID, the first is
			// used, whereas getCropHealthObservationDetail returns null in that case.
			List<CropHealthObservationDetailDB> existingCropHealthObservationDetailList = db.Query<CropHealthObservationDetailDB>("select * from CropHealthObservationDetailDB where cropHealthObservationDetailID=?", cropHealthObservationDetailDB.cropHealthObservationDetailID);

			if (existingCropHealthObservationDetailList != null && existingCropHealthObservationDetailList.Count > 0)
			{
				existingCropHealthObservationDetail = existingCropHealthObservationDetailList[0];

			}

			if (existingCropHealthObservationDetail != null)
			{
				// Fields left out of the comparison, such as dateChanged and previousDateChanged,
				// do not count. An edit to only those fields leaves the row untouched, queues
				// nothing and makes Save return false.
				if (DataIsTheSameAs(cropHealthObservationDetailDB, existingCropHealthObservationDetail))
				{
					//don't need to do anything

				}
				else
				{
					// The stamp is set before Update so the stored row and the queued JSON carry
					// the same dateChanged, written as the UTC tick count in invariant-culture
					// digits.
					cropHealthObservationDetailDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
					db.Update(cropHealthObservationDetailDB);
					// Queues the record for upload keyed by its ID and its full type name,
					// BelroVan.CropHealthObservationDetailDB. Delete queues the same way but
					// passes true to toJsonObject.
					userDatabase.addUploadString(cropHealthObservationDetailDB.toJsonObject(false), cropHealthObservationDetailDB.cropHealthObservationDetailID, typeof(CropHealthObservationDetailDB).ToString());
					changed = true;
				}

			}
			else
			{
				// No stored row has this ID, so the record is inserted with a fresh stamp and
				// queued, and Save reports a change.
				cropHealthObservationDetailDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
				db.Insert(cropHealthObservationDetailDB);
				userDatabase.addUploadString(cropHealthObservationDetailDB.toJsonObject(false), cropHealthObservationDetailDB.cropHealthObservationDetailID, typeof(CropHealthObservationDetailDB).ToString());
				changed = true;
			}

			return changed;
		}

		/// <summary>
		/// Stamps and queues without first checking that a row with this ID exists, so a delete
		/// entry reaches the upload queue whatever the local table holds.
		/// </summary>
		public static void Delete(this CropHealthObservationDetailDB cropHealthObservationDetailDB)
		{

			UserDatabase userDatabase = Global.navigationState.userDatabase;
			DatabaseWrapper db = userDatabase.getCon();

			cropHealthObservationDetailDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
			userDatabase.addUploadString(cropHealthObservationDetailDB.toJsonObject(true), cropHealthObservationDetailDB.cropHealthObservationDetailID, typeof(CropHealthObservationDetailDB).ToString());
			// The row is removed only after the upload entry is queued. The delete statement runs
			// through Query and its returned list is ignored.
			db.Query<CropHealthObservationDetailDB>("delete from CropHealthObservationDetailDB where cropHealthObservationDetailID=?", cropHealthObservationDetailDB.cropHealthObservationDetailID);

		}

		//equals method is no good for our purpose because it would compare types even though we just want all the data to be the same
		//because objects are in different tables
		private static bool DataIsTheSameAs(this CropHealthObservationDetailDB cropHealthObservationDetail1, CropHealthObservationDetailDB cropHealthObservationDetail2)
		{
			// Checks the ID, weed observation link, severity, distribution, name and dateCreated
			// in turn, returning false at the first difference.
			if (cropHealthObservationDetail1.cropHealthObservationDetailID != cropHealthObservationDetail2.cropHealthObservationDetailID)
			{
				return false;
			}

			if (cropHealthObservationDetail1.weedObservationID != cropHealthObservationDetail2.weedObservationID)
			{
				return false;
			}

			if (cropHealthObservationDetail1.severity != cropHealthObservationDetail2.severity)
			{
				return false;
			}

			if (cropHealthObservationDetail1.distribution != cropHealthObservationDetail2.distribution)
			{
				return false;
			}

			if (cropHealthObservationDetail1.cropHealthName != cropHealthObservationDetail2.cropHealthName)
			{
				return false;
			}

			// CompareTo returns 0 only when both dateCreated values are equal.
			if (cropHealthObservationDetail1.dateCreated.CompareTo(cropHealthObservationDetail2.dateCreated) != 0)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Builds a separate instance with all eight fields copied, including the ID and both
		/// change stamps, so saving the clone targets the same row as the source.
		/// </summary>
		public static CropHealthObservationDetailDB Clone(this CropHealthObservationDetailDB source)
		{
			var returnValue = new CropHealthObservationDetailDB
			{
				cropHealthObservationDetailID = source.cropHealthObservationDetailID,
				cropHealthName = source.cropHealthName,
				dateChanged = source.dateChanged,
				dateCreated = source.dateCreated,
				distribution = source.distribution,
				previousDateChanged = source.previousDateChanged,
				severity = source.severity,
				weedObservationID = source.weedObservationID,
			};
			return returnValue;
		}

		/// <summary>
		/// Overwrites every listed field of an existing destination, including its ID. Afterwards,
		/// Save on the destination acts on the source's row.
		/// </summary>
		public static void CopyInto(this CropHealthObservationDetailDB source, CropHealthObservationDetailDB destination)
		{
			destination.dateChanged = source.dateChanged;
			destination.dateCreated = source.dateCreated;
			destination.distribution = source.distribution;
			destination.previousDateChanged = source.previousDateChanged;
			destination.severity = source.severity;
			destination.cropHealthName = source.cropHealthName;
			destination.cropHealthObservationDetailID = source.cropHealthObservationDetailID;
			destination.weedObservationID = source.weedObservationID;
		}

	}
}
