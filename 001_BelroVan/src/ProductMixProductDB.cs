/*
 * Holds one product line within a product mix, linked through productMixID. Each line has a
 * herbicide reference, a rate with its rate type, notes, rainfast hours, herbicide group, a sort
 * order and a change-stamp pair.
 */
using SQLite;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System;
using System.Json;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
    public class ProductMixProductDB
    {
        [PrimaryKey]
        public string productMixProductID { get; set; }
        public string productMixID { get; set; }
        public string herbicideID { get; set; }
        public string herbicide { get; set; }
        public double rate { get; set; }
        public string rateType { get; set; }
        public string notes { get; set; }
        public string hoursRainfast { get; set; }
        public string herbicideGroup { get; set; }
        public long sortOrder { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        /// <summary>
        /// A new line gets its own GUID, Guid.Empty for its mix and herbicide links, a rate of zero
        /// and empty text fields. Its sort order is the creation time in ticks, and its date pair
        /// starts as "0" and the current ticks, as for product mixes.
        /// </summary>
        public ProductMixProductDB()
        {
            productMixProductID = Guid.NewGuid().ToString();
            productMixID = Guid.Empty.ToString();
            herbicideID = Guid.Empty.ToString();
            herbicide = "";
            rate = 0;
            rateType = "";
            notes = "";
            hoursRainfast = "";
            herbicideGroup = "";
            sortOrder = DateTime.UtcNow.Ticks;
            previousDateChanged = "0";
            dateChanged = System.DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
