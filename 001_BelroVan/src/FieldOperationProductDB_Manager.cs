/*
 * Extension methods that keep FieldOperationProductDB rows in the user database held by
 * Global.navigationState and queue each change as an upload string. Save reads the stored row with
 * the same fieldOperationProductID and compares it with DataIsTheSameAs. It writes and queues only
 * when the row is new or differs, stamping dateChanged with UTC ticks first so the stored row and
 * the queued JSON share the stamp. Delete stamps and queues every matching row with the deletion
 * flag before removing them. Clone and CopyInto copy all fields between instances, and Herbicide
 * resolves herbicideID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace BelroVan
{
    public static class FieldOperationProductDB_Manager
    {
        // Delete this FieldOperationProductDB from the DB and queue the deletion for upload.

        public static bool Delete(this FieldOperationProductDB fieldOperationProductDB)
        {
            // Relies on the shared navigation state, so a user database must already be open there
            // before this is called.
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper wrapper = userDatabase.getCon();

            // Each stored row with this id is stamped and queued before removal; if none exists,
            // nothing is queued and the delete statement below still runs.
            foreach (FieldOperationProductDB FieldOperationProductDB in wrapper.Query<FieldOperationProductDB> ("select * from FieldOperationProductDB where fieldOperationProductID=?",
                fieldOperationProductDB.fieldOperationProductID))
            {
                // The new stamp is written to the stored row and also goes into the JSON built on
                // the next line.
                FieldOperationProductDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                wrapper.Update(FieldOperationProductDB);
                // Passes true where Save passes false, marking this entry as a deletion; the row
                // id and the type's full name, such as BelroVan.FieldOperationProductDB, go with
                // it.
                userDatabase.addUploadString(FieldOperationProductDB_Sync.toJsonObject(FieldOperationProductDB, true),
                    FieldOperationProductDB.fieldOperationProductID,
                    typeof(FieldOperationProductDB).ToString());
            }

            // Delete old copy of FieldOperationProductDB from the DB, if it exists.
            wrapper.Query<FieldOperationProductDB> ("delete from FieldOperationProductDB where fieldOperationProductID=?",
                fieldOperationProductDB.fieldOperationProductID);

            // Returns true whether or not any row matched the id.
            return true;
        }
        public static HerbicideDB Herbicide(this FieldOperationProductDB fieldOperationProductDB)
        {
            return HerbicideDB_Manager.getHerbicide(fieldOperationProductDB.herbicideID);
        }
        // Save this FieldOperationProductDB to the DB
        // If it's different, update the dateChanged and queue it for upload
        public static bool Save(this FieldOperationProductDB fieldOperationProductDB)
        {
            // Stays false only when a stored row exists and matches on every compared field.
            bool changed = false;
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper wrapper = userDatabase.getCon();

            FieldOperationProductDB oldFieldOperationProductDB = null;
            // If several rows share the id, only the first one returned is compared.
            List<FieldOperationProductDB> oldFieldOperationProductDBs = wrapper.Query<FieldOperationProductDB> ("select * from FieldOperationProductDB where fieldOperationProductID=?",
                fieldOperationProductDB.fieldOperationProductID);
            if (oldFieldOperationProductDBs != null && oldFieldOperationProductDBs.Count > 0)
            {
                oldFieldOperationProductDB = oldFieldOperationProductDBs[0];
            }

            if (oldFieldOperationProductDB != null)
            {
                // Timestamps are not part of the comparison, so saving an unchanged row leaves
                // dateChanged alone and queues nothing.
                if (!fieldOperationProductDB.DataIsTheSameAs (oldFieldOperationProductDB))
                {
                    // Stamp before Update and before building the JSON, so the database and the
                    // upload carry the same tick value.
                    fieldOperationProductDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    wrapper.Update(fieldOperationProductDB);
                    userDatabase.addUploadString(FieldOperationProductDB_Sync.toJsonObject(fieldOperationProductDB, false),
                        fieldOperationProductDB.fieldOperationProductID,
                        typeof(FieldOperationProductDB).ToString());
                    changed = true;
                }
            } else
            {
                // No stored row means the object is inserted and queued unconditionally; a second
                // Save with identical data then takes the comparison branch and writes nothing.
                fieldOperationProductDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                wrapper.Insert (fieldOperationProductDB);
                userDatabase.addUploadString(FieldOperationProductDB_Sync.toJsonObject(fieldOperationProductDB, false),
                    fieldOperationProductDB.fieldOperationProductID,
                    typeof(FieldOperationProductDB).ToString());
                changed = true;
            }
            return changed;
        }
        // Are the database contents of the other workorder the same as this one?
        public static bool DataIsTheSameAs(this FieldOperationProductDB workorder1, FieldOperationProductDB workorder2)
        {
            // Checks fields in order and stops at the first difference; dateChanged and
            // previousDateChanged are skipped, so two copies stamped at different times still
            // count as the same.
            if (workorder1.fieldOperationProductID != workorder2.fieldOperationProductID) return false;
            if (workorder1.fieldOperationID != workorder2.fieldOperationID) return false;
            if (workorder1.herbicideID != workorder2.herbicideID) return false;
            if (workorder1.herbicide != workorder2.herbicide) return false;
            if (workorder1.rate != workorder2.rate) return false;
            if (workorder1.rateType != workorder2.rateType) return false;
            if (workorder1.notes != workorder2.notes) return false;
            if (workorder1.totalQuantityOfProduct != workorder2.totalQuantityOfProduct) return false;
            if (workorder1.totalQuantityUnit != workorder2.totalQuantityUnit) return false;
            if (workorder1.hoursRainfast != workorder2.hoursRainfast) return false;
            if (workorder1.herbicideGroup != workorder2.herbicideGroup) return false;
            // The work order product link is compared as well, so a row pointing at a different
            // work order product is saved even if everything else matches.
            if (workorder1.fieldWorkOrderProductID != workorder2.fieldWorkOrderProductID) return false;
            return true;
        }
        public static FieldOperationProductDB Clone (this FieldOperationProductDB source)
        {
            // Builds a new instance field by field, both timestamps included, so an untouched
            // clone passes DataIsTheSameAs against its source.
            return new FieldOperationProductDB
            {
                fieldOperationID = source.fieldOperationID,
                fieldWorkOrderProductID = source.fieldWorkOrderProductID,
                fieldOperationProductID = source.fieldOperationProductID,
                herbicide = source.herbicide,
                herbicideGroup = source.herbicideGroup,
                herbicideID = source.herbicideID,
                hoursRainfast = source.hoursRainfast,
                notes = source.notes,
                rate = source.rate,
                rateType = source.rateType,
                totalQuantityOfProduct = source.totalQuantityOfProduct,
                totalQuantityUnit = source.totalQuantityUnit,
                dateChanged = source.dateChanged,
                previousDateChanged = source.previousDateChanged
            };
        }
        public static void CopyInto (this FieldOperationProductDB source, FieldOperationProductDB destination)
        {
            // Overwrites the same fields Clone sets, but on an existing instance, so every holder
            // of destination sees the new values.
            destination.fieldOperationID = source.fieldOperationID;
            destination.fieldOperationProductID = source.fieldOperationProductID;
            destination.fieldWorkOrderProductID = source.fieldWorkOrderProductID;
            destination.herbicide = source.herbicide;
            destination.herbicideGroup = source.herbicideGroup;
            destination.herbicideID = source.herbicideID;
            destination.hoursRainfast = source.hoursRainfast;
            destination.notes = source.notes;
            destination.rate = source.rate;
            destination.rateType = source.rateType;
            destination.totalQuantityOfProduct = source.totalQuantityOfProduct;
            destination.totalQuantityUnit = source.totalQuantityUnit;
            destination.dateChanged = source.dateChanged;
            destination.previousDateChanged = source.previousDateChanged;
        }
    }
}
