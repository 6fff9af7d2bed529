/*
 * Holds one blend line of a field work order: the blend, its application rate and total quantity
 * with their units, a sort order and the sync dates. A new line gets a fresh GUID ID, empty GUID
 * links, zero amounts and empty units.
 */
using System;

namespace BelroVan
{
    public class FieldWorkOrderBlendDB
    {
        [SQLite.PrimaryKey]
        public string fieldWorkOrderBlendID { get; set; }
        public string fieldWorkOrderID { get; set; }
        public string blendID { get; set; }
        public double rate { get; set; }
        public string rateUnit { get; set; }
        public double totalQuantityOfProduct { get; set; }
        public string totalQuantityUnit { get; set; }
        public long sortOrder { get; set; }

        //This is to support syncing
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public FieldWorkOrderBlendDB()
        {
            fieldWorkOrderBlendID = Guid.NewGuid().ToString();
            fieldWorkOrderID = Guid.Empty.ToString();
            blendID = Guid.Empty.ToString();
            rate = 0;
            rateUnit = "";
            totalQuantityOfProduct = 0;
            totalQuantityUnit = "";

            // The creation tick count serves as sortOrder, so later-created lines sort after
            // earlier ones; a line made one second later is 10,000,000 higher.
            sortOrder = DateTime.UtcNow.Ticks;

            previousDateChanged = "0";//Do not sync until a valid date changed has been set
            dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);

        }
    }
}
