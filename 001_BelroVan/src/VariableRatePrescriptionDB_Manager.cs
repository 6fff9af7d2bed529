/*
 * Reads, saves and deletes variable-rate prescription rows through a UserDatabase passed in by the
 * caller, instead of the one on Global.navigationState. Save reads the stored row and compares it
 * with DataIsTheSameAs. Only when the row differs or is missing does it stamp dateChanged, write
 * the row, and queue a JSON copy from VariableRatePrescriptionDB_Sync under the prescription's ID
 * and type name. Delete queues a deletion copy before removing the row.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Json;

namespace BelroVan
{
    public static class VariableRatePrescriptionDB_Manager
    {
        public static VariableRatePrescriptionDB GetPrescriptionDB(string variableRatePrescriptionID, UserDatabase dbconn) 
        {
            // Null unless exactly one row has this ID.
            List<VariableRatePrescriptionDB> variableRatePrescriptionDBList = dbconn.getCon().Query<VariableRatePrescriptionDB>("select * from VariableRatePrescriptionDB where variableRatePrescriptionID=?", variableRatePrescriptionID);
            if (variableRatePrescriptionDBList.Count == 1)
                return variableRatePrescriptionDBList[0];

            return null;
        }

        public static bool Save(this VariableRatePrescriptionDB variableRatePrescriptionDB, UserDatabase userDatabase)
        {                 
            bool changesExist = false;

            DatabaseWrapper dbconn = userDatabase.getCon();
            VariableRatePrescriptionDB existingVariableRatePrescriptionDB = null;

            // If several rows share the ID, only the first is compared.
            List<VariableRatePrescriptionDB> existingVariableRatePrescriptionDBList = dbconn.Query<VariableRatePrescriptionDB>("select * from VariableRatePrescriptionDB where variableRatePrescriptionID=?", variableRatePrescriptionDB.variableRatePrescriptionID);
            if (existingVariableRatePrescriptionDBList != null)
            {
                if (existingVariableRatePrescriptionDBList.Count > 0)
                    existingVariableRatePrescriptionDB = existingVariableRatePrescriptionDBList[0];
            }

            if (existingVariableRatePrescriptionDB != null)
            {
                // An equal stored row leaves the database and the upload queue untouched, and Save
                // returns false.
                if (DataIsTheSameAs(variableRatePrescriptionDB, existingVariableRatePrescriptionDB))
                {
                }
                else
                {
                    // The stamp is set before writing so the row and the queued JSON share one UTC
                    // tick string in invariant-culture form.
                    variableRatePrescriptionDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    dbconn.Update(variableRatePrescriptionDB);
                    userDatabase.addUploadString(VariableRatePrescriptionDB_Sync.toJsonObject(variableRatePrescriptionDB, false), variableRatePrescriptionDB.variableRatePrescriptionID, typeof(VariableRatePrescriptionDB).ToString());
                    changesExist = true;
                }
            }
            else
            {
                // A missing row is inserted and queued the same way, and Save returns true.
                variableRatePrescriptionDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                dbconn.Insert(variableRatePrescriptionDB);
                userDatabase.addUploadString(VariableRatePrescriptionDB_Sync.toJsonObject(variableRatePrescriptionDB, false), variableRatePrescriptionDB.variableRatePrescriptionID, typeof(VariableRatePrescriptionDB).ToString());
                changesExist = true;
            }

            return changesExist;
        }


        /// <summary>
        /// Compares nineteen fields, including the ID, and stops at the first difference.
        /// dateChanged is not compared, so a newer stamp alone does not count as an edit.
        /// </summary>
        public static bool DataIsTheSameAs(this VariableRatePrescriptionDB variableRatePrescription1, VariableRatePrescriptionDB variableRatePrescription2)
        {
            if (variableRatePrescription1.variableRatePrescriptionID != variableRatePrescription2.variableRatePrescriptionID)
                return false;

            if (variableRatePrescription1.cropPlantingID != variableRatePrescription2.cropPlantingID)
                return false;

            if (variableRatePrescription1.fieldID != variableRatePrescription2.fieldID)
                return false;

            if (variableRatePrescription1.description != variableRatePrescription2.description)
                return false;

            if (variableRatePrescription1.farmContactID != variableRatePrescription2.farmContactID)
                return false;

            if (variableRatePrescription1.fieldWorkOrderID != variableRatePrescription2.fieldWorkOrderID)
                return false;

            if (variableRatePrescription1.legendFileReferenceID1 != variableRatePrescription2.legendFileReferenceID1)
                return false;

            if (variableRatePrescription1.legendFileReferenceID2 != variableRatePrescription2.legendFileReferenceID2)
                return false;

            if (variableRatePrescription1.machineControllerType != variableRatePrescription2.machineControllerType)
                return false;

            if (variableRatePrescription1.map2Name != variableRatePrescription2.map2Name)
                return false;

            if (variableRatePrescription1.mapFileReferenceID != variableRatePrescription2.mapFileReferenceID)
                return false;

            if (variableRatePrescription1.mapFileReferenceID2 != variableRatePrescription2.mapFileReferenceID2)
                return false;

            if (variableRatePrescription1.notes != variableRatePrescription2.notes)
                return false;

            if (variableRatePrescription1.nPKSTotalsCropYear != variableRatePrescription2.nPKSTotalsCropYear)
                return false;

            if (variableRatePrescription1.prescriptionDate != variableRatePrescription2.prescriptionDate)
                return false;

            if (variableRatePrescription1.prescriptionFileName != variableRatePrescription2.prescriptionFileName)
                return false;

            if (variableRatePrescription1.prescriptionFileReferenceID != variableRatePrescription2.prescriptionFileReferenceID)
                return false;

            if (variableRatePrescription1.prescriptionFormat != variableRatePrescription2.prescriptionFormat)
                return false;

            if (variableRatePrescription1.prescriptionType != variableRatePrescription2.prescriptionType)
                return false;

            return true;
        }

        /// <summary>
        /// Here dbconn is the UserDatabase and db is its connection. The queued JSON uses the
        /// deletion flag true and is built from the in-memory object before the row is removed; no
        /// check is made that a stored row exists.
        /// </summary>
        public static void Delete(this VariableRatePrescriptionDB vrPrescriptionDB, UserDatabase dbconn)
        {
            DatabaseWrapper db = dbconn.getCon();
            vrPrescriptionDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            dbconn.addUploadString(VariableRatePrescriptionDB_Sync.toJsonObject(vrPrescriptionDB, true), vrPrescriptionDB.variableRatePrescriptionID, typeof(VariableRatePrescriptionDB).ToString());
            db.Query<VariableRatePrescriptionDB>("delete from VariableRatePrescriptionDB where variableRatePrescriptionID=?", vrPrescriptionDB.variableRatePrescriptionID);
        }
    }
}
