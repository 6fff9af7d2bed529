/*
 * Describes a file by name, timestamps, checksums and size, and moves those records between the
 * local SQLite table and the server. fileReferenceSyncFromServer replaces the local row with the
 * server's version but carries the local haveFile flag across the replace, and it marks rows built
 * from server data as not newlyCreated. toJsonObject builds the outgoing Version and
 * VersionedObject envelope without haveFile or newlyCreated, so those two columns stay on the
 * device.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json.Linq;
using System.Globalization;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
    public class FileReferenceDB
    {
        /*this class for one row of data from FileReferenceDB sql lite table*/

        [PrimaryKey]
        public string fileReferenceID { get; set; }
        public string fileName { get; set; }
        public long fileDateChangedTicks { get; set; }
        public long fileDateCreatedTicks { get; set; }
        public string mD5checksum { get; set; }
        public string sHA1checksum { get; set; }
        public long fileSize { get; set; }
        public bool obsolete { get; set; }
        /// <summary>
        /// Neither haveFile nor newlyCreated is read from or written to the sync payload.
        /// </summary>
        public bool haveFile { get; set; }
        public bool newlyCreated { get; set; }        
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }
       

        /*public constructor*/
		//for creating of default data		
        public FileReferenceDB()
        {
            fileReferenceID = System.Guid.NewGuid().ToString();
            fileName = "";
            fileDateChangedTicks = 0;
            fileDateCreatedTicks = 0;
            mD5checksum = "";
            sHA1checksum = "";
            fileSize = 0;
            obsolete = false;
            haveFile = false;         
            // A locally constructed reference starts as newlyCreated, and one rebuilt from server
            // data has the flag cleared.
            newlyCreated = true;
            previousDateChanged = "0";
            dateChanged = System.DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
           
        }
		
	}

public static class FileReferenceDB_Sync
	{
        /*static method for save data FileReferenceDB table*/
        public static void fileReferenceSyncFromServer(
            System.Json.JsonObject version,
            System.Json.JsonObject versionedObject)
        {
            try
            {
                var mycon = Global.navigationState.userDatabase.getCon();

                // Defaults to false, so a reference with no earlier local row starts without a
                // local file.
                bool haveFile = false;

                List<FileReferenceDB> oldFileReferenceDBs = mycon.Query<FileReferenceDB>("SELECT * FROM FileReferenceDB  where fileReferenceID=?",
                (string)versionedObject["FileReferenceID"]);

                // Only an existing row can supply haveFile. Otherwise the false default stands.
                if (oldFileReferenceDBs != null && oldFileReferenceDBs.Count > 0) haveFile = oldFileReferenceDBs[0].haveFile;

                // The delete comes after the read, so the flag is saved first, and before the
                // Deleted check, so a deleted version removes the row and a live one replaces it.
                mycon.Query<FileReferenceDB>("delete from FileReferenceDB  where fileReferenceID=?",
                (string)versionedObject["FileReferenceID"]);

                // Allow no sync if deleted
                if ((bool)version["Deleted"]) return;

                FileReferenceDB fileReferenceDB = new FileReferenceDB();

                fileReferenceDB.fileReferenceID = (string)versionedObject["FileReferenceID"];
                fileReferenceDB.fileName = (string)versionedObject["FileName"];
                fileReferenceDB.fileDateChangedTicks = (long)versionedObject["FileDateChangedTicks"];
                fileReferenceDB.fileDateCreatedTicks = (long)versionedObject["FileDateCreatedTicks"];
                fileReferenceDB.mD5checksum = (string)versionedObject["MD5checksum"];
                fileReferenceDB.sHA1checksum = (string)versionedObject["SHA1checksum"];
                fileReferenceDB.fileSize = (long)versionedObject["FileSize"];
                fileReferenceDB.obsolete = (bool)versionedObject["Obsolete"];

                // Restores the flag read before the delete. For example, a row with haveFile true
                // stays true even when the server version brings a new checksum.
                fileReferenceDB.haveFile = haveFile;

                fileReferenceDB.previousDateChanged = (string)version["PreviousDateChanged"];
                fileReferenceDB.dateChanged = (string)version["DateChanged"];

                // Overrides the constructor's true, marking the row as built from server data.
                fileReferenceDB.newlyCreated = false;

                mycon.Insert(fileReferenceDB, fileReferenceDB.GetType());
            }
            catch (Exception exception)
            {
                Global.Logger?.LogError(exception.ToString());
            }
        }

        /*static method building the json object sent to server*/

        public static JObject toJsonObject(this FileReferenceDB fileReferenceDB, bool delete)
        {
            JObject version = new JObject();

            version.Add("ObjectType", "filereference");
            version.Add("ObjectVersion", 1);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            // The stored dateChanged becomes PreviousDateChanged, and DateChanged is the current
            // UTC ticks, linking this message to the version the device last held.
            version.Add("PreviousDateChanged", fileReferenceDB.dateChanged ?? "");
            version.Add("Deleted", delete);

            JObject versionedObject = new JObject();

            versionedObject.Add("FileReferenceID", fileReferenceDB.fileReferenceID ?? "");
            versionedObject.Add("FileName", fileReferenceDB.fileName ?? "");

            // Ticks, size and the obsolete flag go out as strings. The flag uses .NET's bool text,
            // "True" or "False".
            versionedObject.Add("FileDateChangedTicks", fileReferenceDB.fileDateChangedTicks.ToString() ?? "");
            versionedObject.Add("FileDateCreatedTicks", fileReferenceDB.fileDateCreatedTicks.ToString() ?? "");
            versionedObject.Add("MD5checksum", fileReferenceDB.mD5checksum);
            versionedObject.Add("SHA1checksum", fileReferenceDB.sHA1checksum);
            versionedObject.Add("FileSize", fileReferenceDB.fileSize.ToString() ?? "");
            versionedObject.Add("Obsolete", fileReferenceDB.obsolete.ToString() ?? "");
            
            JObject jsonObject = new JObject();

            jsonObject.Add("Version", version);
            jsonObject.Add("VersionedObject", versionedObject);

            return jsonObject;
        }

    }

}
