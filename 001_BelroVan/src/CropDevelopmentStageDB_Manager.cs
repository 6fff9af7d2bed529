/*
 * Reads crop development stage rows from the current user's SQLite database, using the connection
 * held on Global.navigationState. Rows can be fetched one at a time by ID, or as a list for a crop
 * ordered by sortOrder. The planting-variety lookup reaches the same rows by joining through crop
 * variety to crop. An extension method follows a stage back to its crop through CropDB_Manager.
 */
using System;
using System.Collections.Generic;
using System.Json;
using SQLite;

namespace BelroVan
{
    public static class CropDevelopmentStageDB_Manager
    {

        /// <summary>
        /// Returns null both when no row matches and when more than one does, so a duplicated ID
        /// reads the same as a missing one.
        /// </summary>
        public static CropDevelopmentStageDB getCropDevelopmentStage(string cropDevelopmentStageID)
        {
            List<CropDevelopmentStageDB> cropDevelopmentStageDBList = Global.navigationState.userDatabase.getCon().Query<CropDevelopmentStageDB>("select * from CropDevelopmentStageDB where cropDevelopmentStageID=?", cropDevelopmentStageID);

            if (cropDevelopmentStageDBList.Count == 1)
                return cropDevelopmentStageDBList[0];

            return null;
        }

        public static List<CropDevelopmentStageDB> getCropDevelopmentStagesByCropID(string cropID)
        {
            // Stages come back in ascending sortOrder; a crop with no stages gives an empty list.
            return Global.navigationState.userDatabase.getCon().Query<CropDevelopmentStageDB>("select * from CropDevelopmentStageDB where cropID=? ORDER BY sortOrder", cropID);
        }

        /// <summary>
        /// Follows planting variety to crop variety to crop, then takes every stage of that crop.
        /// Unlike the other reads here, it catches any exception, logs the message if a logger is
        /// set, and returns null instead of a list, so callers must check for null.
        /// </summary>
        public static List<CropDevelopmentStageDB> getCropDevelopmentStagesByCropPlantingVarietyID(string cropPlantingVarietyID)
        {
            try
            {
                DatabaseWrapper dbconn = Global.navigationState.userDatabase.getCon();

                string query = "";
                query = "SELECT cds.* FROM CropDevelopmentStageDB cds ";
                query += " JOIN CropVarietyDB cv ON cv.cropID = cds.cropID";
                query += " JOIN CropPlantingVarietyDB cpv ON cpv.cropVarietyID = cv.cropVarietyID";
                query += " WHERE cpv.cropPlantingVarietyID = ?";
                query += " ORDER BY cds.sortorder";


                return dbconn.Query<CropDevelopmentStageDB>(query, cropPlantingVarietyID);
            }
            catch (Exception exc)
            {
                Global.Logger?.LogError("Exception in CropDevelopmentStageDB_Manager.getCropDevelopmentStagesByCropPlantingVarietyID(): " + exc.Message);
                return null;
            }

        }


        public static CropDB getCrop(this CropDevelopmentStageDB cropDevelopmentStage)
        {
            return CropDB_Manager.getCrop(cropDevelopmentStage.cropID);
        }

    
    }
}
