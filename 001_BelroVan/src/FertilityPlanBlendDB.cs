/*
 * Local SQLite row tying a blend to a fertility plan, with a sort order, a revision counter and a
 * deleted flag, plus fertilizerID and applicationPeriod, which sync reads only from version 2
 * server objects.
 */
using System;
using SQLite;

namespace BelroVan
{
	public class FertilityPlanBlendDB
	{
        #region properties
        [PrimaryKey]
        public string fertilityPlanBlendID {  get; set; }

        public long revisionID {  get; set; }

        public bool deleted {  get; set; }
        public string fertilityPlanID {  get; set; }
        public string blendID {  get; set; }
        public long sortOrder {  get; set; }

        /*
            Version 2
         */

        public string fertilizerID { get; set; }
        public string applicationPeriod { get; set; }
        #endregion

        #region constructors

        /// <summary>
        /// Every ID, the two links included, starts as a new random GUID rather than the empty
        /// GUID, so a caller has to set fertilityPlanID, blendID and fertilizerID before the row
        /// points at real records.
        /// </summary>
        public FertilityPlanBlendDB()
        {
            fertilityPlanBlendID = Guid.NewGuid().ToString();
            fertilityPlanID = Guid.NewGuid().ToString();
            blendID = Guid.NewGuid().ToString();
            sortOrder = 0;

            fertilizerID = Guid.NewGuid().ToString();
            applicationPeriod = "";

            deleted = false;
            revisionID = 0;
        }
        #endregion
    }
}
