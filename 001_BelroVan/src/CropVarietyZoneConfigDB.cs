/*
 * Defines a local SQLite row that pairs a crop variety ID with a zone config ID, with an obsolete
 * flag and change stamps. No sync code for it is defined here.
 */
using System;
using SQLite;
using System.Globalization;

namespace BelroVan
{
    public class CropVarietyZoneConfigDB
    {
        [PrimaryKey]
        public string cropVarietyZoneConfigID { get; set; }
        public string cropVarietyID { get; set; }
        public string zoneConfigID { get; set; }
        public Boolean obsolete { get; set; }

        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        /// <summary>
        /// A new row starts with a fresh GUID key, empty-GUID references, previousDateChanged "0"
        /// and the current UTC tick count as dateChanged.
        /// </summary>
        public CropVarietyZoneConfigDB()
        {
            cropVarietyZoneConfigID = System.Guid.NewGuid().ToString();
            cropVarietyID = System.Guid.Empty.ToString();
            zoneConfigID = System.Guid.Empty.ToString();
            obsolete = false;

            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }

    }
}
