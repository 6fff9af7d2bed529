/*
 * SQLite row linking a user to a note, with a viewed flag and time and two sync stamps. The
 * constructor gives a new GUID key, empty-GUID user and note IDs, "0" as the previous stamp, and
 * the current UTC ticks as dateChanged.
 */
using System;
using System.Globalization;
using System.Json;
using Newtonsoft.Json.Linq;
using SQLite;


namespace BelroVan
{


    public class UserNoteDB
    {

        [PrimaryKey, Indexed]
		public string userNoteID { get; set; }
		public string userID { get; set; }
		public string noteID { get; set; }
		public bool viewed { get; set; }
		public DateTime dateViewed { get; set; }

		public string previousDateChanged { get; set; }

		public string dateChanged { get; set; }

		public UserNoteDB()
        {
            userNoteID = Guid.NewGuid().ToString();
            userID = Guid.Empty.ToString();
            noteID = Guid.Empty.ToString();
            viewed = false;
            dateViewed = DateTime.UtcNow;
			previousDateChanged = "0";
			// Invariant-culture ticks give a plain digit string, matching the format the sync
			// envelopes carry.
			dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);

		}


    }
}
