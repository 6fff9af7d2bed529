/*
 * SQLite table row for one part category: display text, a sortOrder position and an obsolete flag.
 * The constructor fills a fresh GUID key, an empty category, order 0, not obsolete,
 * previousDateChanged "0" and the current UTC ticks as dateChanged.
 */
using System;
using System.Globalization;
using SQLite;

namespace BelroVan
{
    public class PartCategoryDB
    {
        [PrimaryKey]
        public String partCategoryID { get; set; }
        public String category { get; set; }
        public long sortOrder { get; set; }
        public bool obsolete { get; set; }

        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public PartCategoryDB()
        {
            partCategoryID = Guid.NewGuid().ToString();
            category = "";
            sortOrder = 0;
            obsolete = false;

            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }


    }
}
