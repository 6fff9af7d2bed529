/*
 * Manages each field's stored variable-rate defaults: loading them by fieldID, converting the
 * stored payload to and from a prescription data object, and saving changes. The payload lives in
 * two columns, a format tag and a JSON string. SetPrescriptionData writes them and
 * GetPrescriptionData reads them back. Save updates only on a real change, stamps dateChanged with
 * UTC ticks, and queues the record for upload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelroVan;
using Newtonsoft.Json;
using System.Globalization;

namespace BelroVan
{
  public static class FieldVRDefaultsDB_Manager
    {
        /// <summary>
        /// Never returns null. When there isn't exactly one row, it returns a new unsaved record
        /// carrying only fieldID, which Save would insert.
        /// </summary>
        public static FieldVRDefaultsDB getFieldVRDefault(string fieldID)
        {
            List<FieldVRDefaultsDB> list = Global.navigationState.userDatabase.getCon().Query<FieldVRDefaultsDB>("select * from FieldVRDefaultsDB where fieldID=?", fieldID);
            if (list.Count == 1)
            {
                return list[0];
            }
            return new FieldVRDefaultsDB() { fieldID = fieldID };
        }

        public static IVariableRatePrescription_Data GetPrescriptionData(this FieldVRDefaultsDB fieldVRDefault)
        {
            IVariableRatePrescription_Data ret = null;
            try
            {
                switch (fieldVRDefault.prescriptionFormat)
                {
                    case "1.0.0.0":
                        ret = VariableRatePrescription_Data_V1_Manager.FromJson(fieldVRDefault.prescriptionJson);
                        break;
                    case "":
                        ret = new VariableRatePrescription_Data_V1();
                        break;
                }
            }
            catch (Exception)
            {
                ret = null;
            }
            return ret;
        }

        public static void SetPrescriptionData(this FieldVRDefaultsDB fieldVRDefault, IVariableRatePrescription_Data PrescriptionData)
        {
            // Only the V1 type is stored; any other implementation leaves the record unchanged.
            // The tag written here is the one GetPrescriptionData matches, so the data
            // round-trips.
            if (PrescriptionData is VariableRatePrescription_Data_V1)
            {
                fieldVRDefault.prescriptionFormat = "1.0.0.0";
                fieldVRDefault.prescriptionJson = PrescriptionData.ToJson();
            }
        }

        /// <summary>
        /// Returns true only when a row was inserted or changed. An equal stored row means no write
        /// and no upload.
        /// </summary>
        public static bool Save(this FieldVRDefaultsDB fieldVRDefaultsDB)
        {
            bool ret = false;

            UserDatabase userDatabase = Global.navigationState.userDatabase;

            DatabaseWrapper con = userDatabase.getCon();
            FieldVRDefaultsDB existing = null;
            List<FieldVRDefaultsDB> list;
            if ((list = con.Query<FieldVRDefaultsDB>("select * from FieldVRDefaultsDB where fieldID=?", fieldVRDefaultsDB.fieldID)) != null && list.Count > 0)
                existing = list[0];
            if (existing != null)
            {
                if (!DataIsTheSameAs(fieldVRDefaultsDB, existing))
                {
                    fieldVRDefaultsDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    con.Update(fieldVRDefaultsDB);
                    userDatabase.addUploadString(FieldVRDefaultsDB_Sync.toJsonObject(fieldVRDefaultsDB, false), fieldVRDefaultsDB.fieldID, typeof(PlantStandObservationDB).ToString());
                    ret = true;
                }
            }
            else
            {
                fieldVRDefaultsDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                con.Insert(fieldVRDefaultsDB);
                userDatabase.addUploadString(FieldVRDefaultsDB_Sync.toJsonObject(fieldVRDefaultsDB, false), fieldVRDefaultsDB.fieldID, typeof(PlantStandObservationDB).ToString());
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Compares the four data columns only. Because dateChanged is left out, Save can tell an
        /// edit from a re-save.
        /// </summary>
        public static bool DataIsTheSameAs(this FieldVRDefaultsDB fieldVRDefaults1, FieldVRDefaultsDB fieldVRDefaults2)
        {
            if (fieldVRDefaults1.fieldID != fieldVRDefaults2.fieldID)
                return false;
            if (fieldVRDefaults1.mapFileReferenceID != fieldVRDefaults2.mapFileReferenceID)
                return false;
            if (fieldVRDefaults1.prescriptionFormat != fieldVRDefaults2.prescriptionFormat)
                return false;
            if (fieldVRDefaults1.prescriptionJson != fieldVRDefaults2.prescriptionJson)
                return false;
            return true;
        }

        public static FieldDB getField(this FieldVRDefaultsDB fieldVRDefaultsDB)
        {
            return FieldDB_Manager.getField(fieldVRDefaultsDB.fieldID);
        }

        /// <summary>
        /// Copies the same four columns DataIsTheSameAs checks, so the copy compares equal to the
        /// source. dateChanged keeps its default.
        /// </summary>
        public static FieldVRDefaultsDB Clone(this FieldVRDefaultsDB source)
        {
            return new FieldVRDefaultsDB()
            {
                fieldID = source.fieldID,
                mapFileReferenceID = source.mapFileReferenceID,
                prescriptionJson = source.prescriptionJson,
                prescriptionFormat = source.prescriptionFormat,
            };
        }
    }
}
