/*
 * Local SQLite row for one field work entry of a work order, keyed by a GUID string. A new
 * instance gets a fresh ID, an empty-GUID parent, empty text, a previous stamp of "0" meaning no
 * earlier version, and the current UTC tick count as its change stamp.
 */
using System;
using SQLite;
using System.Globalization;
using System.Json;
using System.Net.Http;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    public class FieldWorkOrderFieldWorkDB
    {
        [PrimaryKey]
        public string fieldWorkOrderFieldWorkID { get; set; }
        public string notes { get; set; }
        public string fieldWorkOrderID { get; set; }
        public string fieldWorkType { get; set; }
        public string description { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public FieldWorkOrderFieldWorkDB()
        {
            fieldWorkOrderFieldWorkID = Guid.NewGuid().ToString();
            notes = "";
            fieldWorkOrderID = Guid.Empty.ToString();
            fieldWorkType = "";
            description = "";
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
