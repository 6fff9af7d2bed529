/*
 * Local SQLite row holding the priority of a field work order, keyed by the work order's own ID,
 * so each work order has at most one row. By default sortOrder is the UTC tick count at creation,
 * so rows created later get larger values. The change stamp defaults the same way, and the
 * previous stamp defaults to "0".
 */
using System;
using SQLite;
using System.Globalization;
using System.Json;
using System.Net.Http;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    public class FieldWorkOrderPriorityDB
    {
        [PrimaryKey]
        public string fieldWorkOrderID { get; set; }
        /// <summary>
        /// Zero is the default for a new row.
        /// </summary>
        public int priority { get; set; }
        public long sortOrder { get; set; }
        public string priorityDescription { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public FieldWorkOrderPriorityDB()
        {
            fieldWorkOrderID = Guid.NewGuid().ToString();
            priority = 0;
            sortOrder = DateTime.UtcNow.Ticks;
            priorityDescription = "";
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
