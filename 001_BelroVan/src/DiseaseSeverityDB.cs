/*
 * Defines a disease severity choice with a numeric sortOrder and an obsolete flag, keyed by a GUID
 * string.
 */
using SQLite;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using static System.Net.Mime.MediaTypeNames;

namespace BelroVan
{
    public class DiseaseSeverityDB
    {
        [PrimaryKey]
        public string diseaseSeverityID { get; set; } 
        public string severity { get; set; } 
        public long sortOrder { get; set; } 
        public bool obsolete { get; set; } 
        public string previousDateChanged { get; set; } 
        public string dateChanged { get; set; } 
        /// <summary>
        /// A new row starts with previousDateChanged "0", below any real tick count. Its
        /// dateChanged is the current UTC tick count written in invariant digits.
        /// </summary>
        public DiseaseSeverityDB()
        {
            // Initialize data fields
            diseaseSeverityID = Guid.NewGuid().ToString();
            severity = "";
            sortOrder = 0;
            obsolete = false;
            previousDateChanged = "0";
            dateChanged = (DateTime.UtcNow.Ticks).ToString(CultureInfo.InvariantCulture);
        }
    }
}
