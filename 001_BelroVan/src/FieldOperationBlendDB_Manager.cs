/*
 * Writes FieldOperationBlendDB rows to the local database and queues each change as a JSON upload.
 * Save inserts a new row or updates a changed one, stamping dateChanged first. Delete stamps and
 * updates the stored row, queues an upload with the true flag, then removes the row locally.
 * DataIsTheSameAs decides whether anything changed, and the clone and copy helpers duplicate the
 * same field set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using RenraTec;


namespace BelroVan
{
    public static class FieldOperationBlendDB_Manager
    {



        public static bool Delete(this FieldOperationBlendDB fieldOperationBlendDB)

        {
            UserDatabase userDatabase = Global.navigationState.userDatabase;

            DatabaseWrapper db = userDatabase.getCon();

            // Reads the stored row rather than using the argument, so what is uploaded is the
            // database's copy of the row, with a fresh timestamp.
            List<FieldOperationBlendDB> workorderBlendLst = db.Query<FieldOperationBlendDB>("select * from FieldOperationBlendDB where fieldOperationBlendID=?", fieldOperationBlendDB.fieldOperationBlendID);
            foreach (FieldOperationBlendDB  workorderBlend in workorderBlendLst)
            {
                // UTC ticks written as an invariant-culture string, so the value looks the same on
                // any device locale.
                workorderBlend.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);

                db.Update(workorderBlend); // try updating date changed to send to server to delete database row
                userDatabase.addUploadString(FieldOperationBlendDB_Sync.toJsonObject(workorderBlend, true), workorderBlend.fieldOperationBlendID, typeof(FieldOperationBlendDB).ToString()); // upload to server.

            }

            // The local row is removed only after its upload is queued. If no row matched, nothing
            // is queued, this deletes nothing, and the method still returns true.
            db.Query<FieldOperationBlendDB>("delete from FieldOperationBlendDB where fieldOperationBlendID=?", fieldOperationBlendDB.fieldOperationBlendID);


            return true;

        }

        public static BlendDB Blend(this FieldOperationBlendDB fieldOperationBlendDB)
        {
           // Looks up the blend by this row's blendID through BlendDB_Manager.getBlend.
           return BlendDB_Manager.getBlend(fieldOperationBlendDB.blendID);
        }

        public static bool Save(this FieldOperationBlendDB fieldOperationBlendDB)
        {

            bool ReturnValue = false;

            // Uses the global user database, unlike FertilityPlanDB_Manager.Save, which takes one
            // as a parameter.
            UserDatabase userDatabase = Global.navigationState.userDatabase;

            DatabaseWrapper db = userDatabase.getCon();

            FieldOperationBlendDB fieldOperationBlendDB2 = null;
            List<FieldOperationBlendDB> list = db.Query<FieldOperationBlendDB>("select * from FieldOperationBlendDB where fieldOperationBlendID=?", fieldOperationBlendDB.fieldOperationBlendID);
            if ((list != null) && (list.Count > 0))
            {
                fieldOperationBlendDB2 = list[0];
            }

            if (fieldOperationBlendDB2 != null)
            {
                bool isTheSame = (DataIsTheSameAs(fieldOperationBlendDB, fieldOperationBlendDB2));

                if (!isTheSame)
                {
                    // The timestamp is set only when a write happens, so saving an unchanged row
                    // keeps its old dateChanged.
                    fieldOperationBlendDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    db.Update(fieldOperationBlendDB);
                    userDatabase.addUploadString(FieldOperationBlendDB_Sync.toJsonObject(fieldOperationBlendDB, false), fieldOperationBlendDB.fieldOperationBlendID, typeof(FieldOperationBlendDB).ToString());
                    ReturnValue = true;
                }

            }
            else
            {
                fieldOperationBlendDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                db.Insert(fieldOperationBlendDB);
                userDatabase.addUploadString(FieldOperationBlendDB_Sync.toJsonObject(fieldOperationBlendDB, false), fieldOperationBlendDB.fieldOperationBlendID, typeof(FieldOperationBlendDB).ToString());
                ReturnValue = true;
            }
            return ReturnValue;
        }

        /// <summary>
        /// dateChanged and previousDateChanged are not compared, so a row that differs only in its
        /// timestamps counts as the same and Save does not rewrite it.
        /// </summary>
        public static bool DataIsTheSameAs(this FieldOperationBlendDB workorder1, FieldOperationBlendDB workorder2)
        {
            if (workorder1.fieldOperationBlendID != workorder2.fieldOperationBlendID)
                return false;
            if (workorder1.fieldOperationID != workorder2.fieldOperationID)
                return false;
            if (workorder1.blendID != workorder2.blendID)
                return false;
            if (workorder1.rate != workorder2.rate)
                return false;
            if (workorder1.rateUnit != workorder2.rateUnit)
                return false;
            if (workorder1.sortOrder != workorder2.sortOrder)
                return false;
            if (workorder1.fieldWorkOrderBlendID != workorder2.fieldWorkOrderBlendID)
                return false;
            return true;
        }
        /// <summary>
        /// Returns a new instance with all nine fields copied; a field added to
        /// FieldOperationBlendDB must also be added here and in CopyInto.
        /// </summary>
        public static FieldOperationBlendDB Clone(this FieldOperationBlendDB source)
        {
            return new FieldOperationBlendDB
            {
                blendID = source.blendID,
                fieldOperationBlendID = source.fieldOperationBlendID,
                fieldWorkOrderBlendID = source.fieldWorkOrderBlendID,
                fieldOperationID = source.fieldOperationID,
                rate = source.rate,
                rateUnit = source.rateUnit,
                sortOrder = source.sortOrder,
                dateChanged = source.dateChanged,
                previousDateChanged = source.previousDateChanged
            };
        }

        /// <summary>
        /// Overwrites the same nine fields on an existing instance, so references held elsewhere to
        /// the destination see the new values.
        /// </summary>
        public static void CopyInto(this FieldOperationBlendDB source, FieldOperationBlendDB destination)
        {
            destination.blendID = source.blendID;
            destination.fieldOperationBlendID = source.fieldOperationBlendID;
            destination.fieldWorkOrderBlendID = source.fieldWorkOrderBlendID;
            destination.fieldOperationID = source.fieldOperationID;
            destination.rate = source.rate;
            destination.rateUnit = source.rateUnit;
            destination.sortOrder = source.sortOrder;
            destination.dateChanged = source.dateChanged;
            destination.previousDateChanged = source.previousDateChanged;
        }


    }
}
