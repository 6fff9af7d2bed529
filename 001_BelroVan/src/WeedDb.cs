using System.Globalization;
using System;
using SQLite;

namespace BelroVan
{
	/// <summary>
	/// Data structure for weed
	/// </summary>
    public class WeedDB
    {
        /// <summary>
        /// Primary key for weed
        /// </summary>
        [PrimaryKey]      
        public string weedID { get; set; }
        /// <summary>
        /// Foreign key for WeedType
        /// </summary>
        public string weedTypeID { get; set; }
        /// <summary>
        /// name
        /// </summary>
        public string weedName { get; set; }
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
        /// Dropsdown selection field, used for filtering weeds by country.
        /// </summary>
        public string country { get; set; }
        /// <summary>
        /// A new weed gets a fresh GUID, an empty-GUID type and a current UTC tick stamp.
        /// PreviousDateChanged is "0" until the first sync.
        /// </summary>
        public WeedDB()
        {
            weedID = Guid.NewGuid().ToString();
            weedTypeID = Guid.Empty.ToString();
            weedName = "";
            obsolete = false;
            previousDateChanged = "0";
            // Invariant culture keeps the tick string free of locale formatting so it can be
            // compared as a number.
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            country = "";
        }
    }
}
