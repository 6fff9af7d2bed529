/*
 * Loads, builds and saves crop plantings and the variety rows that belong to them. fetchingData
 * reads a planting and then its varieties. createCropPlantingVariety makes an unsaved variety row.
 * accept writes the planting first and then each variety, and links every variety to the planting
 * through cropPlantingID. Any failure during saving is reported to the caller only as a false
 * return.
 */
using System;
using System.Collections.Generic;

namespace BelroVan
{
     public class AddEditCropLogic
    {
        public AddEditCropLogic()
        {
        }

        /// <summary>
        /// Loads the planting by ID and then passes that loaded object, not the ID, to fetch its
        /// varieties, so the planting lookup has to run first.
        /// </summary>
        public CropPlantingsListObject fetchingData(string cropPlantingID)
        {
            CropPlantingsListObject cp = new CropPlantingsListObject();
            cp.cropPlanting = CropPlantingDB_Manager.getCropPlanting(cropPlantingID);

            cp.cropPlantingVarietyList = CropPlantingDB_Manager.CropPlantingVarieties(cp.cropPlanting);

            return cp;
        }

        /// <summary>
        /// Builds the row in memory only and saves nothing. Each call gets a fresh GUID as its ID.
        /// For example, cropName "Wheat" with cropVariety "Red" gives "Wheat (Red)", while a null
        /// or empty cropVariety gives just "Wheat".
        /// </summary>
        public CropPlantingVarietyDB createCropPlantingVariety(string cropVarietyID, double acres, string cropName, string cropVariety, double rate, string rateUnit)
        {

            CropPlantingVarietyDB cropPlantingVardb = new CropPlantingVarietyDB();
            cropPlantingVardb.cropPlantingVarietyID = System.Guid.NewGuid().ToString();
            cropPlantingVardb.cropVarietyID = cropVarietyID;
            cropPlantingVardb.cropVarietyDescription = "";
            cropPlantingVardb.rate = rate;
            cropPlantingVardb.rateUnit = rateUnit;

            if (cropVariety != null && cropVariety.Length > 0)
            {
                cropPlantingVardb.cropVarietyName = cropName + " (" + cropVariety + ")";
            }
            else
            {
                cropPlantingVardb.cropVarietyName = cropName;
            }

            return cropPlantingVardb;
        }

        /// <summary>
        /// isAdd picks between creating a new planting and updating the one found by
        /// cropPlantingID. Any exception thrown in either path is caught, and the only thing the
        /// caller sees is a false return.
        /// </summary>
        public bool accept(bool isAdd, int cropYear, string fieldID, double acres, DateTime dateSeeded, string notes, string cropPlantingID, List<CropPlantingVarietyDB> cropPlantingVarietyList)
        {
            if (isAdd)
            {
                try
                {
                    CropPlantingDB cropPlantingDB = new CropPlantingDB();
                    cropPlantingDB.cropYear = cropYear;
                    cropPlantingDB.fieldID = fieldID;
                    cropPlantingDB.acres = acres;
                    // The farm ID comes from the global navigation state, so theFarm must be set
                    // before an add.
                    cropPlantingDB.farmID = Global.navigationState.theFarm.farmID;
                    CropPlantingDB_Manager.Save(cropPlantingDB);

                    // Reads the planting's ID after Save has run, then refreshes each variety's
                    // name before saving that variety.
                    foreach (CropPlantingVarietyDB item in cropPlantingVarietyList)
                    {
                        item.cropPlantingID = cropPlantingDB.cropPlantingID;
                        CropPlantingVarietyDB_Manager.updateCropPlantingVarietyName(item);
                        CropPlantingVarietyDB_Manager.Save(item);
                    }
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                try
                {
                    // If no planting is found, the update is skipped, but the varieties below are
                    // still saved under the cropPlantingID that was passed in.
                    CropPlantingDB cropPlantingDB = CropPlantingDB_Manager.getCropPlanting(cropPlantingID);
                    if (cropPlantingDB != null)
                    {
                        cropPlantingDB.cropYear = cropYear;
                        cropPlantingDB.fieldID = fieldID;
                        cropPlantingDB.acres = acres;
                        // dateSeeded is stored in dateCreated, and only in this edit path.
                        cropPlantingDB.dateCreated = dateSeeded;
                        CropPlantingDB_Manager.Save(cropPlantingDB);
                    }
                    foreach (CropPlantingVarietyDB item in cropPlantingVarietyList)
                    {
                        item.cropPlantingID = cropPlantingID;
                        CropPlantingVarietyDB_Manager.updateCropPlantingVarietyName(item);
                        CropPlantingVarietyDB_Manager.Save(item);
                    }
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }
    }
}
