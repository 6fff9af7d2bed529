/*
 * Defines the local SQLite row for an equipment maintenance entry, with constructor defaults that
 * make a new instance ready to insert.
 */
using System;
using System.Globalization;
using SQLite;

namespace BelroVan
{
    public class EquipmentMaintenanceDB
    {
        /// <summary>
        /// PrimaryKey makes this ID unique in the table, so the sync code deletes any existing row
        /// before inserting one with the same ID.
        /// </summary>
        [PrimaryKey]
        public string equipmentMaintenanceID { get; set; }

        public string equipmentID { get; set; }

        public string maintenanceType { get; set; }

        public DateTime dateFrom { get; set; }

        public DateTime dateTo { get; set; }

        public string description { get; set; }

        public string notes { get; set; }

        public double cost { get; set; }

        public string performedBy { get; set; }

        public string farmContactID { get; set; }

        public double cost2 { get; set; }

        public double cost3 { get; set; }

        public string vendor { get; set; }

        public string equipmentWorkOrderID { get; set; }

        public double tax1 { get; set; }

        public double tax2 { get; set; }

        public double partsCost { get; set; }

        public double labourCost { get; set; }

        public string previousDateChanged { get; set; }

        public string dateChanged { get; set; }

        /// <summary>
        /// A new record gets a fresh GUID, empty text, zero amounts, and Guid.Empty text for its
        /// equipment, contact and work-order references. previousDateChanged starts at "0" and
        /// dateChanged at the current UTC ticks, so a record created locally carries a version
        /// stamp before its first upload.
        /// </summary>
        public EquipmentMaintenanceDB()
        {
            this.equipmentMaintenanceID = System.Guid.NewGuid().ToString();
            this.equipmentID = Guid.Empty.ToString();
            this.maintenanceType = "";
            this.dateFrom = DateTime.UtcNow;
            this.dateTo = DateTime.UtcNow;
            this.description = "";
            this.notes = "";
            this.cost = 0;
            this.performedBy = "";
            this.farmContactID = Guid.Empty.ToString();
            this.cost2 = 0;
            this.cost3 = 0;
            this.vendor = "";
            this.equipmentWorkOrderID = Guid.Empty.ToString();
            this.tax1 = 0;
            this.tax2 = 0;
            this.partsCost = 0;
            this.labourCost = 0;
            this.previousDateChanged = "0";
            this.dateChanged = System.DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
