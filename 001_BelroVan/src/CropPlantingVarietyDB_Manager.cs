/*
 * Data access for the variety rows of a crop planting on the current user's database. Save first
 * refreshes cropVarietyName from CropVarietyDB. It then compares the row with the stored one by
 * cropPlantingVarietyID, stamps dateChanged, writes, and queues a JSON upload. Delete queues the
 * upload and then deletes, but only if the row exists. The other members resolve display names,
 * the linked CropVarietyDB and the first yield, or copy fields between objects in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelroVan
{
    /// <summary>
    /// This class does all database operations on CropPlantingVarietyDB
    /// </summary>
    public static class CropPlantingVarietyDB_Manager
    {
        /// <summary>
        /// This returns a valid CropPlantingVarietyDB based on a provided cropPlantingVarietyID
        /// </summary>
        /// <param name="cropPlantingVarietyID">cropPlantingVarietyID for CropPlantingVarietyDB to be returned</param>
        /// <returns>valid CropPlantingVarietyDB, or null if not found</returns>
        public static CropPlantingVarietyDB getCropPlantingVariety(string cropPlantingVarietyID)
        {
            // Exactly one match is returned; no match or duplicates give null.
            List<CropPlantingVarietyDB>  orders = Global.navigationState!.userDatabase!.getCon().Query<CropPlantingVarietyDB>("select * from CropPlantingVarietyDB where cropPlantingVarietyID=?", cropPlantingVarietyID!);
            if (orders.Count == 1)
                return orders[0];
            else
                return null!;
        }


        /// <summary>
        /// Saves a CropPlantingVarietyDB to the SQLite database, updating the user's baseline as necessary
        /// </summary>
        /// <param name="cropPlantingVarietyDB"></param>
        /// <returns>true if this caused the database to be modified</returns>
        public static bool Save(this CropPlantingVarietyDB cropPlantingVarietyDB)
        {
            bool wasChanged = false;
            UserDatabase userDatabase = Global.navigationState!.userDatabase!;
            var dbconn = userDatabase.getCon();
            CropPlantingVarietyDB existingCropPlantingVarietyDB = null!;

            // The name is refreshed before the comparison. A variety renamed in CropVarietyDB
            // therefore makes this row differ from the stored one, which causes an update and an
            // upload.
            updateCropPlantingVarietyName(cropPlantingVarietyDB);

            List<CropPlantingVarietyDB> plantingVarieties = dbconn.Query<CropPlantingVarietyDB>("select * from CropPlantingVarietyDB where cropPlantingVarietyID=?", cropPlantingVarietyDB.cropPlantingVarietyID!);
            if ((plantingVarieties!=null)&&(plantingVarieties.Count>0))
                existingCropPlantingVarietyDB = (CropPlantingVarietyDB)plantingVarieties[0];
           if (existingCropPlantingVarietyDB != null)
            {
                // Seven columns are compared and dateChanged is not one of them, so an unchanged
                // row keeps its timestamp and queues nothing.
                if (!DataIsTheSameAs(cropPlantingVarietyDB, existingCropPlantingVarietyDB))
                {
                    cropPlantingVarietyDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    dbconn.Update(cropPlantingVarietyDB, cropPlantingVarietyDB.GetType());
                    userDatabase.addUploadString(CropPlantingVarietyDB_Sync.toJsonObject(cropPlantingVarietyDB, false), cropPlantingVarietyDB.cropPlantingVarietyID!, typeof(CropPlantingVarietyDB).ToString());
                    wasChanged = true;
                }
            }
            else
            {
                // A new row is stamped before the insert and always counts as a change.
                cropPlantingVarietyDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
                dbconn.Insert(cropPlantingVarietyDB, cropPlantingVarietyDB.GetType());
                userDatabase.addUploadString(CropPlantingVarietyDB_Sync.toJsonObject(cropPlantingVarietyDB, false), cropPlantingVarietyDB.cropPlantingVarietyID!, typeof(CropPlantingVarietyDB).ToString());
                wasChanged = true;
            }
            return wasChanged; 
        }

        public static void Delete(this CropPlantingVarietyDB cropPlantingVarietyDB)
        {
            UserDatabase userDatabase = Global.navigationState!.userDatabase!;
            var dbconn = userDatabase.getCon();
            // The row is looked up by ID first, and a variety that is not stored is ignored.
            if (getCropPlantingVariety(cropPlantingVarietyDB.cropPlantingVarietyID) != null)
            {
                // The stamp goes only on the object in memory so that the delete record built next
                // carries the deletion time.
                cropPlantingVarietyDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
                userDatabase.addUploadString(CropPlantingVarietyDB_Sync.toJsonObject(cropPlantingVarietyDB, true), cropPlantingVarietyDB.cropPlantingVarietyID!, typeof(CropPlantingDB).ToString());
                // The delete runs through Query, and the result is discarded.
                dbconn.Query<CropPlantingDB>("delete from CropPlantingVarietyDB where cropPlantingVarietyID=?", cropPlantingVarietyDB.cropPlantingVarietyID);
            }
        }

        public static bool DataIsTheSameAs(this CropPlantingVarietyDB cropplantingvariety1, CropPlantingVarietyDB cropplantingvariety2)
        {
            if (cropplantingvariety1.cropPlantingVarietyID != cropplantingvariety2.cropPlantingVarietyID)
                return false;
            if (cropplantingvariety1.cropPlantingID != cropplantingvariety2.cropPlantingID)
                return false;
            if (cropplantingvariety1.cropVarietyID != cropplantingvariety2.cropVarietyID)
                return false;
            if (cropplantingvariety1.cropVarietyDescription != cropplantingvariety2.cropVarietyDescription)
                return false;
            if (cropplantingvariety1.rate != cropplantingvariety2.rate)
                return false;
            if (cropplantingvariety1.rateUnit != cropplantingvariety2.rateUnit)
                return false;
            if (cropplantingvariety1.cropVarietyName != cropplantingvariety2.cropVarietyName)
                return false;
            return true;
        }

         /// <summary>
        /// This method is a convenience method to return the crop and variety name jointly.
        /// </summary>
        /// <param name="cropPlantingVarietyDB">this is a CropPlantingVarietyDB.</param>
        /// <returns></returns>
        public static string CropAndVarietyString(this CropPlantingVarietyDB cropPlantingVarietyDB)
        {
            // Falls back to the stored cropVarietyName when the ID is null, equals the Guid.Empty
            // string, or matches no CropVarietyDB; otherwise it uses the resolved crop-and-variety
            // string.
            string result = "";

            if (cropPlantingVarietyDB.cropVarietyID != null)
                if (cropPlantingVarietyDB.cropVarietyID != Guid.Empty.ToString())
                {
                    CropVarietyDB cropVarietyDB = CropVarietyDB_Manager.getCropVariety(cropPlantingVarietyDB.cropVarietyID);
                    if (cropVarietyDB!=null)
                    {
                        result = CropVarietyDB_Manager.CropAndVarietyString(cropVarietyDB);
                    }
                    else
                    {
                        result = cropPlantingVarietyDB.cropVarietyName!;
                    }
                }
                else
                {
                    result = cropPlantingVarietyDB.cropVarietyName!;
                }
            else
            {
                result = cropPlantingVarietyDB.cropVarietyName!;
            }
            return result;
        }

        /// <summary>
        /// A null argument is ignored, and if no variety matches the ID the existing name is left
        /// as it is.
        /// </summary>
        public static void updateCropPlantingVarietyName(this CropPlantingVarietyDB cropPlantingVarietyDB)
        {
            CropVarietyDB cropVariety = null!;
            if (cropPlantingVarietyDB != null)
            {
                cropVariety = CropVarietyDB_Manager.getCropVariety(cropPlantingVarietyDB.cropVarietyID!);
                if (cropVariety != null)
                    cropPlantingVarietyDB.cropVarietyName = CropVarietyDB_Manager.CropAndVarietyString(cropVariety);
            }
        }
  
        /// <summary>
        /// This method will returns the CropVariety for this planting.
        /// </summary>
        /// <param name="cropPlantingVarietyDB"></param>
        /// <returns>a valid CropVarietyDB or null if not found</returns>
        public static CropVarietyDB CropVarietyDb(this CropPlantingVarietyDB cropPlantingVarietyDB)
        {
            // Returns whatever CropVarietyDB_Manager finds for the stored cropVarietyID.
            CropVarietyDB result = CropVarietyDB_Manager.getCropVariety(cropPlantingVarietyDB.cropVarietyID!);
            return result;
        }

        public static CropPlantingVarietyDB ShallowClone(this CropPlantingVarietyDB cropPlantingVarietyDB)
        {
            // The clone keeps cropPlantingVarietyID, so saving a changed clone updates the
            // original row rather than adding a new one.
            var result = new CropPlantingVarietyDB
            {
                cropPlantingID = cropPlantingVarietyDB.cropPlantingID,
                cropPlantingVarietyID = cropPlantingVarietyDB.cropPlantingVarietyID,
                cropVarietyDescription = cropPlantingVarietyDB.cropVarietyDescription,
                cropVarietyID = cropPlantingVarietyDB.cropVarietyID,
                cropVarietyName = cropPlantingVarietyDB.cropVarietyName,
                dateChanged = cropPlantingVarietyDB.dateChanged,
                previousDateChanged = cropPlantingVarietyDB.previousDateChanged,
                rate = cropPlantingVarietyDB.rate,
                rateUnit = cropPlantingVarietyDB.rateUnit,
            };
            return result;
        }

        /// <summary>
        /// This is a convenience method to return the yield for this crop planting.
        /// </summary>
        /// <param name="cropPlantingVarietyDB"></param>
        /// <returns></returns>
        public static CropPlantingYieldDB? CropPlantingYield(this CropPlantingVarietyDB cropPlantingVarietyDB)
        {
            // If several yield rows point at this variety, only the first one returned is used; no
            // rows gives null.
            List<CropPlantingYieldDB> yields =  Global.navigationState!.userDatabase!.getCon().Query<CropPlantingYieldDB>("select * from CropPlantingYieldDB where cropPlantingVarietyID=?", cropPlantingVarietyDB.cropPlantingVarietyID!);
            if (yields.Count>0)
            {
                return yields[0];
            }
            return null;
        }

   
        /// <summary>
        /// Overwrites every field that ShallowClone copies, including the ID and both timestamps,
        /// on an existing object instead of creating a new one.
        /// </summary>
        public static void CopyInto(this CropPlantingVarietyDB source, CropPlantingVarietyDB destination)
        {
            destination.cropPlantingID = source.cropPlantingID;
            destination.cropPlantingVarietyID = source.cropPlantingVarietyID;
            destination.cropVarietyDescription = source.cropVarietyDescription;
            destination.cropVarietyID = source.cropVarietyID;
            destination.cropVarietyName = source.cropVarietyName;
            destination.dateChanged = source.dateChanged;
            destination.previousDateChanged = source.previousDateChanged;
            destination.rate = source.rate;
            destination.rateUnit = source.rateUnit;
        }

    }

}
