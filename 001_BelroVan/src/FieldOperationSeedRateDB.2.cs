/*
 * Holds one seed rate row of a field operation, keyed by a string GUID, with links to its
 * operation, its work order seed rate and its crop variety, plus the two sync dates. A new
 * instance gets a fresh ID, empty GUID strings for its links, a zero rate and a dateChanged of the
 * current UTC ticks.
 */
using System;

namespace BelroVan
{
    public class FieldOperationSeedRateDB
    {
        [SQLite.PrimaryKey]
        public string fieldOperationSeedRateID { get; set; }
        public string fieldOperationID { get; set; }
        public string fieldWorkOrderSeedRateID { get; set; }
        public double rate { get; set; }
        public string rateUnit { get; set; }
        public string cropVarietyID { get; set; }
        public string cropVarietyName { get; set; }
        public string cropPlantingVarietyID { get; set; }

        //This is to support syncing
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public FieldOperationSeedRateDB()
        {
            fieldOperationSeedRateID = Guid.NewGuid().ToString();
            fieldOperationID = Guid.Empty.ToString();
            fieldWorkOrderSeedRateID = Guid.Empty.ToString();
            rate = 0;
            rateUnit = "";
            cropVarietyID = Guid.Empty.ToString();
            cropVarietyName = "";
            cropPlantingVarietyID = Guid.Empty.ToString();

            previousDateChanged = "0";//Do not sync until a valid date changed has been set
            dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
