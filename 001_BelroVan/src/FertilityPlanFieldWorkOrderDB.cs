/*
 * Local SQLite row linking a field work order to a fertility plan, with a sort order, a revision
 * counter and a deleted flag.
 */
using System;
using SQLite;

namespace BelroVan
{
    public class FertilityPlanFieldWorkOrderDB
    {
        #region properties
        [PrimaryKey]
        public string fertilityPlanFieldWorkOrderID {  get; set; }

        public long revisionID {  get; set; }

        public bool deleted {  get; set; }
        public string fertilityPlanID {  get; set; }
        public string fieldWorkOrderID {  get; set; }
        public long sortOrder {  get; set; }

        #endregion

        #region constructors
        /// <summary>
        /// Every ID, the two links included, starts as a new random GUID, while revisionID starts
        /// at 0 and deleted at false; callers have to set the links before the row points at real
        /// records.
        /// </summary>
        public FertilityPlanFieldWorkOrderDB()
        {
            fertilityPlanFieldWorkOrderID = Guid.NewGuid().ToString();
            revisionID = 0;
            deleted = false;
            fertilityPlanID = Guid.NewGuid().ToString();
            fieldWorkOrderID = Guid.NewGuid().ToString();
            sortOrder = 0;
        }
        #endregion
    }
}
