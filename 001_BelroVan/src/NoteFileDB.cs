/*
 * SQLite table row that links a note to a file reference and a GPS location, keyed by noteFileID.
 * A new instance gets a fresh random GUID for every ID, plus change stamps.
 */
using System;
using System.Globalization;
using SQLite;

namespace BelroVan
{
    public class NoteFileDB
    {
        [PrimaryKey, Indexed]
        public string noteFileID { get; set; }

        public string noteID { get; set; }
        public string fileReferenceID { get; set; }
        public string gpsLocationID { get; set; }

        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public NoteFileDB()
        {
            noteFileID = Guid.NewGuid().ToString();
            noteID = Guid.NewGuid().ToString();
            fileReferenceID = Guid.NewGuid().ToString();
            gpsLocationID = Guid.NewGuid().ToString();

            // "0" marks a row with no earlier change. dateChanged holds UTC ticks as
            // invariant-culture digits, the same text that toJsonObject sends unchanged.
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }

}
