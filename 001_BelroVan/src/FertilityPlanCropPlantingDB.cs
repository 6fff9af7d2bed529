/*
 * Local SQLite row linking a crop planting to a fertility plan with a sort order.
 */
using System;
using SQLite;

namespace BelroVan
{
	public class FertilityPlanCropPlantingDB
	{
        #region properties
        [PrimaryKey]
        public string fertilityPlanCropPlantingID {  get; set; }
        public string fertilityPlanID {  get; set; }
        public string cropPlantingID {  get; set; }
        public long sortOrder {  get; set; }

        #endregion

        #region constructors

        /// <summary>
        /// All three IDs start as new random GUIDs, so both links have to be set before the row
        /// refers to real records.
        /// </summary>
        public FertilityPlanCropPlantingDB()
        {
            fertilityPlanCropPlantingID = Guid.NewGuid().ToString();
            fertilityPlanID = Guid.NewGuid().ToString();
            cropPlantingID = Guid.NewGuid().ToString();
            sortOrder = 0;
        }
        #endregion
    }
}
