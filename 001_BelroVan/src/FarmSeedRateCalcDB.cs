/*
 * Stores the inputs and results of a seed rate calculation for a farm, crop year and crop variety,
 * with a unit string beside each measured value. It also converts these records to and from the
 * server sync format. farmSeedRateCalcSyncFromServer replaces the local row for the incoming id,
 * or only removes it for a deletion, and parses each number by turning the JSON value back into
 * text. toJsonObject writes those numbers as JSON numbers at object version 1, which is the form
 * that parsing expects.
 */
using System;
using SQLite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Globalization;
using Newtonsoft.Json.Bson;
using System.Linq;
using Microsoft.Extensions.Logging;
using System.Json;

namespace BelroVan
{
    /// <summary>
    /// Each measurement is a double paired with a unit string. Nothing here converts between units,
    /// so a value only has meaning together with its unit.
    /// </summary>
    public class FarmSeedRateCalcDB
    {
        [PrimaryKey]
        public string farmSeedRateCalcID { get; set; }
        public string farmID { get; set; }
        public int cropYear { get; set; }
        public string cropVarietyID { get; set; }

        public string cropVarietyName { get; set; }
        public string seedLot { get; set; }
        public double TKW { get; set; }
        public string TKW_Unit { get; set; }
        public double desiredPlantStand { get; set; }
        public string desiredPlantStandUnit { get; set; }
        public double germinationPct { get; set; }
        public double mortalityPct { get; set; }
        public double seedingRate { get; set; }
        public string seedingRateUnit { get; set; }
        public double altSeedingRate { get; set; }
        public string altSeedingRateUnit { get; set; }

        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        /// <summary>
        /// New records default to TKW in grams, plant stand in plants/ft2 and both seeding rates in
        /// lbs/acre. Germination starts at 100 and mortality at 0, so the percentages are on a 0 to
        /// 100 scale, and cropYear stays 0 until it is set.
        /// </summary>
        public FarmSeedRateCalcDB()
        {
            farmSeedRateCalcID = Guid.NewGuid().ToString();
            farmID = Guid.Empty.ToString();
            cropYear = 0;
            cropVarietyID = Guid.Empty.ToString();
            
            cropVarietyName = "";
            seedLot = "";
            TKW = 0;
            TKW_Unit = "grams";
            desiredPlantStand = 0;
            desiredPlantStandUnit = "plants/ft2";
            germinationPct = 100;
            mortalityPct = 0;
            seedingRate = 0;
            seedingRateUnit = "lbs/acre";
            altSeedingRate = 0;
            altSeedingRateUnit = "lbs/acre";


            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }

    public static class FarmSeedRateCalcDB_Sync
    {
        public static void farmSeedRateCalcSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper con = Global.navigationState.userDatabase.getCon();
                string farmSeedRateCalcID = (string)versionedObject["FarmSeedRateCalcID"];
                // The row is deleted before Deleted is read, so the insert below replaces it and a
                // deletion leaves no row.
                con.Query<FarmSeedRateCalcDB>("delete from FarmSeedRateCalcDB where farmSeedRateCalcID=?", farmSeedRateCalcID);

                bool deleted = (bool)version["Deleted"];

                if (deleted)
                {
                    return;
                }

                int objectVersion = (int)version["ObjectVersion"];

                FarmSeedRateCalcDB farmSeedRateCalcDB = new FarmSeedRateCalcDB();
                farmSeedRateCalcDB.farmSeedRateCalcID = (string)versionedObject["FarmSeedRateCalcID"];
                farmSeedRateCalcDB.farmID = (string)versionedObject["FarmID"];
                // CropYear and the numeric fields are parsed by taking the JSON value's text and
                // passing it to Util.StringToInt or Util.StringToDouble. toJsonObject sends them
                // as JSON numbers, so a TKW of 42.5 goes out as 42.5 and comes back as the text
                // 42.5 before parsing.
                farmSeedRateCalcDB.cropYear = Util.StringToInt(versionedObject["CropYear"].ToString() ?? "");
                farmSeedRateCalcDB.cropVarietyID = (string)versionedObject["CropVarietyID"];

                farmSeedRateCalcDB.cropVarietyName = (string)versionedObject["CropVarietyName"];
                farmSeedRateCalcDB.seedLot = (string)versionedObject["SeedLot"];
                farmSeedRateCalcDB.TKW = Util.StringToDouble(versionedObject["TKW"].ToString() ?? "");
                farmSeedRateCalcDB.TKW_Unit = (string)versionedObject["TKW_Unit"];
                farmSeedRateCalcDB.desiredPlantStand = Util.StringToDouble(versionedObject["DesiredPlantStand"].ToString() ?? "");
                farmSeedRateCalcDB.desiredPlantStandUnit = (string)versionedObject["DesiredPlantStandUnit"];
                farmSeedRateCalcDB.germinationPct = Util.StringToDouble(versionedObject["GerminationPct"].ToString() ?? "");
                farmSeedRateCalcDB.mortalityPct = Util.StringToDouble(versionedObject["MortalityPct"].ToString() ?? "");
                farmSeedRateCalcDB.seedingRate = Util.StringToDouble(versionedObject["SeedingRate"].ToString() ?? "");
                farmSeedRateCalcDB.seedingRateUnit = (string)versionedObject["SeedingRateUnit"];
                farmSeedRateCalcDB.altSeedingRate = Util.StringToDouble(versionedObject["AltSeedingRate"].ToString() ?? "");
                farmSeedRateCalcDB.altSeedingRateUnit = (string)versionedObject["AltSeedingRateUnit"];
                // Timestamps come from the version envelope, so a later local edit sends this
                // DateChanged back as its PreviousDateChanged.
                farmSeedRateCalcDB.previousDateChanged = (string)version["PreviousDateChanged"];
                farmSeedRateCalcDB.dateChanged = (string)version["DateChanged"];

                // If any parse or cast above throws, the catch only logs it and the row removed
                // above stays removed.
                con.Insert(farmSeedRateCalcDB, farmSeedRateCalcDB.GetType());
            }
            catch (Exception e)
            {
                Global.Logger?.LogError(e.ToString());
            }
        }

        /// <summary>
        /// Builds the outgoing message, with numbers added as JSON numbers and text fields as they
        /// are. The full field set is sent even when delete is true, and the new DateChanged tick
        /// stamp is not written back to the record.
        /// </summary>
        public static JObject toJsonObject(this FarmSeedRateCalcDB seedRateCalcDB, bool delete)
        {
            JObject version = new JObject();
            version.Add("ObjectType", "farmseedratecalc");
            version.Add("ObjectVersion", 1);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            version.Add("PreviousDateChanged", seedRateCalcDB.dateChanged ?? "");
            version.Add("Deleted", delete);
            JObject versionedObject = new JObject();
            versionedObject.Add("FarmSeedRateCalcID", seedRateCalcDB.farmSeedRateCalcID ?? "");
            versionedObject.Add("FarmID", seedRateCalcDB.farmID ?? "");
            // cropYear goes out as a JSON integer, which the receiving side turns back into text
            // for Util.StringToInt.
            versionedObject.Add("CropYear", seedRateCalcDB.cropYear);
            versionedObject.Add("CropVarietyID", seedRateCalcDB.cropVarietyID ?? "");
            versionedObject.Add("CropVarietyName", seedRateCalcDB.cropVarietyName);
            versionedObject.Add("SeedLot", seedRateCalcDB.seedLot);
            versionedObject.Add("TKW", seedRateCalcDB.TKW);
            versionedObject.Add("TKW_Unit", seedRateCalcDB.TKW_Unit);
            versionedObject.Add("DesiredPlantStand", seedRateCalcDB.desiredPlantStand);
            versionedObject.Add("DesiredPlantStandUnit", seedRateCalcDB.desiredPlantStandUnit);
            versionedObject.Add("GerminationPct", seedRateCalcDB.germinationPct);
            versionedObject.Add("MortalityPct", seedRateCalcDB.mortalityPct);
            versionedObject.Add("SeedingRate", seedRateCalcDB.seedingRate);
            versionedObject.Add("SeedingRateUnit", seedRateCalcDB.seedingRateUnit);
            versionedObject.Add("AltSeedingRate", seedRateCalcDB.altSeedingRate);
            versionedObject.Add("AltSeedingRateUnit", seedRateCalcDB.altSeedingRateUnit);

            JObject versionAndVersionedObject = new JObject();
            versionAndVersionedObject.Add("Version", version);
            versionAndVersionedObject.Add("VersionedObject", versionedObject);
            return versionAndVersionedObject;
        }
    }
}
