/*
 * Local SQLite row for one herbicide product line of a field work order, keyed by a GUID string
 * and linked to its parent work order and herbicide by ID. A new instance starts with empty-GUID
 * links, zero rate and quantity, empty text fields, a previous stamp of "0" meaning no earlier
 * version, and the current UTC tick count as both its sort order and its change stamp.
 */
using System;
using SQLite;
using System.Globalization;
using System.Json;
using System.Net.Http;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    public class FieldWorkOrderProductDB
    {

        [PrimaryKey]
        public string fieldWorkOrderProductID { get; set; }
        public string fieldWorkOrderID { get; set; }
        public string herbicideID { get; set; }
        public string herbicide { get; set; }
        public double rate { get; set; }
        public string rateType { get; set; }
        public string notes { get; set; }
        public double totalQuantityOfProduct { get; set; }
        public string totalQuantityUnit { get; set; }
        public string hoursRainfast { get; set; }
        public string herbicideGroup { get; set; }
        /// <summary>
        /// This defaults to the creation time in ticks, so with no explicit value, lines added
        /// later sort after earlier ones.
        /// </summary>
        public long sortOrder { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public FieldWorkOrderProductDB()
        {
            fieldWorkOrderProductID = Guid.NewGuid().ToString();
            fieldWorkOrderID = Guid.Empty.ToString();
            herbicideID = Guid.Empty.ToString();
            herbicide = "";
            rate = 0;
            rateType = "";
            notes = "";
            totalQuantityOfProduct = 0;
            totalQuantityUnit = "";
            hoursRainfast = "";
            herbicideGroup = "";
            sortOrder = DateTime.UtcNow.Ticks;
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
