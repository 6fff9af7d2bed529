/*
 * Local SQLite row for one seed rate line of a field work order, keyed by a GUID string and linked
 * to a crop planting variety and a crop variety by ID. A new instance gets a fresh ID, empty-GUID
 * links, zero rate and total, empty unit and name text, a previous stamp of "0" meaning no earlier
 * version, and the current UTC tick count, formatted with the invariant culture, as its change
 * stamp.
 */
using System;
using SQLite;
using System.Globalization;

namespace BelroVan
{
    public class FieldWorkOrderSeedRateDB
    {
        [PrimaryKey]
        public string fieldWorkOrderSeedRateID { get; set; }
        public string fieldWorkOrderID { get; set; }
        public string cropPlantingVarietyID { get; set; }
        public double rate { get; set; }
        public string rateUnit { get; set; }
        public double totalRequired { get; set; }
        public string totalRequiredUnit { get; set; }
        public string cropVarietyID { get; set; }
        public string cropVarietyName { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public FieldWorkOrderSeedRateDB()
        {
            fieldWorkOrderSeedRateID = Guid.NewGuid().ToString();
            fieldWorkOrderID = Guid.Empty.ToString();
            cropPlantingVarietyID = Guid.Empty.ToString();
            rate = 0;
            rateUnit = "";
            totalRequired = 0;
            totalRequiredUnit = "";
            cropVarietyID = Guid.Empty.ToString();
            cropVarietyName = "";
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
