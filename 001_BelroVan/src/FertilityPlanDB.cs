/*
 * Local SQLite row for a fertility plan: its farm and contact links, title, description, crop year
 * and creation time, plus a deleted flag and a revision counter.
 */
using System;
using SQLite;

namespace BelroVan
{
	public class FertilityPlanDB
	{
        #region properties
        [PrimaryKey]
        public string fertilityPlanID {  get; set; }
        public string farmID {  get; set; }
        public string farmContactID {  get; set; }
        public string description {  get; set; }
        public int cropYear {  get; set; }
        public DateTime dateCreated {  get; set; }
        public string fertilityPlanTitle {  get; set; }
        public bool deleted {  get; set; }
        public long revisionID {  get; set; }

        #endregion

        #region constructors

        public FertilityPlanDB()
        {
            fertilityPlanID = Guid.NewGuid().ToString();
            // Both links start as the empty-GUID string until the caller or sync fills them.
            farmID = Guid.Empty.ToString();
            farmContactID = Guid.Empty.ToString();
            description = "";
            // The crop year comes from the local clock's year, while dateCreated is stored in UTC,
            // so near New Year the two can fall in different years.
            cropYear = DateTime.Now.Year;
            dateCreated = DateTime.UtcNow;
            fertilityPlanTitle = "";
            deleted = false;
            revisionID = 0;
        }
        #endregion
    }
}
