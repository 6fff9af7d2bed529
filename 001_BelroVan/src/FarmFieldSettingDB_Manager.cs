/*
 * Keeps per-farm field settings in the user database and mirrors each insert, change and delete
 * into the upload queue through addUploadString. Save and the private DataIsTheSameAs act as a
 * change filter: a row that matches the stored one on ID, farm, field and active flag is not
 * rewritten. Delete passes true as toJsonObject's second argument, where Save passes false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BelroVan
{
	public static class FarmFieldSettingDB_Manager
	{
		public static FarmFieldSettingDB getFarmFieldSetting(string farmFieldSettingID)
		{
			DatabaseWrapper con = Global.navigationState.userDatabase.getCon();
			List<FarmFieldSettingDB> controls = con.Query<FarmFieldSettingDB>("select * from FarmFieldSettingDB where farmFieldSettingID=?", farmFieldSettingID);
			// Zero matches or a duplicated ID both give null.
			if (controls.Count == 1)
				return controls[0];
			else
				return null;
		}

		public static bool Save(this FarmFieldSettingDB farmfieldsettingDB)
		{
			bool recordChanged = false;
			UserDatabase userDB = Global.navigationState.userDatabase;
			DatabaseWrapper con = userDB.getCon();
			FarmFieldSettingDB existingRecord = null;

			var query = con.Query<FarmFieldSettingDB>("select * from FarmFieldSettingDB where farmFieldSettingID=?", farmfieldsettingDB.farmFieldSettingID);
			if (query != null && query.Count > 0)
				existingRecord = query[0];

			// Only the four fields compared in DataIsTheSameAs count as a change. A difference in
			// any other field is neither written nor uploaded.
			if (existingRecord != null)
			{
				// we are updating an existing record
				if (!farmfieldsettingDB.DataIsTheSameAs(existingRecord))
				{
					farmfieldsettingDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
					con.Update(farmfieldsettingDB);
					userDB.addUploadString(FarmFieldSettingDB_Sync.toJsonObject(farmfieldsettingDB, false), farmfieldsettingDB.farmFieldSettingID, typeof(FarmFieldSettingDB).ToString());
					recordChanged = true;
				}
			}
			else
			{
				// we are inserting a new record
				farmfieldsettingDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
				con.Insert(farmfieldsettingDB);
				userDB.addUploadString(FarmFieldSettingDB_Sync.toJsonObject(farmfieldsettingDB, false), farmfieldsettingDB.farmFieldSettingID, typeof(FarmFieldSettingDB).ToString());
				recordChanged = true;
			}
			return recordChanged;
		}

		public static void Delete(this FarmFieldSettingDB farmfieldsettingDB)
		{
			UserDatabase userDB = Global.navigationState.userDatabase;
			DatabaseWrapper con = userDB.getCon();
			// There is no check that the row exists: the time is stamped and an upload queued, and
			// then any row with that ID is removed.
			farmfieldsettingDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
			userDB.addUploadString(FarmFieldSettingDB_Sync.toJsonObject(farmfieldsettingDB, true), farmfieldsettingDB.farmFieldSettingID, typeof(FarmFieldSettingDB).ToString());
			con.Query<FarmFieldSettingDB>("delete from FarmFieldSettingDB where farmfieldsettingID=?", farmfieldsettingDB.farmFieldSettingID);
		}

		public static FarmFieldSettingDB addFarmFieldSettingDB(string farmID, string fieldID, bool active)
		{
			FarmFieldSettingDB ffb = new FarmFieldSettingDB()
			{
				farmID = farmID,
				fieldID = fieldID,
				active = active
			};
			// Save inserts the new object when no stored row has its farmFieldSettingID. Its
			// true/false result is discarded, and the object is returned either way.
			ffb.Save();
			return ffb;
		}
		

		private static bool DataIsTheSameAs(this FarmFieldSettingDB farmfieldsetting1, FarmFieldSettingDB farmfieldsetting2)
		{
			if (farmfieldsetting1.farmFieldSettingID != farmfieldsetting2.farmFieldSettingID) return false;
			if (farmfieldsetting1.farmID != farmfieldsetting2.farmID) return false;
			if (farmfieldsetting1.fieldID != farmfieldsetting2.fieldID) return false;
			if (farmfieldsetting1.active != farmfieldsetting2.active) return false;
			return true;
		}
	}
}
