/*
 * Describes a map attached to a field as a SQLite row. It links a fieldID to a fileReferenceID,
 * with notes, a creation time and the usual sync change stamps.
 */
using SQLite;
using System;
using System.Globalization;

namespace BelroVan
{
    public class FieldMapDB
    {
        [PrimaryKey]
        public String fieldMapID { get; set; }
        public String fieldID { get; set; }
        public String fileReferenceID { get; set; }
        public String notes { get; set; }
        /// <summary>
        /// dateCreated is a real DateTime, unlike the tick-string change stamps. The constructor
        /// sets it to the current UTC time.
        /// </summary>
        public DateTime dateCreated { get; set; }

        public String previousDateChanged { get; set; }
        public String dateChanged { get; set; }

        public FieldMapDB()
        {
            fieldMapID = Guid.NewGuid().ToString();
            fieldID = Guid.Empty.ToString();
            fileReferenceID = Guid.Empty.ToString();
            notes = "";
            dateCreated = DateTime.UtcNow;
            previousDateChanged = "0";
            dateChanged = System.DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }

    }
}
