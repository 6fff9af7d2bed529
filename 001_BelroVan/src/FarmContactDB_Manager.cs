/*
 * Reads, compares, copies and stores farm-contact records in the user database reached through
 * Global.navigationState. Save looks a record up by farmContactID and uses DataIsTheSameAs to
 * decide whether anything changed. On an insert or a real change it stamps dateChanged, writes the
 * row, and queues a JSON upload through addUploadString. Clone makes a copy that DataIsTheSameAs
 * treats as equal to its source, so a caller can edit the copy and let Save detect the edits.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BelroVan
{
	public static class FarmContactDB_Manager
	{
		/// <summary>
		/// Returns null unless exactly one row matches, so both a missing ID and a duplicated ID
		/// give null.
		/// </summary>
		public static FarmContactDB getFarmContact(string farmContactID)
		{
			DatabaseWrapper con = Global.navigationState.userDatabase.getCon();
			List<FarmContactDB> records = con.Query<FarmContactDB>("select * from FarmContactDB where farmContactID=?", farmContactID);
			if (records.Count == 1)
				return records[0];
			else
				return null;
		}

		/// <summary>
		/// Returns true only when a row was inserted or updated and an upload was queued. A record
		/// equal to the stored one causes no write and returns false. If several rows share the ID,
		/// only the first is compared.
		/// </summary>
		public static bool Save(this FarmContactDB farmContactDB)
		{
			bool recordChanged = false;
			UserDatabase userDB = Global.navigationState.userDatabase;
			DatabaseWrapper con = userDB.getCon();
			FarmContactDB existingRecord = null;

			var query = con.Query<FarmContactDB>("select * from FarmContactDB where farmContactID=?", farmContactDB.farmContactID);
			if (query != null && query.Count > 0)
				existingRecord = query[0];

			if (existingRecord != null)
			{
				// we are updating an existing record
				if (!FarmContactDB_Manager.DataIsTheSameAs(farmContactDB, existingRecord))
				{
					// The timestamp is set before Update so the stored row and the queued JSON
					// carry the same UTC tick value. It is formatted with the invariant culture,
					// so it is plain digits.
					farmContactDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
					con.Update(farmContactDB);
					userDB.addUploadString(FarmContactDB_Sync.toJsonObject(farmContactDB, false), farmContactDB.farmContactID, typeof(FarmContactDB).ToString());
					recordChanged = true;
				}
			}
			else
			{
				// we are inserting a new record
				farmContactDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
				con.Insert(farmContactDB);
				userDB.addUploadString(FarmContactDB_Sync.toJsonObject(farmContactDB, false), farmContactDB.farmContactID, typeof(FarmContactDB).ToString());
				recordChanged = true;
			}
			return recordChanged;
		}

		public static FarmContactDB Clone(this FarmContactDB source)
		{
			// Copies exactly the fields that DataIsTheSameAs checks. Any other field, such as
			// dateChanged, keeps the new object's default.
			FarmContactDB result = new FarmContactDB()
			{
				farmID = source.farmID,
				contactID = source.contactID,
				isConsultant = source.isConsultant,
				isFarmer = source.isFarmer,
				isSprayOperator = source.isSprayOperator,
				isHarvester = source.isHarvester,
				isVariableRateOperator = source.isVariableRateOperator,
				wholeFarmPermission = source.wholeFarmPermission,
				isSeederOperator = source.isSeederOperator,
				isFieldOperator = source.isFieldOperator,
				isFertilizerOperator = source.isFertilizerOperator,
				isFieldScoutingOperator = source.isFieldScoutingOperator,
				obsolete = source.obsolete,
				farmContactID = source.farmContactID
			};
			return result;
		}

		/// <summary>
		/// dateChanged is not compared, so two records that differ only in their timestamp count as
		/// the same.
		/// </summary>
		public static bool DataIsTheSameAs(this FarmContactDB farmcontact1, FarmContactDB farmcontact2)
		{
			if (farmcontact1.farmContactID != farmcontact2.farmContactID) return false;
			if (farmcontact1.farmID != farmcontact2.farmID) return false;
			if (farmcontact1.contactID != farmcontact2.contactID) return false;
			if (farmcontact1.isConsultant != farmcontact2.isConsultant) return false;
			if (farmcontact1.isFarmer != farmcontact2.isFarmer) return false;
			if (farmcontact1.isSprayOperator != farmcontact2.isSprayOperator) return false;
			if (farmcontact1.isHarvester != farmcontact2.isHarvester) return false;
			if (farmcontact1.isVariableRateOperator != farmcontact2.isVariableRateOperator) return false;
			if (farmcontact1.wholeFarmPermission != farmcontact2.wholeFarmPermission) return false;
			if (farmcontact1.isSeederOperator != farmcontact2.isSeederOperator) return false;
			if (farmcontact1.isFieldOperator!= farmcontact2.isFieldOperator) return false;
			if (farmcontact1.isFertilizerOperator != farmcontact2.isFertilizerOperator) return false;
			if (farmcontact1.isFieldScoutingOperator != farmcontact2.isFieldScoutingOperator) return false;
			if (farmcontact1.obsolete != farmcontact2.obsolete) return false;
			return true;
		}
		/// <summary>
		/// Returns Save's result, so false means the record matched the stored row and nothing was
		/// written.
		/// </summary>
		public static bool accept(FarmContactDB farmContact)
		{
			// save record will check to see if the record has changed and if so then will save it.
			return farmContact.Save();
		}
		
		public static ContactDB ContactDB(this FarmContactDB farmContactDB)
		{
			return ContactDB_Manager.getContact(farmContactDB.contactID);
		}
	}
}
