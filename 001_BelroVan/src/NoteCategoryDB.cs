/*
 * Defines the SQLite row for a note category, keyed by a GUID string and filled from server
 * versions by NoteCategoryDB_Sync. A new category gets sortOrder set to the current UTC ticks, so
 * a later-created category gets a larger value. dateChanged starts as a UTC tick string and
 * previousDateChanged starts as "0".
 */
using System;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using System.Globalization;

namespace BelroVan
{
	public class NoteCategoryDB
	{
        [PrimaryKey, Indexed]
         public string noteCategoryID { set; get; }
        public string noteCategoryName { set; get; }
        public int noteType { set; get; }
        public bool obsolete { set; get; }
        public long sortOrder { set; get; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public NoteCategoryDB()
        {
            noteCategoryID = Guid.NewGuid().ToString();
            noteCategoryName = "";
            noteType = 0;
            obsolete = false;
            sortOrder = DateTime.UtcNow.Ticks;
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
