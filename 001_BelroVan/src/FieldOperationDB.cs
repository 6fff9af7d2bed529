/*
 * Defines the SQLite row for a field operation, keyed by fieldOperationID, with links to a crop
 * planting, work order, farm contact, field and field region, plus acreage, start and end times,
 * and the change stamps that sync reads and writes.
 */
using SQLite;

using System;
using System.Data.Common;
using System.Globalization;

namespace BelroVan
{
    public class FieldOperationDB
    {
        [PrimaryKey]
        public String fieldOperationID { get; set; }
        public String cropPlantingID { get; set; }
        public String notes { get; set; }
        public String fieldWorkOrderID { get; set; }
        public Double acres { get; set; }
        public DateTime startTimeStamp { get; set; }
        public DateTime endTimeStamp { get; set; }
        public String farmContactID { get; set; }
        public String fieldID { get; set; }
        public String fieldRegionID { get; set; }
        public String previousDateChanged { get; set; }
        public String dateChanged { get; set; }

        /// <summary>
        /// A new row gets a random GUID key, Guid.Empty text in every link column, the current UTC
        /// time as both start and end, and the current tick count as dateChanged, with
        /// previousDateChanged at "0". The sync code overwrites every one of these when it builds a
        /// row from a server message.
        /// </summary>
        public FieldOperationDB()
        {
            fieldOperationID = Guid.NewGuid().ToString();
            cropPlantingID = Guid.Empty.ToString();
            notes = "";
            fieldWorkOrderID = Guid.Empty.ToString();
            acres = 0.0;
            startTimeStamp = DateTime.UtcNow;
            endTimeStamp = DateTime.UtcNow;
            farmContactID = Guid.Empty.ToString();
            fieldID = Guid.Empty.ToString();
            fieldRegionID = Guid.Empty.ToString();
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
