/*
 * Defines the local SQLite row for a named crop health level ordered by sortOrder, and the routine
 * that replaces it from a server sync message. The routine deletes any row with the same
 * cropHealthID, returns if the envelope marks a delete, and otherwise inserts a row built from the
 * fields and the envelope's change stamps.
 */
using System;
using System.Globalization;
using System.Json;
using SQLite;

namespace BelroVan
{
    public class CropHealthDB
    {
        [PrimaryKey]
        public string cropHealthID { get; set; }
        public string cropHealthName { get; set; }
        public long sortOrder { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        /// <summary>
        /// The name starts empty, sortOrder starts at 0 and previousDateChanged starts at "0";
        /// dateChanged holds the current UTC tick count.
        /// </summary>
        public CropHealthDB()
        {
            cropHealthID = Guid.NewGuid().ToString();
            cropHealthName = "";
            sortOrder = 0;

            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }

    public static class CropHealthDB_Sync
    {
        public static void cropHealthSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            // Errors are only logged, so a failure after the delete leaves the entry absent
            // locally.
            try
            {
                DatabaseWrapper db = Global.navigationState.userDatabase.getCon();

                // The key is read first so the old row can be deleted before the remaining fields
                // are parsed.
                String objectID = (String)versionedObject["CropHealthID"];

                //delete everything we might already have in the local database
                db.Query<CropHealthDB>("delete from CropHealthDB where cropHealthID=?", objectID);

                //if it's a delete, drop everything
                if ((Boolean)version["Deleted"] == true)
                {
                    // A delete message stops here.
                    return;
                }

                //Create a new CropHealthDB object based on the JSON
                CropHealthDB item = new CropHealthDB
                {
                    cropHealthID = (String)versionedObject["CropHealthID"],
                    cropHealthName = (String)versionedObject["CropHealthName"],
                    sortOrder = (long)versionedObject["SortOrder"],

                    dateChanged = (String)version["DateChanged"],
                    previousDateChanged = (String)version["PreviousDateChanged"],
                };

                //save it to the object.
                db.Insert(item);
            }
            catch (Exception e)
            {
                //if something goes wrong, report it to the system
                Global.Logger?.LogError(e.ToString());
            }
        }
    }
}
