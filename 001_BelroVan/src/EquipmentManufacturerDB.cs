/*
 * Defines the local SQLite row for an equipment manufacturer entry, which its constructor fills
 * with defaults.
 */
using System;
using System.Globalization;
using SQLite;

namespace BelroVan
{
    public class EquipmentManufacturerDB
    {
        [PrimaryKey]
        public string equipmentManufacturerID { get; set; }

        public string manufacturer { get; set; }

        public string category { get; set; }

        public long sortOrder { get; set; }

        public bool obsolete { get; set; }

        public string previousDateChanged { get; set; }

        public string dateChanged { get; set; }

        /// <summary>
        /// A new entry gets a fresh GUID key, empty text, sort position 0, obsolete set to false,
        /// previousDateChanged "0" and dateChanged set to the current UTC ticks.
        /// </summary>
        public EquipmentManufacturerDB()
        {
            this.equipmentManufacturerID = System.Guid.NewGuid().ToString();
            this.manufacturer = "";
            this.category = "";
            this.sortOrder = 0;
            this.obsolete = false;
            this.previousDateChanged = "0";
            this.dateChanged = System.DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
