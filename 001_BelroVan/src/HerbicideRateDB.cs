/*
 * Holds herbicide application rates, each tied to a herbicide by herbicideID, in a local SQLite
 * table filled from the sync server. The sync method replaces the row with the incoming ID by
 * delete then insert, or only deletes it when the version header is flagged Deleted.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using System.Json;

namespace BelroVan
{
    public class HerbicideRateDB
    {
        [SQLite.PrimaryKey]
        public string herbicideRateID { get; set; }
        public string herbicideID { get; set; }
        public double herbicideRate { get; set; }
        public string herbicideRateUnit { get; set; }
        public string formulation { get; set; }
        public string description { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public HerbicideRateDB()
        {
            herbicideRateID = Guid.NewGuid().ToString();
            // herbicideID starts as a Guid.Empty string, so the reference is never null before a
            // sync fills it.
            herbicideID = Guid.Empty.ToString();
            herbicideRate = 0;
            herbicideRateUnit = "";
            formulation = "";
            description = "";
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }


    public static class HerbicideRateDB_Sync
    {
        ////////////////////////////////////
        //  From Sync Server
        ////////////////////////////////////
        public static void herbicideRateSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
                // Deleting first lets the insert below replace an existing rate with the same ID
                // without a key clash.
                db.Query<HerbicideRateDB>("delete from HerbicideRateDB where herbicideRateID=?", (string)versionedObject["HerbicideRateID"]);

                if ((bool)version["Deleted"])
                    return;

                HerbicideRateDB herbicideRate = new HerbicideRateDB();

                herbicideRate.herbicideRateID = (string)versionedObject["HerbicideRateID"];
                herbicideRate.herbicideID = (string)versionedObject["HerbicideID"];
                // The rate is cast straight to double from the JSON value. A missing key or
                // non-numeric value throws, the error is logged, and the rate stays deleted.
                herbicideRate.herbicideRate = (double)versionedObject["HerbicideRate"];
                herbicideRate.herbicideRateUnit = (string)versionedObject["HerbicideRateUnit"];
                herbicideRate.formulation = (string)versionedObject["Formulation"];
                herbicideRate.description = (string)versionedObject["Description"];
                herbicideRate.previousDateChanged = (string)version["PreviousDateChanged"];
                herbicideRate.dateChanged = (string)version["DateChanged"];

                db.Insert(herbicideRate);
            }
            catch (Exception ex)
            {
                Global.Logger?.LogError(ex.ToString());
            }
        }
    }
}
