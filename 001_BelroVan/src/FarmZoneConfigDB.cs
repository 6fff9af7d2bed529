/*
 * SQLite row that links a farm to a zone configuration and carries an obsolete flag and two change
 * timestamps, which FarmZoneConfigDB_Sync overwrites with values from the server.
 */
using System;
using System.Globalization;
using System.Json;
using SQLite;

namespace BelroVan
{
	public class FarmZoneConfigDB
	{
        #region properties
        [PrimaryKey]
        public string farmZoneConfigID { get; set;}
        public string farmID { get; set;}
        public string zoneConfigID { get; set; }
        public bool obsolete { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        #endregion

        #region constructors

        public FarmZoneConfigDB()
        {
            //guids
            farmZoneConfigID = Guid.NewGuid().ToString();
            // Both links start as the empty-GUID string until a caller or the sync code fills
            // them.
            farmID = Guid.Empty.ToString();
            zoneConfigID = Guid.Empty.ToString();
            obsolete = false;

            //these are set by the sync process
            previousDateChanged = "0";
            // A new row is stamped with the current UTC tick count as invariant-culture text, and
            // previousDateChanged stays "0" until sync replaces both.
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
