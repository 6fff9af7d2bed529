/*
 * Local SQLite row for one blend applied to a crop planting in a fertility plan. It holds the rate
 * and total product quantity, each with its unit text, and a sort order. It also holds the version
 * 2 fields fertilizerID and applicationPeriod, plus a revision counter and a deleted flag.
 */
using System;
using SQLite;

namespace BelroVan
{
	public class FertilityPlanCropPlantingBlendDB
	{
        #region properties
        [PrimaryKey]
        public string fertilityPlanCropPlantingBlendID {  get; set; }

        public string fertilityPlanCropPlantingID {  get; set; }
        public string blendID {  get; set; }
        public double rate {  get; set; }
        public string rateUnit {  get; set; }
        public double totalQuantityOfProduct {  get; set; }
        public string totalQuantityUnit {  get; set; }
        public long sortOrder {  get; set; }

        /*
        version 2
        */

        public string fertilizerID { get; set; }
        public string applicationPeriod { get; set; }

        /// <summary>
        /// FertilityPlanCropPlantingBlendDB_Sync neither reads nor sends revisionID or deleted, so
        /// on rows created by sync they keep the constructor values.
        /// </summary>
        public long revisionID { get; set;}

        public bool deleted { get; set;}

        #endregion

        #region constructors

        /// <summary>
        /// Numbers start at 0 and unit text at "", while every ID, the links included, starts as a
        /// new random GUID that a caller has to replace to point at real records.
        /// </summary>
        public FertilityPlanCropPlantingBlendDB()
        {
            fertilityPlanCropPlantingBlendID = Guid.NewGuid().ToString();
            fertilityPlanCropPlantingID = Guid.NewGuid().ToString();
            blendID = Guid.NewGuid().ToString();
            rate = 0;
            rateUnit = "";
            totalQuantityOfProduct = 0;
            totalQuantityUnit = "";
            sortOrder = 0;

            fertilizerID = Guid.NewGuid().ToString();
            applicationPeriod = "";

            revisionID = 0;
            deleted = false;
        }
        #endregion
    }
}
