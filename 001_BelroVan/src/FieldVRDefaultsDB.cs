/*
 * Holds the variable rate defaults for a field, keyed by the field's ID so each field has at most
 * one row. A row carries a map file reference, a prescription as JSON text with its format, and
 * the sync dates. New instances get empty GUID strings, empty text, previousDateChanged "0" and
 * the current UTC ticks.
 */
using System;

namespace BelroVan
{
    public class FieldVRDefaultsDB
    {
        [SQLite.PrimaryKey]
        public string fieldID { get; set; }
        public string mapFileReferenceID { get; set; }
        public string prescriptionJson { get; set; }
        public string prescriptionFormat { get; set; }

        //This is to support syncing
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public FieldVRDefaultsDB()
        {
            fieldID = Guid.Empty.ToString();
            mapFileReferenceID = Guid.Empty.ToString();
            prescriptionJson = "";
            prescriptionFormat = "";
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
