/*
 * Defines the local SQLite row that links a farmID to a contactID. It holds one flag per role, a
 * whole-farm permission flag, an obsolete flag and version stamps.
 */
using System;
using System.Globalization;
using SQLite;

namespace BelroVan
{
    public class FarmContactDB
    {
        /// <summary>
        /// Primary key. The sync code removes an existing row with this ID before inserting its
        /// replacement.
        /// </summary>
        [PrimaryKey]
        public string farmContactID { get; set; }

        public string farmID { get; set; }

        public string contactID { get; set; }

        public bool isConsultant { get; set; }

        public bool isFarmer { get; set; }

        public bool isSprayOperator { get; set; }

        public bool isHarvester { get; set; }

        public bool isVariableRateOperator { get; set; }

        public bool wholeFarmPermission { get; set; }

        public bool isSeederOperator { get; set; }

        public bool isSoilTestOperator { get; set; }

        public bool isFieldOperator { get; set; }

        public bool isFertilizerOperator { get; set; }

        public bool isFieldScoutingOperator { get; set; }

        public bool obsolete { get; set; }

        public string previousDateChanged { get; set; }

        public string dateChanged { get; set; }

        /// <summary>
        /// A new link gets a fresh GUID, Guid.Empty text for farmID and contactID, and every role
        /// and permission flag false. previousDateChanged starts at "0" and dateChanged at the
        /// current UTC ticks.
        /// </summary>
        public FarmContactDB()
        {
            this.farmContactID = System.Guid.NewGuid().ToString();
            this.farmID = Guid.Empty.ToString();
            this.contactID = Guid.Empty.ToString();
            this.isConsultant = false;
            this.isFarmer = false;
            this.isSprayOperator = false;
            this.isHarvester = false;
            this.isVariableRateOperator = false;
            this.wholeFarmPermission = false;
            this.isSeederOperator = false;
            this.isSoilTestOperator = false;
            this.isFieldOperator = false;
            this.isFertilizerOperator = false;
            this.isFieldScoutingOperator = false;
            this.obsolete = false;
            this.previousDateChanged = "0";
            this.dateChanged = System.DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }

    }
}
