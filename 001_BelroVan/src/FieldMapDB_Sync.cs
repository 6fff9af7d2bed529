/*
 * Applies server changes to local FieldMapDB rows with the same delete-then-insert replace used by
 * the other sync readers. There is no version gating.
 */
using System;

namespace BelroVan
{
    public static class FieldMapDB_Sync
    {
        public static void fieldMapSyncFromServer(System.Json.JsonObject version, System.Json.JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper db = Global.navigationState.userDatabase.getCon();

                // The row goes first, so a record flagged Deleted ends here and any other record
                // is reinserted under the same ID.
                db.Query<FieldMapDB>("delete from FieldMapDB  where fieldMapID=?", (String)versionedObject["FieldMapID"]);

                if ((bool)version["Deleted"])
                    return;

                FieldMapDB fieldMapDB = new FieldMapDB();
                fieldMapDB.fieldMapID = (String)versionedObject["FieldMapID"];
                fieldMapDB.fieldID = (String)versionedObject["FieldID"];
                fieldMapDB.notes = (String)versionedObject["Notes"];
                fieldMapDB.fileReferenceID = (String)versionedObject["FileReferenceID"];
                // DateCreated arrives as text and is parsed by Convert.ToDateTime, which follows
                // the current culture's date rules.
                fieldMapDB.dateCreated = Convert.ToDateTime((String)versionedObject["DateCreated"] ?? "");
                fieldMapDB.previousDateChanged = (String)version["PreviousDateChanged"];
                fieldMapDB.dateChanged = (String)version["DateChanged"];

                db.Insert(fieldMapDB);
            }
            catch (Exception ex)
            {
                // Failures are logged only, after which the earlier delete stays in effect.
                Global.Logger?.LogError(ex.ToString());
            }
        }
   }
}
