/*
 * Caches herbicide records received from the sync server in a local SQLite table. Each incoming
 * record deletes the local row with the same ID. Unless the record is flagged Deleted, it then
 * inserts a fresh row built from the body fields and the version header's change timestamps. The
 * Country field is read only for object version 2 and later.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using System.Json;

namespace BelroVan
{
    public class HerbicideDB //Cache of Herbicides
    {
        [SQLite.PrimaryKey]
        public string herbicideID { get; set; }
        public string name { get; set; }
        public string hoursRainFast { get; set; }
        public string surfactant { get; set; }
        public bool additive { get; set; }
        public string herbicideGroup { get; set; }
        public string manufacturer { get; set; }
        public string tankMixes { get; set; }
        public string recroppingRestrictions { get; set; }
        public string waterVolumes { get; set; }
        public string productType { get; set; }
        public bool doNotFreeze { get; set; }
        public bool obsolete { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }
        /// <summary>
        /// Filled from sync only when the record's ObjectVersion is 2 or higher; older records keep
        /// the empty default.
        /// </summary>
        public string country { get; set; }

        public HerbicideDB()
        {
            herbicideID = Guid.NewGuid().ToString();
            name = "";
            hoursRainFast = "";
            surfactant = "";
            additive = false;
            herbicideGroup = "";
            manufacturer = "";
            tankMixes = "";
            recroppingRestrictions = "";
            waterVolumes = "";
            productType = "";
            doNotFreeze = false;
            obsolete = false;
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            country = "";
        }
    }

    public static class HerbicideDB_Sync
    {
        ////////////////////////////////////
        //  From Sync Server
        ////////////////////////////////////
        public static void herbicideSyncFromServer(JsonObject version, JsonObject versionedObject)
        { 
            try
            {
                DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
                // Deleting before inserting turns each update into a replace, and it is the whole
                // effect for a deleted record.
                db.Query<HerbicideDB>("delete from HerbicideDB where herbicideID=?", (string)versionedObject["HerbicideID"]);


                if ((bool)version["Deleted"])
                    return;

                // This is read after the Deleted check, so delete headers need no ObjectVersion;
                // the value decides which body fields are read.
                int objectVersion = (int)version["ObjectVersion"];

                HerbicideDB herbicide = new HerbicideDB();
                herbicide.herbicideID = (string)versionedObject["HerbicideID"];
                herbicide.name = (string)versionedObject["Name"];
                herbicide.hoursRainFast = (string)versionedObject["HoursRainFast"];
                herbicide.surfactant = (string)versionedObject["Surfactant"];
                // The direct casts need each key present with the right JSON type. A missing or
                // mistyped field throws, the error is logged below, and the old row stays deleted.
                herbicide.additive = (bool)versionedObject["Additive"];
                herbicide.herbicideGroup = (string)versionedObject["HerbicideGroup"];
                herbicide.manufacturer = (string)versionedObject["Manufacturer"];
                herbicide.tankMixes = (string)versionedObject["TankMixes"];
                herbicide.recroppingRestrictions = (string)versionedObject["RecroppingRestrictions"];
                herbicide.waterVolumes = (string)versionedObject["WaterVolumes"];
                herbicide.productType = (string)versionedObject["ProductType"];
                herbicide.doNotFreeze = (bool)versionedObject["DoNotFreeze"];
                herbicide.obsolete = (bool)versionedObject["Obsolete"];

                herbicide.previousDateChanged = (string)version["PreviousDateChanged"];
                herbicide.dateChanged = (string)version["DateChanged"];

                // Example: a header with ObjectVersion 1 skips this block, so country stays the
                // constructor's empty string; version 2 or 3 reads Country.
                if (objectVersion >= 2)
                {
                    herbicide.country = (string)versionedObject["Country"];
                }
                db.Insert(herbicide);
            }
            catch (Exception ex)
            {
                Global.Logger?.LogError(ex.ToString());
            }
        }

    }
}
