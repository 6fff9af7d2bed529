/*
 * SQLite table row for one rating choice: display text, a sortOrder position and an obsolete flag.
 * The constructor fills a fresh GUID key, empty text, order 0, not obsolete, previousDateChanged
 * "0" and the current UTC ticks as dateChanged.
 */
using System;
using System.Globalization;
using SQLite;

namespace BelroVan
{

    public class OverallRatingDB
    {
        [PrimaryKey]
        public String overallRatingID { get; set; }
        public String rating { get; set; }
        public long sortOrder { get; set; }
        public bool obsolete { get; set; }

        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public OverallRatingDB()
        {
            overallRatingID = Guid.NewGuid().ToString();
            rating = "";
            sortOrder = 0;
            obsolete = false;

            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
