/*
 * Converts a tissue test sample name record to and from a two-part JSON sync envelope: a "Version"
 * header saying who changed it and when, and a "VersionedObject" holding the record's fields.
 * toJsonObject builds the outgoing envelope. It stamps the current UTC tick count as DateChanged
 * and sends the record's stored dateChanged as PreviousDateChanged.
 * tissueTestSampleNameSyncFromServer applies an incoming envelope. It deletes any local row with
 * the same ID and, unless the header marks a deletion, inserts a new row built from the payload.
 * Both methods read shared state from Global.navigationState.
 */
using System;
using System.Globalization;
using System.Json;
using Newtonsoft.Json.Linq;

namespace BelroVan {
    public static class TissueTestSampleNameDB_Sync {

        public static JObject
        toJsonObject (this  TissueTestSampleNameDB tissueTestSampleNameDB, bool delete)
        {
            // Header read by the receiver; ObjectType and ObjectVersion tell it how to interpret
            // VersionedObject.
            JObject version = new JObject ();
            version.Add ("ObjectType", "tissuetestsamplename");
            version.Add ("ObjectVersion", 1);
            version.Add ("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString () ?? "");
            version.Add ("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString () ?? "");
            // Invariant culture makes the tick count a plain digit string on every device locale.
            version.Add ("DateChanged", DateTime.UtcNow.Ticks.ToString (CultureInfo.InvariantCulture));
            // The record's last known stamp is sent as the previous one, which chains this change
            // to the version it replaces; a null stamp is sent as "".
            version.Add ("PreviousDateChanged", tissueTestSampleNameDB.dateChanged ?? "");
            version.Add ("Deleted", delete);

            JObject versionedObject = new JObject ();
            versionedObject.Add ("TissueTestSampleNameID", tissueTestSampleNameDB.tissueTestSampleNameID ?? "");
            versionedObject.Add ("FieldID", tissueTestSampleNameDB.fieldID ?? "");
            versionedObject.Add ("TissueTestFieldAreaID", tissueTestSampleNameDB.tissueTestFieldAreaID);
            versionedObject.Add ("SampleName", tissueTestSampleNameDB.sampleName);
            // SortOrder goes out as an invariant-culture digit string, not a JSON number.
            versionedObject.Add ("SortOrder", tissueTestSampleNameDB.sortOrder.ToString (CultureInfo.InvariantCulture));
            versionedObject.Add ("Obsolete", tissueTestSampleNameDB.obsolete);

            JObject jObject = new JObject {
                { "Version", version },
                { "VersionedObject", versionedObject }
            };

            return jObject;
        }

        public static void
        tissueTestSampleNameSyncFromServer (JsonObject version, JsonObject versionedObject)
        {
            try {
                 DatabaseWrapper databaseConnection = Global.navigationState.userDatabase.getCon ();



                string tissueTestSampleNameID = (string) versionedObject ["TissueTestSampleNameID"];

                // Deleting first makes the later insert act as a replace. It also handles deletion
                // envelopes, which stop at the check below.
                databaseConnection.Query<TissueTestSampleNameDB> ("delete from TissueTestSampleNameDB where tissueTestSampleNameID=?",  new object[] {  tissueTestSampleNameID });

                // A deletion envelope leaves the row removed and inserts nothing.
                if ((bool) version ["Deleted"]) {
                    return;
                }

                TissueTestSampleNameDB tissueTestSampleNameDB = new TissueTestSampleNameDB ();
                tissueTestSampleNameDB.tissueTestSampleNameID = (string) versionedObject ["TissueTestSampleNameID"];
                tissueTestSampleNameDB.fieldID = (string) versionedObject ["FieldID"];
                tissueTestSampleNameDB.tissueTestFieldAreaID = (string) versionedObject ["TissueTestFieldAreaID"];
                tissueTestSampleNameDB.sampleName = (string) versionedObject ["SampleName"];
                tissueTestSampleNameDB.sortOrder = (long) versionedObject ["SortOrder"];
                tissueTestSampleNameDB.obsolete = (bool) versionedObject ["Obsolete"];
                // Both stamps are copied from the header unchanged, so the local row carries the
                // version the server sent.
                tissueTestSampleNameDB.previousDateChanged = (string) version ["PreviousDateChanged"];
                tissueTestSampleNameDB.dateChanged= (string) version ["DateChanged"];

               databaseConnection.Insert (tissueTestSampleNameDB, tissueTestSampleNameDB.GetType ());

            } catch (Exception e) {
                // Any failure, such as a missing key or a failed cast, is logged and swallowed; if
                // it comes after the delete, the local row stays removed.
                Global.Logger?.LogError (e.ToString ());
            }
        }
    }
}
