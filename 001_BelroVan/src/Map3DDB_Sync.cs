/*
 * Moves 3D map records between the local SQLite database and the server's versioned JSON form.
 * map3DSyncFromServer takes a server version, made of a Version envelope and a VersionedObject
 * body, and replaces the local row with it, or only removes the row when the version is marked
 * deleted. toJsonObject builds the same two-part shape from a local row and stamps it with the
 * current user and device. Both methods use the same key names, and the envelope's DateChanged and
 * PreviousDateChanged chain successive versions of one record.
 */
using System;
using SQLite;
using Newtonsoft.Json.Linq;
using System.Linq;
using SQLitePCL;
using System.Globalization;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
    public static class Map3DDB_Sync
    {
        /// <summary>
        /// Replaces the local row wholesale by delete then insert, so it behaves the same whether
        /// or not the map already exists. Any exception during reading or inserting is logged and
        /// swallowed; if it happens after the delete, the row stays removed.
        /// </summary>
        public static void map3DSyncFromServer(System.Json.JsonObject version, System.Json.JsonObject versionedObject)
        {
            try
            {
                var con = Global.navigationState.userDatabase.getCon();

                // just in case the item is already there, we delete it right away
                con.Query<Map3DDB>("delete from Map3DDB where map3DID=?", (string)versionedObject["Map3DID"]);

                // This check runs only after the delete, so a deleted version removes the local
                // copy and writes nothing back.
                if ((bool)version["Deleted"])
                    return;

                var itemVersion = (int)version["ObjectVersion"];

                Map3DDB map3DDB = new Map3DDB();
                map3DDB.map3DID = (string)versionedObject["Map3DID"];
                map3DDB.fieldID = (string)versionedObject["FieldID"];
                map3DDB.farmContactID = (string)versionedObject["FarmContactID"];
                map3DDB.cropPlantingID = (string)versionedObject["CropPlantingID"];
                map3DDB.fileReferenceID1 = (string)versionedObject["FileReferenceID1"];
                map3DDB.fileReferenceID2 = (string)versionedObject["FileReferenceID2"];
                map3DDB.fileReferenceID3 = (string)versionedObject["FileReferenceID3"];
                map3DDB.notes = (string)versionedObject["Notes"];
                map3DDB.mapCaption1 = (string)versionedObject["MapCaption1"];
                map3DDB.mapCaption2 = (string)versionedObject["MapCaption2"];
                map3DDB.mapCaption3 = (string)versionedObject["MapCaption3"];
                map3DDB.mapType1 = (string)versionedObject["MapType1"];
                map3DDB.mapType2 = (string)versionedObject["MapType2"];
                map3DDB.mapType3 = (string)versionedObject["MapType3"];
                map3DDB.dateCreatedTicks = (long)versionedObject["DateCreatedTicks"];
                map3DDB.complete = (bool)versionedObject["Complete"];
                // The change stamps come from the Version envelope, not the body, so the local row
                // records the same chain the server sent.
                map3DDB.previousDateChanged = (string)version["PreviousDateChanged"];
                map3DDB.dateChanged = (string)version["DateChanged"];
                // Example: a version with ObjectVersion 1 skips this block, so direction stays 0
                // and the legend and fourth-slot references keep the constructor's Guid.Empty text
                // and empty strings.
                if (itemVersion >= 2)
                {
                    map3DDB.direction = (int)versionedObject["Direction"];
                    map3DDB.legendFileReferenceID1 = (string)versionedObject["LegendFileReferenceID1"];
                    map3DDB.legendFileReferenceID2 = (string)versionedObject["LegendFileReferenceID2"];
                    map3DDB.legendFileReferenceID3 = (string)versionedObject["LegendFileReferenceID3"];
                    map3DDB.legendFileReferenceID4 = (string)versionedObject["LegendFileReferenceID4"];
                    map3DDB.fileReferenceID4 = (string)versionedObject["FileReferenceID4"];
                    map3DDB.mapCaption4 = (string)versionedObject["MapCaption4"];
                    map3DDB.mapType4 = (string)versionedObject["MapType4"];
                }

                // Passing the runtime type tells sqlite-net which table mapping to use for the
                // insert.
                con.Insert(map3DDB, map3DDB.GetType());
            }

            catch (Exception err)
            {
                Global.Logger?.LogError(err.ToString());
            }
        }

        /// <summary>
        /// Extension method that builds the outgoing object {Version, VersionedObject}. It always
        /// declares ObjectVersion 2 and writes every field, including the version 2 ones, so a
        /// reader such as map3DSyncFromServer takes its version 2 branch.
        /// </summary>
        public static JObject toJsonObject(this Map3DDB map3DDB, bool delete)
        {
            JObject vsnObject = new JObject();
            vsnObject.Add("ObjectType", "map3d");  //  can't use nameof(MiveNex.FarmContactDB)) due to circular reference
            vsnObject.Add("ObjectVersion", 2);
            vsnObject.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");  // from userid in ClientDeviceUserDB
            vsnObject.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");  // from userdeviceid in ClientDeviceUserDB
            // DateChanged is a fresh UTC tick string, while the record's stored dateChanged is
            // sent as PreviousDateChanged. The method does not write the new stamp back into
            // map3DDB.
            vsnObject.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            vsnObject.Add("PreviousDateChanged", map3DDB.dateChanged ?? ""); // this.dateChanged has yet to be updated, so this.dateChanged = previousDateChanged
            // The delete flag only marks the version and the body is still filled in full.
            // map3DSyncFromServer reads Map3DID from the body before it checks Deleted, so even a
            // deletion carries the ID.
            vsnObject.Add("Deleted", delete);

            JObject item = new JObject();
            // Null strings go out as empty strings, so every key is present in the body.
            item.Add("Map3DID", map3DDB.map3DID ?? "");
            item.Add("FieldID", map3DDB.fieldID ?? "");
            item.Add("FarmContactID", map3DDB.farmContactID ?? "");
            item.Add("CropPlantingID", map3DDB.cropPlantingID ?? "");
            item.Add("FileReferenceID1", map3DDB.fileReferenceID1 ?? "");
            item.Add("FileReferenceID2", map3DDB.fileReferenceID2 ?? "");
            item.Add("FileReferenceID3", map3DDB.fileReferenceID3 ?? "");
            item.Add("Notes", map3DDB.notes ?? "");
            item.Add("MapCaption1", map3DDB.mapCaption1 ?? "");
            item.Add("MapCaption2", map3DDB.mapCaption2 ?? "");
            item.Add("MapCaption3", map3DDB.mapCaption3 ?? "");
            item.Add("MapType1", map3DDB.mapType1 ?? "");
            item.Add("MapType2", map3DDB.mapType2 ?? "");
            item.Add("MapType3", map3DDB.mapType3 ?? "");
            item.Add("DateCreatedTicks", map3DDB.dateCreatedTicks);
            item.Add("Complete", map3DDB.complete);
            item.Add("Direction", map3DDB.direction);
            item.Add("LegendFileReferenceID1", map3DDB.legendFileReferenceID1 ?? "");
            item.Add("LegendFileReferenceID2", map3DDB.legendFileReferenceID2 ?? "");
            item.Add("LegendFileReferenceID3", map3DDB.legendFileReferenceID3 ?? "");
            item.Add("LegendFileReferenceID4", map3DDB.legendFileReferenceID4 ?? "");
            item.Add("FileReferenceID4", map3DDB.fileReferenceID4 ?? "");
            item.Add("MapCaption4", map3DDB.mapCaption4 ?? "");
            item.Add("MapType4", map3DDB.mapType4 ?? "");

            JObject vsn = new JObject();
            vsn.Add("Version", vsnObject);
            vsn.Add("VersionedObject", item);

            return vsn;
        }
    }
}
