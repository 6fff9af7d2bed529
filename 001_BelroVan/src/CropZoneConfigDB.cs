/*
 * Defines the local SQLite row that links a crop to a zone config, keyed by cropZoneConfigID, with
 * an obsolete flag and the two change stamps used by sync.
 */
using SQLite;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using static System.Net.Mime.MediaTypeNames;

namespace BelroVan
{
    public class CropZoneConfigDB
    {
        [PrimaryKey]
        public string cropZoneConfigID { get; set; } 
        public string cropID { get; set; } 
        public string zoneConfigID { get; set; } 
        public bool obsolete { get; set; } 
        public string previousDateChanged { get; set; } 
        public string dateChanged { get; set; } 
        /// <summary>
        /// A new row gets a fresh GUID key. dateChanged is the current UTC time in 100-nanosecond
        /// ticks, written as invariant digits, so later changes give larger numbers.
        /// previousDateChanged starts at "0", below any real tick count.
        /// </summary>
        public CropZoneConfigDB()
        {
            // Initialize data fields
            cropZoneConfigID = Guid.NewGuid().ToString();
            cropID = Guid.Empty.ToString();
            zoneConfigID = Guid.Empty.ToString();
            obsolete = false;
            previousDateChanged = "0";
            dateChanged = (DateTime.UtcNow.Ticks).ToString(CultureInfo.InvariantCulture);
        }
    }
}
