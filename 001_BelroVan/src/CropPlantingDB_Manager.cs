/*
 * Data access and display helpers for crop plantings on the current user's database in
 * Global.navigationState. The lookups return a row only when exactly one matches. Save compares,
 * timestamps, writes and queues an upload, and Delete timestamps, queues and then deletes. Child
 * lists (work orders, operations, varieties, weed observations) are queried by cropPlantingID,
 * come back empty rather than null, and skip the query when the planting is null. The name helpers
 * work from the planting's variety rows: they resolve names through CropVarietyDB_Manager when a
 * real crop variety ID is present and otherwise fall back to the stored cropVarietyName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
    /// <summary>
    /// This class handles SQLite database operations for the
    /// CropPlantingDB class.
    /// </summary>
    public static class CropPlantingDB_Manager
    {
        /// <summary>
        /// This method will return a valid CropPlantingDB for a given
        /// cropPlantingID
        /// </summary>
        /// <param name="cropPlantingID"></param>
        /// <returns>valid CropPlantingDB or null if the cropPlantingID is not found</returns>
        public static CropPlantingDB getCropPlanting(string cropPlantingID)
        {
            // Exactly one match is returned; no match or duplicate IDs both give null.
            List<CropPlantingDB> plantings = Global.navigationState!.userDatabase!.getCon().Query<CropPlantingDB>("select * from CropPlantingDB where cropPlantingID=?", cropPlantingID!);
            if (plantings.Count == 1)
                return plantings[0];
            else
                return null!;
        }

        /// <summary>
        /// This method returns a CropPlantingDB record for the current cropYear and field.
        /// </summary>
        /// <param name="cropYear"></param>
        /// <param name="fieldID"></param>
        /// <returns></returns>
        public static CropPlantingDB getCropPlantingForCropYearAndField(int cropYear, string fieldID)
        {
            // Both cropYear and fieldID must match. If a field has two plantings in the same year
            // the result is null, just as when it has none.
            List<CropPlantingDB> plantings = Global.navigationState!.userDatabase!.getCon().Query<CropPlantingDB>("select * from CropPlantingDB where cropYear=? and fieldID=?", cropYear, fieldID!);
            if (plantings.Count == 1)
                return plantings[0];
            else
                return null!;
        }

        /// <summary>
        /// This method saves a field planting record to the database.
        /// </summary>
        /// <param name="cropPlantingDB"></param>
        /// <returns></returns>
        public static bool Save(this CropPlantingDB cropPlantingDB)
        {
            bool wasChanged = false;
            UserDatabase userDatabase = Global.navigationState!.userDatabase!;
            var dbconn = userDatabase.getCon();

            CropPlantingDB existingField = null!;
            // Only the first row with this cropPlantingID is used as the stored copy.
            List<CropPlantingDB> fieldPlanting = dbconn.Query<CropPlantingDB>("select * from CropPlantingDB where cropPlantingID=?", cropPlantingDB.cropPlantingID!);
            if ((fieldPlanting!=null)&&(fieldPlanting.Count>0))
                existingField = (CropPlantingDB)fieldPlanting[0];
            if (existingField != null)
            {
                // consultantID, dateCreated, dateChanged and previousDateChanged are not compared,
                // so a planting that differs only in those fields is not written or uploaded.
                if (!DataIsTheSameAs(cropPlantingDB, existingField))
                {
                    cropPlantingDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    // The runtime type is passed so the table mapping follows the object's actual
                    // type rather than the static one.
                    dbconn.Update(cropPlantingDB, cropPlantingDB.GetType());
                    userDatabase.addUploadString(CropPlantingDB_Sync.toJsonObject(cropPlantingDB, false), cropPlantingDB.cropPlantingID!, typeof(CropPlantingDB).ToString());
                    wasChanged = true;
                }
            }
            else
            {
                // A new planting gets its dateChanged stamp before the insert, so the stored row
                // and the upload JSON agree.
                cropPlantingDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
                dbconn.Insert(cropPlantingDB, cropPlantingDB.GetType());
                userDatabase.addUploadString(CropPlantingDB_Sync.toJsonObject(cropPlantingDB, false), cropPlantingDB.cropPlantingID!, typeof(CropPlantingDB).ToString());
                wasChanged = true;
            }
            return wasChanged; 
        }

        /// <summary>
        /// Re-reads the row by ID and does nothing if it is absent; the planting's variety, work
        /// order and weed observation rows are not touched here.
        /// </summary>
        public static void Delete(this CropPlantingDB cropPlantingDB)
        {
            UserDatabase userDatabase = Global.navigationState!.userDatabase!;
            var dbconn = userDatabase.getCon();
            CropPlantingDB existingField = null!;
            existingField = getCropPlanting(cropPlantingDB.cropPlantingID!);
            if (existingField!=null)
            {
                // The stamp is set only on the object in memory, so the delete record built next
                // carries the deletion time.
                cropPlantingDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
                userDatabase.addUploadString(CropPlantingDB_Sync.toJsonObject(cropPlantingDB, true), cropPlantingDB.cropPlantingID!, typeof(CropPlantingDB).ToString());
                // The delete runs through Query, so the returned list is discarded.
                dbconn.Query<CropPlantingDB>("delete from CropPlantingDB where cropPlantingID=?", cropPlantingDB.cropPlantingID);
            }
        }

        /// <summary>
        /// Compares fifteen columns and stops at the first difference.
        /// </summary>
        public static bool DataIsTheSameAs(this CropPlantingDB cropPlanting1, CropPlantingDB cropPlanting2)
        {
            if (cropPlanting1.cropPlantingID != cropPlanting2.cropPlantingID)
                return false;
            if (cropPlanting1.fieldID != cropPlanting2.fieldID)
                return false;
            if (cropPlanting1.farmID != cropPlanting2.farmID)
                return false;
            if (cropPlanting1.plantingDescription != cropPlanting2.plantingDescription)
                return false;
            if (cropPlanting1.acres != cropPlanting2.acres)
                return false;
            if (cropPlanting1.acresLinkedToField != cropPlanting2.acresLinkedToField)
                return false;
            if (cropPlanting1.cropYear != cropPlanting2.cropYear)
                return false;
            if (cropPlanting1.cropToNorth != cropPlanting2.cropToNorth)
                return false;
            if (cropPlanting1.cropToSouth != cropPlanting2.cropToSouth)
                return false;
            if (cropPlanting1.cropToEast != cropPlanting2.cropToEast)
                return false;
            if (cropPlanting1.cropToWest != cropPlanting2.cropToWest)
                return false;
            if (cropPlanting1.seedingPercentComplete != cropPlanting2.seedingPercentComplete)
                return false;
            if (cropPlanting1.harvestPercentComplete != cropPlanting2.harvestPercentComplete)
                return false;
            if (cropPlanting1.fieldRegionID != cropPlanting2.fieldRegionID)
                return false;
            if (cropPlanting1.active != cropPlanting2.active)
                return false;
            return true;
        }

        /// <summary>
        /// This method creates a new CropPlantingVariety, but does not save it automatically.
        /// </summary>
        /// <param name="cropPlantingDB"></param>
        /// <param name="cropVarietyID"></param>
        /// <param name="cropVarietyName"></param>
        /// <param name="rate"></param>
        /// <param name="rateUnit"></param>
        /// <returns></returns>
        public static CropPlantingVarietyDB addCropPlantingVariety(this CropPlantingDB cropPlantingDB, string cropVarietyID, string cropVarietyName, double rate, string rateUnit)
        {
            // The new variety is only built here; the caller must Save it. cropPlantingVarietyID
            // is not assigned, so it keeps whatever a new CropPlantingVarietyDB sets.
            var result = new CropPlantingVarietyDB();

            result.cropPlantingID = cropPlantingDB.cropPlantingID;
            result.cropVarietyID = cropVarietyID;
            result.cropVarietyDescription = "";
            result.rate = rate;
            result.rateUnit = rateUnit;

            result.cropVarietyName = cropVarietyName;
            // When a variety ID other than the Guid.Empty string is given, the passed name is
            // replaced by the crop-and-variety string from CropVarietyDB_Manager, and the lookup
            // result is passed on even if nothing was found; a null or Guid.Empty ID keeps the
            // caller's name.
            if (cropVarietyID != null)
                if (cropVarietyID!=Guid.Empty.ToString())
                {
                    CropVarietyDB cropVarietyDB = CropVarietyDB_Manager.getCropVariety(cropVarietyID);
                    result.cropVarietyName = CropVarietyDB_Manager.CropAndVarietyString(cropVarietyDB!);
                }

            return result;
        }

        /// <summary>
        /// This is a convenience method for returning work orders for this field
        /// based on a CropPlantingID
        /// </summary>
        /// <param name="cropPlantingDB">this is a CropPlantingDB</param>
        /// <returns>List of FieldWorkOrderDB</returns>
        public static List<FieldWorkOrderDB> FieldWorkOrders(this CropPlantingDB cropPlantingDB)
        {
            List<FieldWorkOrderDB> fieldWorkOrders = null!;
            var dbconn = Global.navigationState!.userDatabase!.getCon();

            // A null planting skips the query, and the list then becomes empty below.
            if (cropPlantingDB!=null)
            {
                string query = "SELECT * FROM FieldWorkOrderDB where cropPlantingID=? ";
                fieldWorkOrders = dbconn.Query<FieldWorkOrderDB>(query, cropPlantingDB.cropPlantingID);
            }

            // The query result is replaced only if it is null, so callers always get a list they
            // can enumerate.
            if (fieldWorkOrders==null)
                fieldWorkOrders = new List<FieldWorkOrderDB>();

            return fieldWorkOrders;
        }

        /// <summary>
        /// This is a convenience method for returning operations for this field
        /// based on a CropPlantingID.
        /// </summary>
        /// <param name="cropPlantingDB"></param>
        /// <returns></returns>
        public static List<FieldOperationDB> FieldOperations(this CropPlantingDB cropPlantingDB)
        {
            List<FieldOperationDB> operations = null!;
            var dbconn = Global.navigationState!.userDatabase!.getCon();

            if (cropPlantingDB != null)
            {
                string query = "SELECT * FROM FieldOperationDB where cropPlantingID=? ";
                operations = dbconn.Query<FieldOperationDB>(query, cropPlantingDB.cropPlantingID);
            }

            if (operations == null)
                operations = new List<FieldOperationDB>();

            return operations;
        }

        public static List<CropPlantingVarietyDB> CropPlantingVarieties(this CropPlantingDB cropPlantingDB)
        {
            // Starts as an empty list, so a null planting yields an empty list without touching
            // the database.
            List<CropPlantingVarietyDB> varieties = new List<CropPlantingVarietyDB>();
            var dbconn = Global.navigationState!.userDatabase!.getCon();

            if (cropPlantingDB!=null)
            {
                string query = "SELECT * FROM CropPlantingVarietyDB where cropPlantingID=? ";
                varieties = dbconn.Query<CropPlantingVarietyDB>(query, cropPlantingDB.cropPlantingID);
            }

            if (varieties == null)
                varieties = new List<CropPlantingVarietyDB>();

            return varieties;
        }

        public static List<CropPlantingVarietyDB> GetActiveCropPlantingVarieties(this CropPlantingDB cropPlantingDB)
        {
            List<CropPlantingVarietyDB> varieties = new List<CropPlantingVarietyDB>();
            var dbconn = Global.navigationState!.userDatabase!.getCon();

            if (cropPlantingDB != null)
            {
                // The join keeps a variety only if its parent planting has active=1, so an
                // inactive planting returns an empty list even though its variety rows still
                // exist.
                string query = "SELECT cpv.* FROM CropPlantingVarietyDB cpv " +
                               " JOIN CropPlantingDB cp ON cp.cropPlantingID = cpv.cropPlantingID " +
                               " WHERE cpv.cropPlantingID=? " +
                               " AND cp.active=1 ";

                varieties = dbconn.Query<CropPlantingVarietyDB>(query, cropPlantingDB.cropPlantingID);
            }

            if (varieties == null)
                varieties = new List<CropPlantingVarietyDB>();

            return varieties;
        }

        public static FieldDB Field(this CropPlantingDB cropPlantingDB)
        {
            // There is no null check here: the planting must be non-null, and its fieldID is
            // handed straight to FieldDB_Manager.
            FieldDB result = FieldDB_Manager.getField(cropPlantingDB.fieldID!);
            return result;
        }

        public static List<WeedObservationDB> getWeedObservations(this CropPlantingDB cropPlantingDB)
        {
            List<WeedObservationDB> result = new List<WeedObservationDB>();
            var dbconn = Global.navigationState!.userDatabase!.getCon();

            if (cropPlantingDB != null)
            {
                string query = "SELECT * FROM WeedObservationDB where cropPlantingID=? ";
                // Weed observations are matched only by cropPlantingID, with no filter on active
                // or year.
                result = dbconn.Query<WeedObservationDB>(query, cropPlantingDB.cropPlantingID!);
            }

            if (result == null)
                result = new List<WeedObservationDB>();

            return result;
        }

        public static CropPlantingDB ShallowClone(this CropPlantingDB cropPlantingDB)
        {
            // Copies the planting's scalar columns, including cropPlantingID. Saving a changed
            // clone therefore updates the original row, and the child rows stay linked by that ID.
            var result = new CropPlantingDB
            {
                acres = cropPlantingDB.acres,
                acresLinkedToField = cropPlantingDB.acresLinkedToField,
                active = cropPlantingDB.active,
                consultantID = cropPlantingDB.consultantID,
                cropPlantingID = cropPlantingDB.cropPlantingID,
                cropToEast = cropPlantingDB.cropToEast,
                cropToNorth = cropPlantingDB.cropToNorth,
                cropToSouth = cropPlantingDB.cropToSouth,
                cropToWest = cropPlantingDB.cropToWest,
                cropYear = cropPlantingDB.cropYear,
                dateChanged = cropPlantingDB.dateChanged,
                dateCreated = cropPlantingDB.dateCreated,
                farmID = cropPlantingDB.farmID,
                fieldID = cropPlantingDB.fieldID,
                fieldRegionID = cropPlantingDB.fieldRegionID,
                harvestPercentComplete = cropPlantingDB.harvestPercentComplete,
                plantingDescription = cropPlantingDB.plantingDescription,
                previousDateChanged = cropPlantingDB.previousDateChanged,
                seedingPercentComplete = cropPlantingDB.seedingPercentComplete
            };
        
            return result;
        }

        /// <summary>
        /// This method returns a nice displayable string of the crops and varieties planted
        /// in a field
        /// </summary>
        /// <returns>string</returns>
        public static string CropsAndVarietiesPlantedString(this CropPlantingDB cropPlanting)
        {
            // Joins each variety's CropAndVarietyString with ", " in query order and keeps
            // duplicates; for example, varieties showing "Wheat A" and "Canola B" give "Wheat A,
            // Canola B", and no varieties gives "".
            string result = "";
            int vcount = 0;
            List<CropPlantingVarietyDB> cropPlantingVarieties = cropPlanting.CropPlantingVarieties();
            if (cropPlantingVarieties !=null)
            {
                foreach (CropPlantingVarietyDB cp in cropPlantingVarieties)
                {
                    // The separator is added only before the second and later entries, so there is
                    // no leading or trailing comma.
                    if (result != "")
                        result = result + ", ";

                    result = result + cp.CropAndVarietyString();

                    vcount++;
                }
            }

            return result;
        }

        /// <summary>
        /// This is a convenience method to get the yield records associated
        /// with a cropPlanting.    
        /// </summary>
        /// <param name="cropPlantingDB"></param>
        /// <returns>List of CropPlantingYieldDB object</returns>
        public static List<CropPlantingYieldDB> CropPlantingYields(this CropPlantingDB cropPlantingDB)
        {
            // Each variety adds at most one yield, the first row CropPlantingYield finds;
            // varieties without a yield are skipped.
            List<CropPlantingYieldDB> results = new List<CropPlantingYieldDB>();
            List<CropPlantingVarietyDB> cropPlantingVarieties = cropPlantingDB.CropPlantingVarieties();
            if (cropPlantingVarieties != null)
            {
                foreach (CropPlantingVarietyDB cp in cropPlantingVarieties)
                {
                    CropPlantingYieldDB yields = cp.CropPlantingYield();
                    if (yields != null)
                    {
                        results.Add(yields);
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// This convenience returns a string of crop names for this planting.
        /// </summary>
        /// <param name="cropPlantingDB"></param>
        /// <returns>string</returns>
        public static string CropNames(this CropPlantingDB cropPlantingDB)
        {
            // Takes each variety's crop name, removes duplicates, sorts the names and joins them
            // with "," and no space; for example, varieties resolving to Wheat, Barley and Wheat
            // give "Barley,Wheat".
            var cropPlantingVarieties = cropPlantingDB.CropPlantingVarieties();
            List<string> cropNames = new List<string>();
            foreach (CropPlantingVarietyDB cpv in cropPlantingVarieties)
            {
                string cropName = "";
                if (cpv.cropVarietyID != Guid.Empty.ToString())
                {
                    // The lookup runs only when the ID differs from the Guid.Empty string; a
                    // variety set to Guid.Empty goes straight to its stored name.
                    CropVarietyDB cropVarietyDB = CropVarietyDB_Manager.getCropVariety(cpv.cropVarietyID);
                    if (cropVarietyDB!=null)
                    {
                        CropDB crop = CropVarietyDB_Manager.Crop(cropVarietyDB);
                        if (crop != null)
                            cropName = crop.cropName;
                    }
                    else
                    {
                        // A variety ID that matches no CropVarietyDB is logged, and the name then
                        // falls back to the stored cropVarietyName.
                        Global.Logger?.LogError("ERR82055 CropPlantingDB_Manger-->CropNames Missing Crop Variety for cropPlantingID=" + cropPlantingDB.cropPlantingID + ",cropPlantingVarietyID=" + cpv.cropPlantingVarietyID + ",cropVarietyID=" + cpv.cropVarietyID);
                    }
                }
                // The stored name is also used when the variety exists but its crop is missing or
                // has an empty name.
                if (cropName == "")
                    cropName = cpv.cropVarietyName!;
     
                if ((cropName != "") && (!cropNames.Contains(cropName)))
                    cropNames.Add(cropName);
            }

            // Sort uses the default string comparer, so the order follows the current culture.
            cropNames.Sort();
            return String.Join(",", cropNames.ToArray());
        }

        /// <summary>
        /// This is a convenience method to return a comma delimited string of crop variety names.
        /// </summary>
        /// <param name="cropPlantingDB"></param>
        /// <returns>string</returns>
        public static string CropVarietyNames(this CropPlantingDB cropPlantingDB)
        {
            // Works like CropNames but collects full crop-and-variety strings, again with
            // duplicates removed, sorted and joined with ",".
            var cropPlantingVarieties = cropPlantingDB.CropPlantingVarieties();
            List<string> cropVarietyNames = new List<string>();
            foreach (CropPlantingVarietyDB cpv in cropPlantingVarieties)
            {
                string cropVarietyName = "";
                if (cpv.cropVarietyID != Guid.Empty.ToString())
                {
                    CropVarietyDB cropVarietyDB = CropVarietyDB_Manager.getCropVariety(cpv.cropVarietyID);
                    if (cropVarietyDB!=null)
                    {
                        CropDB crop = CropVarietyDB_Manager.Crop(cropVarietyDB);
                        // The resolved string is used only when both the variety and its crop are
                        // found; otherwise the stored name is used.
                        if (crop != null)
                            cropVarietyName = CropVarietyDB_Manager.CropAndVarietyString(cropVarietyDB);
                    }
                    else
                    {
                        Global.Logger?.LogError("ERR82055 CropPlantingDB_Manger-->CropNames Missing Crop Variety for cropPlantingID=" + cropPlantingDB.cropPlantingID + ",cropPlantingVarietyID=" + cpv.cropPlantingVarietyID + ",cropVarietyID=" + cpv.cropVarietyID);
                    }
                }
                if (cropVarietyName == "")
                    cropVarietyName = cpv.cropVarietyName!;
     
                if ((cropVarietyName != "") && (!cropVarietyNames.Contains(cropVarietyName)))
                    cropVarietyNames.Add(cropVarietyName);
            }

            cropVarietyNames.Sort();
            return String.Join(",", cropVarietyNames.ToArray());
        }


    }
}
