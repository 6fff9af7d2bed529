/*
 * Table row for one fertilizer entry on a work order, keyed by its own GUID. It links to the work
 * order and the fertilizer by their IDs and holds rate, total quantity, sort order and change
 * stamps.
 */
using System;
using SQLite;
using Newtonsoft.Json;
using System.Json;
using System.Globalization;

namespace BelroVan
{
    public class FieldWorkOrderFertilizerDB
    {
        /// <summary>
        /// The primary key is a string GUID; the constructor fills it.
        /// </summary>
        [PrimaryKey]
        public string fieldWorkOrderFertilizerID { get; set; }
        public string fieldWorkOrderID { get; set; }
        public string fertilizerID { get; set; }
        public double rate { get; set; }
        public string rateUnit { get; set; }
        public double totalQuantityOfProduct { get; set; }
        public string totalQuantityUnit { get; set; }
        public long sortOrder { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public FieldWorkOrderFertilizerDB()
        {
            fieldWorkOrderFertilizerID = Guid.NewGuid().ToString();
            // Both link IDs start as the all-zero GUID string; callers must assign real IDs.
            Guid guid = Guid.Empty;
            fieldWorkOrderID = guid.ToString();
            guid = Guid.Empty;
            fertilizerID = guid.ToString();
            rate = 0;
            rateUnit = "";
            totalQuantityOfProduct = 0;
            totalQuantityUnit = "";
            // sortOrder is the creation tick count, so entries created later sort later.
            sortOrder = DateTime.UtcNow.Ticks;
            // The change stamps follow the tick-string form used by FieldWorkOrderDB sync, with
            // "0" as the previous stamp of a new row.
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
