/*
 * Defines the SQLite row for a field-work entry in a field operation, keyed by
 * fieldOperationFieldWorkID and linked to its operation and work order field work, with a work
 * type, notes and sync change stamps.
 */
using Newtonsoft.Json.Linq;
using SQLite;
using System;
using System.Data.Common;
using System.Globalization;


namespace BelroVan
{
    public class FieldOperationFieldWorkDB
    {
        [PrimaryKey]
        public String fieldOperationFieldWorkID { get; set; }
        public String notes { get; set; }
        public String fieldOperationID { get; set; }
        public String fieldWorkOrderFieldWorkID { get; set; }
        public String fieldWorkType { get; set; }
        public String previousDateChanged { get; set; }
        public String dateChanged { get; set; }

        /// <summary>
        /// A new row gets a random GUID key, Guid.Empty text in both link columns, empty text
        /// fields and the current UTC tick count as dateChanged, with previousDateChanged at "0".
        /// </summary>
        public FieldOperationFieldWorkDB()
        {
            fieldOperationFieldWorkID = Guid.NewGuid().ToString();
            notes = "";
            fieldOperationID = Guid.Empty.ToString();
            fieldWorkOrderFieldWorkID = Guid.Empty.ToString();
            fieldWorkType = "";
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
