/*
 * Applies one server change for a field area. The local row with the incoming ID is deleted, then,
 * unless the Version part marks the change deleted, a row rebuilt from the payload is inserted.
 * Errors are logged and not rethrown.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Json;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using SQLite;  //required for DB access

namespace BelroVan
{
    public static class TissueTestFieldAreaDB_Sync
    {

        public static void tissueTestFieldAreaSyncFromServer(JsonObject version, JsonObject versionedObject)
        {

            try
            {
                var con = Global.navigationState.userDatabase.getCon();
                //delete existing field area if it exists
                string tissueTestFieldAreaID = (string)versionedObject["TissueTestFieldAreaID"];
                string deleteQuery = "delete from TissueTestFieldAreaDB where tissueTestFieldAreaID=?";
                // Running the delete first means a deletion and an update both clear the old row
                // before anything is inserted.
                con.Query<TissueTestFieldAreaDB>(deleteQuery, tissueTestFieldAreaID);

                bool deleted = (bool)version["Deleted"];
                if (deleted) { return; }  //dont insert record if user deleted it

                //Insert new field area
                TissueTestFieldAreaDB newTissueTestFieldAreaDB = new TissueTestFieldAreaDB();

                newTissueTestFieldAreaDB.tissueTestFieldAreaID = (string)versionedObject["TissueTestFieldAreaID"];
                newTissueTestFieldAreaDB.fieldArea = (string)versionedObject["FieldArea"];
                // If either of these casts throws, the catch below leaves the area removed locally
                // and not reinserted.
                newTissueTestFieldAreaDB.sortOrder = (long)versionedObject["SortOrder"];
                newTissueTestFieldAreaDB.obsolete = (bool)versionedObject["Obsolete"];
                newTissueTestFieldAreaDB.previousDateChanged = (string)version["PreviousDateChanged"];
                newTissueTestFieldAreaDB.dateChanged = (string)version["DateChanged"];

                // The runtime type is passed explicitly to select the table mapping used for the
                // insert.
                con.Insert(newTissueTestFieldAreaDB, newTissueTestFieldAreaDB.GetType());

            }
            //end try
            catch (Exception ex)
            {
                Global.Logger?.LogError(ex.ToString());
            }
        }
        //end tissueTestFieldAreaSyncFromServer()
    }
}
