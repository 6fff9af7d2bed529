using System.Globalization;
using System;
using SQLite;

namespace BelroVan
{
	/// <summary>
	/// Data structure for weeddistribution
	/// </summary>
    public class WeedDistributionDB
    {
        /// <summary>
        /// Primary key for weeddistribution
        /// </summary>
        [PrimaryKey]      
        public string weedDistributionID { get; set; }
        /// <summary>
        /// name
        /// </summary>
        public string distribution { get; set; }
        /// <summary>
        /// for sorting when displaying multi-options to users
        /// </summary>
        public long sortOrder { get; set; }
        /// <summary>
        /// flag indicating whether or not the record is obsolete
        /// </summary>
        public bool obsolete { get; set; }
        /// <summary>
        /// used for conflict resolution
        /// </summary>
        public string previousDateChanged { get; set; }
        /// <summary>
        /// used for conflict resolution
        /// </summary>
        public string dateChanged { get; set; }
        /// <summary>
        /// Defaults for a new distribution entry: fresh GUID, sort position 0, and a current UTC
        /// tick stamp.
        /// </summary>
        public WeedDistributionDB()
        {
            weedDistributionID = Guid.NewGuid().ToString();
            distribution = "";
            sortOrder = 0;
            obsolete = false;
            previousDateChanged = "0";
            // The tick stamp is written with invariant culture so it stays purely numeric.
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
