/*
 * Converts soil test records between the local database and a two-part JSON sync envelope made of
 * a "Version" header and a "VersionedObject" body. The inbound method deletes any local row with
 * the incoming soil test ID. Unless the header marks the record deleted, it then rebuilds the row
 * field by field and inserts it, reading later field groups only when the header's ObjectVersion
 * is at least 2 or at least 3. The outbound extension method builds the same envelope from a row,
 * stamping ObjectVersion 3 and writing every field. Both read shared global navigation state for
 * the database connection and the device user identity.
 */
using System;
using System.Linq;
using System.Globalization;
using TimeZoneConverter;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace BelroVan
{
    /// <summary>
    /// Static and non-generic so that toJsonObject can be called as an extension method on
    /// SoilTestDB; the class keeps no state of its own.
    /// </summary>
    public static class SoilTestDB_Sync
    {
        /// <summary>
        /// Applies one server-side change to the local SoilTestDB table, with version as the header
        /// and versionedObject as the record body. Because the delete runs before any field is
        /// parsed, an exception from a later cast or parse comes after the old row is removed. The
        /// exception is only logged and not rethrown, so the caller gets no signal.
        /// </summary>
        public static void soilTestSyncFromServer(System.Json.JsonObject version, System.Json.JsonObject versionedObject)
        {
            try
            {
                // Connection taken from the current user's database in global navigation state;
                // every statement below runs on it.
                var db = Global.navigationState.userDatabase.getCon();
                // Clearing the row first turns the later Insert into a replace and lets a deletion
                // version be applied by returning early. The result of the Query call is not used.
                db.Query<SoilTestDB>("delete from SoilTestDB where soilTestID=?", (string)versionedObject["SoilTestID"]);
                // A deleted version needs nothing beyond the delete above.
                if ((bool)version["Deleted"])
                    return;

                // Schema version of the incoming body: version 1 carries only the base fields,
                // version 2 adds the block below, and version 3 adds Result_JSON. Fields beyond
                // the sender's version keep their default values.
                var objectVersion = (int)version["ObjectVersion"];

                var val = new SoilTestDB();
                val.soilTestID = (string)versionedObject["SoilTestID"];
                val.soilTestFieldAreaID = (string)versionedObject["SoilTestFieldAreaID"];
                val.soilTestSampleNameID = (string)versionedObject["SoilTestSampleNameID"];
                val.fieldID = (string)versionedObject["FieldID"];
                val.gpsLocationID = (string)versionedObject["GPSLocationID"];
                val.soilTestSampleNameRaw = (string)versionedObject["SoilTestSampleNameRaw"];
                val.reportNumber = (string)versionedObject["ReportNumber"];
                // A missing or null ReportDate becomes an empty string, which Convert.ToDateTime
                // rejects with a FormatException, so the record is logged and not inserted.
                // Parsing uses the current culture, but the ISO-style "s" pattern written by
                // toJsonObject is accepted regardless of culture.
                val.reportDate = Convert.ToDateTime((string)versionedObject["ReportDate"] ?? "");
                val.percentOfField = (string)versionedObject["PercentOfField"];
                val.importPath = (string)versionedObject["ImportPath"];
                val.importType = (string)versionedObject["ImportType"];
                val.importFileName = (string)versionedObject["ImportFileName"];
                // Same parsing and empty-value rule as ReportDate above.
                val.importDate = Convert.ToDateTime((string)versionedObject["ImportDate"] ?? "");
                val.importDescription = (string)versionedObject["ImportDescription"];
                val.useForNYear = (string)versionedObject["UseForNYear"];
                val.oMPercent = (string)versionedObject["OMPercent"];
                val.p = (string)versionedObject["P"];
                val.pH = (string)versionedObject["pH"];
                val.nO3 = (string)versionedObject["NO3"];
                val.k = (string)versionedObject["K"];
                val.cu = (string)versionedObject["Cu"];
                val.b = (string)versionedObject["B"];
                val.mn = (string)versionedObject["Mn"];
                val.zn = (string)versionedObject["Zn"];
                val.s = (string)versionedObject["S"];
                val.cl = (string)versionedObject["Cl"];
                val.salinity = (string)versionedObject["Salinity"];
                val.texture = (string)versionedObject["Texture"];
                // Read as an int, unlike the string fields around it; this matches the numeric
                // value that toJsonObject writes for it.
                val.nO3_0_12ppm = (int)versionedObject["NO3_0_12ppm"];
                val.brayP1_ppm = (string)versionedObject["BrayP1_ppm"];
                val.magnesium_ppm = (string)versionedObject["Magnesium_ppm"];
                val.calcium_ppm = (string)versionedObject["Calcium_ppm"];
                val.iron_ppm = (string)versionedObject["Iron_ppm"];
                val.aluminum_ppm = (string)versionedObject["Aluminum_ppm"];
                val.na_ppm = (string)versionedObject["Na_ppm"];
                val.p_SaturationPercent = (string)versionedObject["P_SaturationPercent"];
                val.mg_Percent = (string)versionedObject["Mg_Percent"];
                val.ca_Percent = (string)versionedObject["Ca_Percent"];
                val.h_Percent = (string)versionedObject["H_Percent"];
                val.na_Percent = (string)versionedObject["Na_Percent"];
                val.k_Percent = (string)versionedObject["K_Percent"];
                val.sampleDepth = (string)versionedObject["SampleDepth"];
                val.labNumber = (string)versionedObject["LabNumber"];
                val.pH_Buffer = (string)versionedObject["pH_Buffer"];
                val.kperMg = (string)versionedObject["KperMg"];
                val.cEC = (string)versionedObject["CEC"];
                val.nO3SubSoil = (string)versionedObject["NO3SubSoil"];
                val.salinitySubSoil = (string)versionedObject["SalinitySubSoil"];
                val.bicarb = (string)versionedObject["Bicarb"];
                val.p_Olsen = (string)versionedObject["P_Olsen"];
                val.p_MK = (string)versionedObject["P_MK"];
                val.s_SubSoil_ppm = (string)versionedObject["S_SubSoil_ppm"];
                val.importedByFarmContactID = (string)versionedObject["ImportedByFarmContactID"];
                val.variableRatePrescriptionID = (string)versionedObject["VariableRatePrescriptionID"];
                // Fields added in schema version 2; a version-1 body is never asked for them.
                if (objectVersion >= 2)
                {
                    val.no3_0_6 = (string)versionedObject["NO3_0_6"];
                    val.no3_6_24 = (string)versionedObject["NO3_6_24"];
                    val.total_n = (string)versionedObject["Total_N"];
                    val.vast = (string)versionedObject["VAST"];
                    val.slan = (string)versionedObject["SLAN"];
                    val.excesslime = (string)versionedObject["ExcessLime"];
                    val.ph_subsoil = (string)versionedObject["PH_SubSoil"];
                    val.solvita = (string)versionedObject["Solvita"];
                    val.h2o_nitrate = (string)versionedObject["H2O_Nitrate"];
                    val.h2o_ammoniacal = (string)versionedObject["H2O_Ammoniacal"];
                    val.cn_ratio = (string)versionedObject["CN_Ratio"];
                    val.organic_n_weon = (string)versionedObject["Organic_N_WEON"];
                    val.inorganic_n = (string)versionedObject["Inorganic_N"];
                    val.macweon = (string)versionedObject["MacWEON"];
                    val.weoc = (string)versionedObject["WEOC"];
                    val.total_est_n_release = (string)versionedObject["Total_Est_N_Release"];
                    val.total_p_h3a = (string)versionedObject["Total_P_H3A"];
                    val.inorganic_p_h3a = (string)versionedObject["Inorganic_P_H3A"];
                    val.organic_p_h3a = (string)versionedObject["Organic_P_H3A"];
                    val.available_p2o5 = (string)versionedObject["Available_P2O5"];
                    val.k_h3a = (string)versionedObject["K_H3A"];
                    val.ca_h3a = (string)versionedObject["Ca_H3A"];
                    val.ca_sat = (string)versionedObject["Ca_Sat"];
                    val.fe_h3a = (string)versionedObject["Fe_H3A"];
                    val.al_h3a = (string)versionedObject["Al_H3A"];
                    val.fe_and_al_factor = (string)versionedObject["Fe_and_Al_Factor"];
                    val.cropStage = (string)versionedObject["CropStage"];
                    val.zoneID = (string)versionedObject["ZoneID"];
                    val.layerID = (string)versionedObject["LayerID"];
                    val.sampleID = (string)versionedObject["SampleID"];
                    val.testPackage = (string)versionedObject["TestPackage"];
                    // new Guid requires a parseable GUID string, so a version-2 or later body
                    // without a valid SoilTestImportID throws. That aborts the whole record after
                    // the row was already deleted.
                    val.soilTestImportID = new Guid((string)versionedObject["SoilTestImportID"]);
                }
                // Schema version 3 adds only the raw result JSON string.
                if (objectVersion >= 3)
                {
                    val.resultJson = (string)versionedObject["Result_JSON"];
                }

                // Both timestamps come from the header, not the body. dateChanged is later sent
                // back as PreviousDateChanged by toJsonObject, which links each local edit to the
                // server version it was based on.
                val.previousDateChanged = (string)version["PreviousDateChanged"];
                val.dateChanged = (string)version["DateChanged"];
                // Inserted only after every field parsed; the delete above guarantees no earlier
                // row with this ID remains.
                db.Insert(val);
            }
            catch (Exception ex)
            {
                // The null-conditional call means nothing is recorded when no logger is set.
                Global.Logger?.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Builds the outgoing envelope for one row in the same shape soilTestSyncFromServer reads:
        /// an object holding "Version" and "VersionedObject". Passing delete as true marks the
        /// version as a removal, but the full body is still included.
        /// </summary>
        public static JObject toJsonObject(this SoilTestDB soilTestDB, bool delete)
        {
            var version = new JObject();
            version.Add("ObjectType", "soiltest");
            // Always sent as version 3, so every field, including the version-2 and version-3
            // ones, is written below regardless of what the row was loaded from.
            version.Add("ObjectVersion", 3);
            // User and device identity come from global navigation state, so toJsonObject must
            // only be called after that state is populated.
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            // The change stamp is the current UTC time in 100-nanosecond ticks, written as a plain
            // digit string. InvariantCulture keeps the digits free of culture-specific formatting.
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            // The row's stored dateChanged, which is the server stamp it was last synced from,
            // becomes the predecessor of this new version. An empty string is sent for a row that
            // was never synced.
            version.Add("PreviousDateChanged", soilTestDB.dateChanged ?? "");
            version.Add("Deleted", delete);

            var versionedObject = new JObject();
            versionedObject.Add("SoilTestID", soilTestDB.soilTestID);
            versionedObject.Add("SoilTestFieldAreaID", soilTestDB.soilTestFieldAreaID);
            versionedObject.Add("SoilTestSampleNameID", soilTestDB.soilTestSampleNameID);
            versionedObject.Add("FieldID", soilTestDB.fieldID);
            versionedObject.Add("GPSLocationID", soilTestDB.gpsLocationID);
            versionedObject.Add("SoilTestSampleNameRaw", soilTestDB.soilTestSampleNameRaw);
            versionedObject.Add("ReportNumber", soilTestDB.reportNumber);
            // The "s" sortable pattern gives date and time to the second with no time zone offset.
            // Sub-second precision and DateTimeKind are not carried across a round trip.
            versionedObject.Add("ReportDate", soilTestDB.reportDate.ToString("s", CultureInfo.InvariantCulture));
            versionedObject.Add("PercentOfField", soilTestDB.percentOfField);
            versionedObject.Add("ImportPath", soilTestDB.importPath);
            versionedObject.Add("ImportType", soilTestDB.importType);
            versionedObject.Add("ImportFileName", soilTestDB.importFileName);
            // Same "s" formatting as ReportDate, so the inbound Convert.ToDateTime can read it
            // back.
            versionedObject.Add("ImportDate", soilTestDB.importDate.ToString("s", CultureInfo.InvariantCulture));
            versionedObject.Add("ImportDescription", soilTestDB.importDescription);
            versionedObject.Add("UseForNYear", soilTestDB.useForNYear);
            versionedObject.Add("OMPercent", soilTestDB.oMPercent);
            versionedObject.Add("P", soilTestDB.p);
            versionedObject.Add("pH", soilTestDB.pH);
            versionedObject.Add("NO3", soilTestDB.nO3);
            versionedObject.Add("K", soilTestDB.k);
            versionedObject.Add("Cu", soilTestDB.cu);
            versionedObject.Add("B", soilTestDB.b);
            versionedObject.Add("Mn", soilTestDB.mn);
            versionedObject.Add("Zn", soilTestDB.zn);
            versionedObject.Add("S", soilTestDB.s);
            versionedObject.Add("Cl", soilTestDB.cl);
            versionedObject.Add("Salinity", soilTestDB.salinity);
            versionedObject.Add("Texture", soilTestDB.texture);
            // Added as a number, matching the int cast used when reading it in.
            versionedObject.Add("NO3_0_12ppm", soilTestDB.nO3_0_12ppm);
            versionedObject.Add("BrayP1_ppm", soilTestDB.brayP1_ppm);
            versionedObject.Add("Magnesium_ppm", soilTestDB.magnesium_ppm);
            versionedObject.Add("Calcium_ppm", soilTestDB.calcium_ppm);
            versionedObject.Add("Iron_ppm", soilTestDB.iron_ppm);
            versionedObject.Add("Aluminum_ppm", soilTestDB.aluminum_ppm);
            versionedObject.Add("Na_ppm", soilTestDB.na_ppm);
            versionedObject.Add("P_SaturationPercent", soilTestDB.p_SaturationPercent);
            versionedObject.Add("Mg_Percent", soilTestDB.mg_Percent);
            versionedObject.Add("Ca_Percent", soilTestDB.ca_Percent);
            versionedObject.Add("H_Percent", soilTestDB.h_Percent);
            versionedObject.Add("Na_Percent", soilTestDB.na_Percent);
            versionedObject.Add("K_Percent", soilTestDB.k_Percent);
            versionedObject.Add("SampleDepth", soilTestDB.sampleDepth);
            versionedObject.Add("LabNumber", soilTestDB.labNumber);
            versionedObject.Add("pH_Buffer", soilTestDB.pH_Buffer);
            versionedObject.Add("KperMg", soilTestDB.kperMg);
            versionedObject.Add("CEC", soilTestDB.cEC);
            versionedObject.Add("NO3SubSoil", soilTestDB.nO3SubSoil);
            versionedObject.Add("SalinitySubSoil", soilTestDB.salinitySubSoil);
            versionedObject.Add("Bicarb", soilTestDB.bicarb);
            versionedObject.Add("P_Olsen", soilTestDB.p_Olsen);
            versionedObject.Add("P_MK", soilTestDB.p_MK);
            versionedObject.Add("S_SubSoil_ppm", soilTestDB.s_SubSoil_ppm);
            versionedObject.Add("ImportedByFarmContactID", soilTestDB.importedByFarmContactID);
            versionedObject.Add("VariableRatePrescriptionID", soilTestDB.variableRatePrescriptionID);
            // The fields from here on belong to schema version 2 and later. They are always
            // written even though the inbound side only reads them for matching versions.
            versionedObject.Add("NO3_0_6", soilTestDB.no3_0_6);
            versionedObject.Add("NO3_6_24", soilTestDB.no3_6_24);
            versionedObject.Add("Total_N", soilTestDB.total_n);
            versionedObject.Add("VAST", soilTestDB.vast);
            versionedObject.Add("SLAN", soilTestDB.slan);
            versionedObject.Add("ExcessLime", soilTestDB.excesslime);
            versionedObject.Add("PH_SubSoil", soilTestDB.ph_subsoil);
            versionedObject.Add("Solvita", soilTestDB.solvita);
            versionedObject.Add("H2O_Nitrate", soilTestDB.h2o_nitrate);
            versionedObject.Add("H2O_Ammoniacal", soilTestDB.h2o_ammoniacal);
            versionedObject.Add("CN_Ratio", soilTestDB.cn_ratio);
            versionedObject.Add("Organic_N_WEON", soilTestDB.organic_n_weon);
            versionedObject.Add("Inorganic_N", soilTestDB.inorganic_n);
            versionedObject.Add("MacWEON", soilTestDB.macweon);
            versionedObject.Add("WEOC", soilTestDB.weoc);
            versionedObject.Add("Total_Est_N_Release", soilTestDB.total_est_n_release);
            versionedObject.Add("Total_P_H3A", soilTestDB.total_p_h3a);
            versionedObject.Add("Inorganic_P_H3A", soilTestDB.inorganic_p_h3a);
            versionedObject.Add("Organic_P_H3A", soilTestDB.organic_p_h3a);
            versionedObject.Add("Available_P2O5", soilTestDB.available_p2o5);
            versionedObject.Add("K_H3A", soilTestDB.k_h3a);
            versionedObject.Add("Ca_H3A", soilTestDB.ca_h3a);
            versionedObject.Add("Ca_Sat", soilTestDB.ca_sat);
            versionedObject.Add("Fe_H3A", soilTestDB.fe_h3a);
            versionedObject.Add("Al_H3A", soilTestDB.al_h3a);
            versionedObject.Add("Fe_and_Al_Factor", soilTestDB.fe_and_al_factor);
            versionedObject.Add("CropStage", soilTestDB.cropStage);
            versionedObject.Add("ZoneID", soilTestDB.zoneID);
            versionedObject.Add("LayerID", soilTestDB.layerID);
            versionedObject.Add("SampleID", soilTestDB.sampleID);
            versionedObject.Add("TestPackage", soilTestDB.testPackage);
            // Added as a Guid value, which Json.NET serializes in its string form; the inbound
            // side rebuilds it with new Guid.
            versionedObject.Add("SoilTestImportID", soilTestDB.soilTestImportID);
            // The only schema-version-3 field.
            versionedObject.Add("Result_JSON", soilTestDB.resultJson);

            // The wrapper's two property names are the keys that pair this header and body back
            // together on the receiving side.
            var v = new JObject();
            v.Add("Version", version);
            v.Add("VersionedObject", versionedObject);

            return v;
        }
    }
}
