/*
 * Defines the SQLite row for a harvest entry in a field operation, keyed by
 * fieldOperationHarvestID and linked to its operation and work order harvest, with a harvest
 * operation type, notes and sync change stamps.
 */
using Newtonsoft.Json.Linq;
using SQLite;
using System;
using System.Data.Common;
using System.Globalization;

namespace BelroVan
{
    public class FieldOperationHarvestDB
    {
        [PrimaryKey]
        public String fieldOperationHarvestID { get; set; }
        public String notes { get; set; }
        public String fieldOperationID { get; set; }
        public String harvestOperationType { get; set; }
        public String fieldWorkOrderHarvestID { get; set; }
        public String previousDateChanged { get; set; }
        public String dateChanged { get; set; }

        /// <summary>
        /// A new row gets a random GUID key, Guid.Empty text in both link columns, empty text
        /// fields and the current UTC tick count as dateChanged, with previousDateChanged at "0".
        /// </summary>
        public FieldOperationHarvestDB()
        {
            fieldOperationHarvestID = Guid.NewGuid().ToString();
            notes = "";
            fieldOperationID = Guid.Empty.ToString();
            harvestOperationType = "";
            fieldWorkOrderHarvestID = Guid.Empty.ToString();
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
