/*
 * Defines the local SQLite row for an equipment type: a primary-key ID, a name, a sort position,
 * an obsolete flag and version stamps.
 */
using System;
using System.Globalization;
using SQLite;

namespace BelroVan
{
    public class EquipmentTypeDB
    {
        [PrimaryKey]
        public string equipmentTypeID { get; set; }

        public string equipmentTypeName { get; set; }

        public long sortOrder { get; set; }

        public bool obsolete { get; set; }

        public string previousDateChanged { get; set; }

        public string dateChanged { get; set; }

        /// <summary>
        /// Defaults are a fresh GUID, an empty name, sort position 0, not obsolete,
        /// previousDateChanged "0" and dateChanged at the current UTC ticks.
        /// </summary>
        public EquipmentTypeDB()
        {
            this.equipmentTypeID = System.Guid.NewGuid().ToString();
            this.equipmentTypeName = "";
            this.sortOrder = 0;
            this.obsolete = false;
            this.previousDateChanged = "0";
            this.dateChanged = System.DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
