/*
 * Reads, saves, deletes and copies disease observation detail rows in the user database reached
 * through Global.navigationState, and links each detail to its weed observation. Save compares the
 * incoming record with the stored row of the same ID. Only a new or changed record gets a fresh
 * dateChanged, a database write and a queued JSON upload. Delete queues its upload entry before it
 * removes the row. Clone and CopyInto copy the same eight fields between in-memory instances and
 * do not touch the database.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BelroVan
{
	public static class DiseaseObservationDetailDB_Manager

	{

		/// <summary>
		/// Returns the row only when exactly one row matches. Zero or several matches give null.
		/// </summary>
		public static DiseaseObservationDetailDB getDiseaseObservationDetail(string diseaseObservationDetailID)
		{

			List<DiseaseObservationDetailDB> rtnVals = Global.navigationState.userDatabase.getCon().Query<DiseaseObservationDetailDB> ("select * from DiseaseObservationDetailDB where diseaseObservationDetailID=?", diseaseObservationDetailID);

			if (rtnVals.Count == 1) {
				return rtnVals [0];
			}
			return null;
		}

		/// <summary>
		/// Resolves the parent weed observation through WeedObservationDB_Manager using
		/// weedObservationID.
		/// </summary>
		public static WeedObservationDB getWeedObservation(this DiseaseObservationDetailDB diseaseObservationDetail)

		{

			return WeedObservationDB_Manager.getWeedObservation(diseaseObservationDetail.weedObservationID);

		}

		//returns true if it's changed, and false if no change

		public static bool Save(this DiseaseObservationDetailDB diseaseObservationDetailDB)
		{
			bool changed = false;

			UserDatabase userDatabase = Global.navigationState.userDatabase;

			DatabaseWrapper db = userDatabase.getCon();

			DiseaseObservationDetailDB existingDiseaseObservationDetail = null;

			// When several rows share the ID, the first one is taken as the stored copy.
			List<DiseaseObservationDetailDB> existingDiseaseObservationDetailList = db.Query<DiseaseObservationDetailDB>("select * from DiseaseObservationDetailDB where diseaseObservationDetailID=?", diseaseObservationDetailDB.diseaseObservationDetailID);

			if (existingDiseaseObservationDetailList != null && existingDiseaseObservationDetailList.Count > 0)
			{
				existingDiseaseObservationDetail = existingDiseaseObservationDetailList[0];

			}

			if (existingDiseaseObservationDetail != null)
			{
				// dateChanged and previousDateChanged are not compared, so a record differing only
				// in them counts as unchanged: nothing is written or queued, and Save returns
				// false.
				if (DataIsTheSameAs(diseaseObservationDetailDB, existingDiseaseObservationDetail))
				{
					//don't need to do anything

				}
				else
				{
					// Stamped before Update so the row and the queued JSON agree. The value is the
					// UTC tick count in invariant-culture digits.
					diseaseObservationDetailDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
					db.Update(diseaseObservationDetailDB);
					// The upload entry is keyed by ID and the full type name,
					// BelroVan.DiseaseObservationDetailDB. Save passes false to toJsonObject, and
					// Delete passes true.
					userDatabase.addUploadString(diseaseObservationDetailDB.toJsonObject(false), diseaseObservationDetailDB.diseaseObservationDetailID, typeof(DiseaseObservationDetailDB).ToString());
					changed = true;
				}

			}
			else
			{
				// No stored row has this ID, so the record is inserted, stamped and queued, and
				// Save reports a change.
				diseaseObservationDetailDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
				db.Insert(diseaseObservationDetailDB);
				userDatabase.addUploadString(diseaseObservationDetailDB.toJsonObject(false), diseaseObservationDetailDB.diseaseObservationDetailID, typeof(DiseaseObservationDetailDB).ToString());
				changed = true;
			}

			return changed;
		}

		/// <summary>
		/// Stamps and queues without checking that the row exists, then deletes by ID.
		/// </summary>
		public static void Delete(this DiseaseObservationDetailDB diseaseObservationDetailDB)
		{

			UserDatabase userDatabase = Global.navigationState.userDatabase;
			DatabaseWrapper db = userDatabase.getCon();

			diseaseObservationDetailDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
			userDatabase.addUploadString(diseaseObservationDetailDB.toJsonObject(true), diseaseObservationDetailDB.diseaseObservationDetailID, typeof(DiseaseObservationDetailDB).ToString());
			// Runs only after the upload entry has been queued. The returned list is ignored.
			db.Query<DiseaseObservationDetailDB>("delete from DiseaseObservationDetailDB where diseaseObservationDetailID=?", diseaseObservationDetailDB.diseaseObservationDetailID);

		}

		//equals method is no good for our purpose because it would compare types even though we just want all the data to be the same
		//because objects are in different tables
		private static bool DataIsTheSameAs(this DiseaseObservationDetailDB diseaseObservationDetail1, DiseaseObservationDetailDB diseaseObservationDetail2)
		{
			// Checks the ID, weed observation link, severity, distribution, disease name and
			// dateCreated, returning false at the first difference.
			if (diseaseObservationDetail1.diseaseObservationDetailID != diseaseObservationDetail2.diseaseObservationDetailID)
			{
				return false;
			}

			if (diseaseObservationDetail1.weedObservationID != diseaseObservationDetail2.weedObservationID)
			{
				return false;
			}

			if (diseaseObservationDetail1.severity != diseaseObservationDetail2.severity)
			{
				return false;
			}

			if (diseaseObservationDetail1.distribution != diseaseObservationDetail2.distribution)
			{
				return false;
			}

			if (diseaseObservationDetail1.diseaseName != diseaseObservationDetail2.diseaseName)
			{
				return false;
			}

			// dateCreated is compared with != here, whereas the crop health and insect versions
			// use CompareTo.
			if (diseaseObservationDetail1.dateCreated != diseaseObservationDetail2.dateCreated)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns a new instance holding all eight fields, ID included, so saving it updates the
		/// source's row.
		/// </summary>
		public static DiseaseObservationDetailDB Clone(this DiseaseObservationDetailDB source)
		{
			var returnValue = new DiseaseObservationDetailDB
			{
				dateChanged = source.dateChanged,
				dateCreated = source.dateCreated,
				diseaseName = source.diseaseName,
				diseaseObservationDetailID = source.diseaseObservationDetailID,
				distribution = source.distribution,
				previousDateChanged = source.previousDateChanged,
				severity = source.severity,
				weedObservationID = source.weedObservationID
			};
			return returnValue;
		}

		/// <summary>
		/// Overwrites all eight fields of the destination, including its ID.
		/// </summary>
		public static void CopyInto(this DiseaseObservationDetailDB source, DiseaseObservationDetailDB destination)
		{
			destination.dateChanged = source.dateChanged;
			destination.dateCreated = source.dateCreated;
			destination.distribution = source.distribution;
			destination.previousDateChanged = source.previousDateChanged;
			destination.severity = source.severity;
			destination.diseaseName = source.diseaseName;
			destination.diseaseObservationDetailID = source.diseaseObservationDetailID;
			destination.weedObservationID = source.weedObservationID;
		}

	}
}
