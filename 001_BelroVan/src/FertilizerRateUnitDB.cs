/*
 * Describes one fertilizer rate unit as a SQLite row, made of its unit, the unitOf and unitPer
 * parts and a sort position. New rows get a fresh ID and time-based stamps.
 */
using SQLite;
using System;
using System.Globalization;
namespace BelroVan
{
    public class FertilizerRateUnitDB
    {
        [PrimaryKey]
        public String fertilizerRateUnitID { get; set; }
        public String unitOf { get; set; }
        public String unitPer { get; set; }
        public String unit { get; set; }
        public long sortOrder { get; set; }
        public String previousDateChanged { get; set; }
        public String dateChanged { get; set; }

        public FertilizerRateUnitDB()
        {
            fertilizerRateUnitID = Guid.NewGuid().ToString();
            unitOf = "";
            unitPer = "";
            unit = "";
            // The sort order defaults to the creation time in UTC ticks, so a row made later on
            // this device sorts after earlier ones.
            sortOrder = DateTime.UtcNow.Ticks;
            // "0" marks a row with no earlier change. dateChanged holds the creation tick count as
            // invariant text.
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
