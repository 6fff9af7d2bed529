/*
 * Defines the SQLite row for a fertilizer applied in a field operation, keyed by
 * fieldOperationFertilizerID and linked to its operation, fertilizer and work order fertilizer,
 * with a rate, its unit, a sort order and sync change stamps.
 */
using SQLite;
using System;
using System.Data.Common;
using System.Globalization;

namespace BelroVan
{
    public class FieldOperationFertilizerDB
    {
        [PrimaryKey]
        public String fieldOperationFertilizerID { get; set; }
        public String fieldOperationID { get; set; }
        public String fertilizerID { get; set; }
        public String fieldWorkOrderFertilizerID { get; set; }
        public double rate { get; set; }
        public String rateUnit { get; set; }
        public long sortOrder { get; set; }
        public String previousDateChanged { get; set; }
        public String dateChanged { get; set; }

        public FieldOperationFertilizerDB()
        {
            fieldOperationFertilizerID = Guid.NewGuid().ToString();
            fieldOperationID = Guid.Empty.ToString();
            fertilizerID = Guid.Empty.ToString();
            rate = 0.0;
            rateUnit = "";
            fieldWorkOrderFertilizerID = Guid.Empty.ToString();
            // The creation time in ticks is the default sort order, so a row created one second
            // after another sorts 10,000,000 higher.
            sortOrder = DateTime.UtcNow.Ticks;
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
