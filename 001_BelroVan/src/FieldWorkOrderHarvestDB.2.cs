/*
 * Local SQLite row for one harvest operation of a field work order, keyed by a GUID string. A new
 * instance starts with a fresh ID, an empty-GUID parent work order, empty text fields, a previous
 * stamp of "0" meaning no earlier version, and the current UTC tick count as its change stamp.
 */
using System;
using SQLite;
using System.Globalization;
using System.Json;
using System.Net.Http;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    public class FieldWorkOrderHarvestDB
    {
        [PrimaryKey]
        public string fieldWorkOrderHarvestID { get; set; }
        public string notes { get; set; }
        public string fieldWorkOrderID { get; set; }
        public string harvestOperationType { get; set; }
        public string description { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public FieldWorkOrderHarvestDB()
        {
            fieldWorkOrderHarvestID = Guid.NewGuid().ToString();
            notes = "";
            fieldWorkOrderID = Guid.Empty.ToString();
            harvestOperationType = "";
            description = "";
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
