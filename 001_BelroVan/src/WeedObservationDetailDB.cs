using System.Globalization;
using System;
using SQLite;

namespace BelroVan
{
	/// <summary>
	/// Data structure for weedobservationdetail
	/// </summary>
    public class WeedObservationDetailDB
    {
        /// <summary>
        /// Primary key for weedobservationdetail
        /// </summary>
        [PrimaryKey]      
        public string weedObservationDetailID { get; set; }
        /// <summary>
        /// Foreign key for WeedObservation
        /// </summary>
        public string weedObservationID { get; set; }
        /// <summary>
        /// Foreign key for Weed
        /// </summary>
        public string weedID { get; set; }
        /// <summary>
        /// Dropdown
        /// </summary>
        public string weedStage { get; set; }
        /// <summary>
        /// Free-text severity and distribution values, empty by default.
        /// </summary>
        public string severity { get; set; }
        public string distribution { get; set; }
        /// <summary>
        /// Set to the UTC time when the row is created.
        /// </summary>
        public DateTime dateCreated { get; set; }
        /// <summary>
        /// used for display from webservice
        /// </summary>
        public string weedName { get; set; }
        /// <summary>
        /// used for display from webservice
        /// </summary>
        public string weedType { get; set; }
        /// <summary>
        /// used for conflict resolution
        /// </summary>
        public string previousDateChanged { get; set; }
        /// <summary>
        /// used for conflict resolution
        /// </summary>
        public string dateChanged { get; set; }
        /// <summary>
        /// A new detail row gets a fresh GUID, empty-GUID links and the UTC creation time.
        /// </summary>
        public WeedObservationDetailDB()
        {
            weedObservationDetailID = Guid.NewGuid().ToString();
            weedObservationID = Guid.Empty.ToString();
            weedID = Guid.Empty.ToString();
            weedStage = "";
            severity = "";
            distribution = "";
            dateCreated = DateTime.UtcNow;
            weedName = "";
            weedType = "";
            previousDateChanged = "0";
            // The tick stamp uses invariant culture so it compares as a number.
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
