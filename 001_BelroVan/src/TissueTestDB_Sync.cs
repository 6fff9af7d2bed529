/*
 * Applies one server-side tissue test change to the local SQLite store. The existing row with the
 * incoming TissueTestID is deleted first. Unless the Version part marks the change as deleted, a
 * new TissueTestDB is then filled from the VersionedObject payload and inserted, so an update is a
 * delete followed by an insert. Change stamps come from the Version part, and the result columns
 * come from the record part under capitalized keys matching the properties. Failures are logged
 * through Global.Logger and are not rethrown.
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
    public static class TissueTestDB_Sync
    {

        /// <summary>
        /// version carries the Deleted flag and the DateChanged and PreviousDateChanged stamps;
        /// versionedObject carries the record's fields.
        /// </summary>
        public static void tissueTestSyncFromServer(JsonObject version, JsonObject versionedObject)
        {

            try
            {
                var con = Global.navigationState.userDatabase.getCon();
                //delete existing tissue test if it exists
                string tissueTestID = (string)versionedObject["TissueTestID"];
                // The ? placeholder binds the ID as a parameter value instead of splicing its text
                // into the SQL.
                string deleteQuery = "delete from TissueTestDB where tissueTestID=?";
                // This runs before the Deleted check, so a server deletion removes the local row
                // and a replacement never collides with the primary key on Insert.
                con.Query<TissueTestDB>(deleteQuery, tissueTestID);

                bool deleted = (bool)version["Deleted"];
                // Because the delete has already run, a deletion leaves no local row at all.
                if (deleted) { return; }  //dont insert record if user deleted it

                //Insert new tissue test
                TissueTestDB newVegObjects = new TissueTestDB();

                // Every property the constructor set is overwritten below, so its generated ID and
                // current-time defaults never reach the database through this path.
                newVegObjects.tissueTestID = (string)versionedObject["TissueTestID"];
                newVegObjects.tissueTestFieldAreaID = (string)versionedObject["TissueTestFieldAreaID"];
                newVegObjects.tissueTestSampleNameID = (string)versionedObject["TissueTestSampleNameID"];
                newVegObjects.fieldID = (string)versionedObject["FieldID"];
                newVegObjects.gpsLocationID = (string)versionedObject["GPSLocationID"];
                newVegObjects.reportNumber = (string)versionedObject["ReportNumber"];
                // Convert.ToDateTime parses with the device's current culture. A null value is
                // turned into "", which it rejects with a FormatException, so the record is logged
                // and not inserted even though the delete above has already happened.
                newVegObjects.reportDate = Convert.ToDateTime((string)versionedObject["ReportDate"] ?? "");
                newVegObjects.importPath = (string)versionedObject["ImportPath"];
                newVegObjects.importType = (string)versionedObject["ImportType"];
                newVegObjects.importFileName = (string)versionedObject["ImportFileName"];
                newVegObjects.importDate = Convert.ToDateTime((string)versionedObject["ImportDate"] ?? "");
                newVegObjects.importDescription = (string)versionedObject["ImportDescription"];
                newVegObjects.sampleID = (string)versionedObject["SampleID"];
                newVegObjects.labNumber = (string)versionedObject["LabNumber"];
                newVegObjects.growthStage = (string)versionedObject["GrowthStage"];
                // Results are copied as strings, with no parsing or range check.
                newVegObjects.ca_Percent = (string)versionedObject["Ca_Percent"];
                newVegObjects.k_Percent = (string)versionedObject["K_Percent"];
                newVegObjects.mg_Percent = (string)versionedObject["Mg_Percent"];
                newVegObjects.n_Percent = (string)versionedObject["N_Percent"];
                newVegObjects.na_Percent = (string)versionedObject["Na_Percent"];
                newVegObjects.p_Percent = (string)versionedObject["P_Percent"];
                newVegObjects.s_Percent = (string)versionedObject["S_Percent"];
                newVegObjects.cl_Percent = (string)versionedObject["Cl_Percent"];
                newVegObjects.b_ppm = (string)versionedObject["B_ppm"];
                newVegObjects.cu_ppm = (string)versionedObject["Cu_ppm"];
                newVegObjects.fe_ppm = (string)versionedObject["Fe_ppm"];
                newVegObjects.mn_ppm = (string)versionedObject["Mn_ppm"];
                newVegObjects.zn_ppm = (string)versionedObject["Zn_ppm"];

                // Interpretation columns follow the same element order as the results above.
                newVegObjects.ca_Interp = (string)versionedObject["Ca_Interp"];
                newVegObjects.k_Interp = (string)versionedObject["K_Interp"];
                newVegObjects.mg_Interp = (string)versionedObject["Mg_Interp"];
                newVegObjects.n_Interp = (string)versionedObject["N_Interp"];
                newVegObjects.na_Interp = (string)versionedObject["Na_Interp"];
                newVegObjects.p_Interp = (string)versionedObject["P_Interp"];
                newVegObjects.s_Interp = (string)versionedObject["S_Interp"];
                newVegObjects.cl_Interp = (string)versionedObject["Cl_Interp"];
                newVegObjects.b_Interp = (string)versionedObject["B_Interp"];
                newVegObjects.cu_Interp = (string)versionedObject["Cu_Interp"];
                newVegObjects.fe_Interp = (string)versionedObject["Fe_Interp"];
                newVegObjects.mn_Interp = (string)versionedObject["Mn_Interp"];
                newVegObjects.zn_Interp = (string)versionedObject["Zn_Interp"];

                // Low and high bounds are likewise copied as text for each element.
                newVegObjects.ca_Percent_Low = (string)versionedObject["Ca_Percent_Low"];
                newVegObjects.k_Percent_Low = (string)versionedObject["K_Percent_Low"];
                newVegObjects.mg_Percent_Low = (string)versionedObject["Mg_Percent_Low"];
                newVegObjects.n_Percent_Low = (string)versionedObject["N_Percent_Low"];
                newVegObjects.na_Percent_Low = (string)versionedObject["Na_Percent_Low"];
                newVegObjects.p_Percent_Low = (string)versionedObject["P_Percent_Low"];
                newVegObjects.s_Percent_Low = (string)versionedObject["S_Percent_Low"];
                newVegObjects.cl_Percent_Low = (string)versionedObject["Cl_Percent_Low"];
                newVegObjects.b_ppm_Low = (string)versionedObject["B_ppm_Low"];
                newVegObjects.cu_ppm_Low = (string)versionedObject["Cu_ppm_Low"];
                newVegObjects.fe_ppm_Low = (string)versionedObject["Fe_ppm_Low"];
                newVegObjects.mn_ppm_Low = (string)versionedObject["Mn_ppm_Low"];
                newVegObjects.zn_ppm_Low = (string)versionedObject["Zn_ppm_Low"];

                newVegObjects.ca_Percent_High = (string)versionedObject["Ca_Percent_High"];
                newVegObjects.k_Percent_High = (string)versionedObject["K_Percent_High"];
                newVegObjects.mg_Percent_High = (string)versionedObject["Mg_Percent_High"];
                newVegObjects.n_Percent_High = (string)versionedObject["N_Percent_High"];
                newVegObjects.na_Percent_High = (string)versionedObject["Na_Percent_High"];
                newVegObjects.p_Percent_High = (string)versionedObject["P_Percent_High"];
                newVegObjects.s_Percent_High = (string)versionedObject["S_Percent_High"];
                newVegObjects.cl_Percent_High = (string)versionedObject["Cl_Percent_High"];
                newVegObjects.b_ppm_High = (string)versionedObject["B_ppm_High"];
                newVegObjects.cu_ppm_High = (string)versionedObject["Cu_ppm_High"];
                newVegObjects.fe_ppm_High = (string)versionedObject["Fe_ppm_High"];
                newVegObjects.mn_ppm_High = (string)versionedObject["Mn_ppm_High"];
                newVegObjects.zn_ppm_High = (string)versionedObject["Zn_ppm_High"];
                newVegObjects.crop = (string)versionedObject["Crop"];
                newVegObjects.importedByFarmContactID = (string)versionedObject["ImportedByFarmContactID"];
                // Taking the stamps from the Version part makes the local row match the server's
                // version rather than the constructor's current-time stamp.
                newVegObjects.previousDateChanged = (string)version["PreviousDateChanged"];
                newVegObjects.dateChanged = (string)version["DateChanged"];

                // Insert runs only after every field read has succeeded, so a bad value anywhere
                // leaves no partial row.
                con.Insert(newVegObjects);

            }
            //end try
            catch (Exception ex)
            {
                // Logging is skipped when Global.Logger is null; in either case the exception does
                // not reach the caller.
                Global.Logger?.LogError(ex.ToString());
            }
        }
        //end tissueTestSyncFromServer ()
    }
}
