/*
 * Moves variable-rate prescriptions between local SQLite and the Version/VersionedObject sync
 * envelope. variableRatePrescriptionSyncFromServer replaces the local row: it deletes by ID,
 * returns if Deleted is set, and then builds a row whose filled fields depend on the header's
 * ObjectVersion. Version 1 fields are always read, the type, second map and legend fields from
 * version 2, and the NPKS crop year from version 3. toJsonObject always sends ObjectVersion 3 with
 * every field, stamping the current UTC ticks as DateChanged and the stored dateChanged as
 * PreviousDateChanged. Errors while applying are logged and swallowed.
 */
using System;
using Newtonsoft.Json.Linq;
using System.Json;
using System.Globalization;

namespace BelroVan
{
    public static class VariableRatePrescriptionDB_Sync
    {

		public static void
				variableRatePrescriptionSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper databaseConnection = Global.navigationState.userDatabase.getCon();

				// Delete-then-insert makes the insert a replace; a deletion envelope stops right
				// after this step.
				databaseConnection.Query<BelroVan.FieldWorkOrderDB>("delete from VariableRatePrescriptionDB where variableRatePrescriptionID=?", new object[] { (string)versionedObject["VariableRatePrescriptionID"] });

				if ((bool)version["Deleted"])
				{
					return;
				}

				VariableRatePrescriptionDB variableRatePrescriptionDB = new VariableRatePrescriptionDB();
				// ObjectVersion selects which fields exist. For example, a version 2 envelope
				// fills the type, second map and legend fields but leaves nPKSTotalsCropYear at
				// the constructor's 0.
				int objectVersion = (int)version["ObjectVersion"];
				variableRatePrescriptionDB.variableRatePrescriptionID = (string)versionedObject["VariableRatePrescriptionID"];
				variableRatePrescriptionDB.fieldID = (string)versionedObject["FieldID"];
				variableRatePrescriptionDB.cropPlantingID = (string)versionedObject["CropPlantingID"];
				variableRatePrescriptionDB.farmContactID = (string)versionedObject["FarmContactID"];
				variableRatePrescriptionDB.mapFileReferenceID = (string)versionedObject["MapFileReferenceID"];
				variableRatePrescriptionDB.prescriptionFileReferenceID = (string)versionedObject["PrescriptionFileReferenceID"];
				variableRatePrescriptionDB.prescriptionFileName = (string)versionedObject["PrescriptionFileName"];
				variableRatePrescriptionDB.machineControllerType = (string)versionedObject["MachineControllerType"];
				variableRatePrescriptionDB.prescriptionFormat = (string)versionedObject["PrescriptionFormat"];
				variableRatePrescriptionDB.prescriptionJSON = (string)versionedObject["PrescriptionJSON"];
				variableRatePrescriptionDB.notes = (string)versionedObject["Notes"];
				variableRatePrescriptionDB.description = (string)versionedObject["Description"];
				// A missing PrescriptionDate becomes "", which Convert.ToDateTime rejects with a
				// FormatException; the catch logs it, and the row deleted above stays gone.
				variableRatePrescriptionDB.prescriptionDate = Convert.ToDateTime((string)versionedObject["PrescriptionDate"] ?? "");
				variableRatePrescriptionDB.fieldWorkOrderID= (string)versionedObject["FieldWorkOrderID"];

				// Envelopes below version 2 leave these at the constructor defaults: "" for
				// prescriptionType and the empty-GUID string for the others.
				if (objectVersion >= 2)
				{
					variableRatePrescriptionDB.prescriptionType= (string)versionedObject["PrescriptionType"];
					variableRatePrescriptionDB.mapFileReferenceID2 = (string)versionedObject["MapFileReferenceID2"];
					variableRatePrescriptionDB.map2Name = (string)versionedObject["Map2Name"];
					variableRatePrescriptionDB.legendFileReferenceID1 = (string)versionedObject["LegendFileReferenceID1"];
					variableRatePrescriptionDB.legendFileReferenceID2 = (string)versionedObject["LegendFileReferenceID2"];
				}

				if (objectVersion >= 3)
				{
					// NPKSTotalsCropYear is cast to int; toJsonObject writes it as a JSON number.
					variableRatePrescriptionDB.nPKSTotalsCropYear = (int)versionedObject["NPKSTotalsCropYear"];
				}


				// Both stamps come from the header unchanged, so the local row records the
				// server's version.
				variableRatePrescriptionDB.previousDateChanged = (string)version["PreviousDateChanged"];
				variableRatePrescriptionDB.dateChanged = (string)version["DateChanged"];
                


                // Passing the runtime type tells the connection which table mapping to use for the
                // insert.
                databaseConnection.Insert(variableRatePrescriptionDB, variableRatePrescriptionDB.GetType());

            }
            catch (Exception e)
            {
                // Any exception, including a failed cast or missing key, ends here without
                // rethrowing, so callers cannot tell the apply failed.
                Global.Logger?.LogError(e.ToString());
            }
        }

		public static JObject
			toJsonObject(this VariableRatePrescriptionDB variableRatePrescriptionDB, bool delete)
		{
			JObject version = new JObject();
			version.Add("ObjectType", "variablerateprescription");
			// Always version 3, so a receiver using the version checks above reads every field
			// sent below.
			version.Add("ObjectVersion", 3);
			version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
			version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
			// A new UTC tick stamp is made for each serialization, unlike the user note sync,
			// which resends its stored stamp.
			version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
			// The stored dateChanged becomes the previous stamp, linking this change to the
			// version it follows.
			version.Add("PreviousDateChanged", variableRatePrescriptionDB.dateChanged ?? "");
			version.Add("Deleted", delete);

			JObject versionedObject = new JObject();
			versionedObject.Add("VariableRatePrescriptionID", variableRatePrescriptionDB.variableRatePrescriptionID ?? "");
			versionedObject.Add("FieldID", variableRatePrescriptionDB.fieldID ?? "");
			versionedObject.Add("CropPlantingID", variableRatePrescriptionDB.cropPlantingID ?? "");
			versionedObject.Add("FarmContactID", variableRatePrescriptionDB.farmContactID);
			versionedObject.Add("MapFileReferenceID", variableRatePrescriptionDB.mapFileReferenceID);
			versionedObject.Add("PrescriptionFileReferenceID", variableRatePrescriptionDB.prescriptionFileReferenceID);
			versionedObject.Add("PrescriptionFileName", variableRatePrescriptionDB.prescriptionFileName);
			versionedObject.Add("MachineControllerType", variableRatePrescriptionDB.machineControllerType);
			versionedObject.Add("PrescriptionFormat", variableRatePrescriptionDB.prescriptionFormat);
			versionedObject.Add("PrescriptionJSON", variableRatePrescriptionDB.prescriptionJSON);
			versionedObject.Add("Notes", variableRatePrescriptionDB.notes);
			versionedObject.Add("Description", variableRatePrescriptionDB.description);
			// Sent as "" on every call, and the apply method above never reads it.
			versionedObject.Add("VariableRateOperationType", "");//no longer used
			// The "s" format gives a sortable date-time without zone, which the apply method
			// parses back with Convert.ToDateTime.
			versionedObject.Add("PrescriptionDate", variableRatePrescriptionDB.prescriptionDate.ToString("s", CultureInfo.InvariantCulture) ?? "");
			versionedObject.Add("FieldWorkOrderID", variableRatePrescriptionDB.fieldWorkOrderID ?? "");
			versionedObject.Add("PrescriptionType", variableRatePrescriptionDB.prescriptionType);
			versionedObject.Add("MapFileReferenceID2", variableRatePrescriptionDB.mapFileReferenceID2);
			versionedObject.Add("Map2Name", variableRatePrescriptionDB.map2Name);
			versionedObject.Add("LegendFileReferenceID1", variableRatePrescriptionDB.legendFileReferenceID1);
			versionedObject.Add("LegendFileReferenceID2", variableRatePrescriptionDB.legendFileReferenceID2);
			// Sent as a JSON number, matching the int cast on the apply side.
			versionedObject.Add("NPKSTotalsCropYear", variableRatePrescriptionDB.nPKSTotalsCropYear);

			JObject jObject = new JObject
			{
				{ "Version", version },
				{ "VersionedObject", versionedObject }
			};

			return jObject;
		}
	}
}
