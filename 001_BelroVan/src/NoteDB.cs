/*
 * Defines the SQLite row for a note, keyed by a GUID string and linked by text IDs to a farm
 * contact, GPS location, parent row and company; those IDs start as Guid.Empty. dateCreated is a
 * UTC DateTime, while the change stamps are UTC tick counts held as text, starting at the current
 * time and "0".
 */
using System;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using System.Globalization;

namespace BelroVan
{
    public class NoteDB
    {	
        [PrimaryKey, Indexed]
         public string noteID { set; get; }

        public string noteCategory { set; get; }
        public string noteText { set; get; }
        public DateTime dateCreated { set; get; }
        public string farmContactID { set; get; }
        public int noteType { set; get; }
        public string GPSLocationID { set; get; }
        public string parentRowID { set; get; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }
        public string CompanyID { set; get; }

        public NoteDB()
        {
            noteID = Guid.NewGuid().ToString();
            noteCategory = "";
            noteText = "";
            dateCreated = DateTime.UtcNow;
            farmContactID = Guid.Empty.ToString();
            noteType = 0;
            GPSLocationID = Guid.Empty.ToString();
            parentRowID = Guid.Empty.ToString();
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            CompanyID = Guid.Empty.ToString();
        }
    }
}
