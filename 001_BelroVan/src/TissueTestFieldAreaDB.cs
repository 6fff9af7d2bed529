/*
 * SQLite row for a named field area. TissueTestComparer uses sortOrder to order tests imported on
 * the same day. New rows get a fresh GUID, an empty name, order 0 and a current UTC ticks stamp.
 */
using System;
using System.Globalization;

using SQLite;  //required for DB access

namespace BelroVan
{
    public class TissueTestFieldAreaDB
    {
        [PrimaryKey]
        public string tissueTestFieldAreaID { get; set; }
        public string fieldArea { get; set; }
        public long sortOrder { get; set; }
        public bool obsolete { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public TissueTestFieldAreaDB()
        {
            tissueTestFieldAreaID = Guid.NewGuid().ToString();
            fieldArea = "";
            sortOrder = 0;
            obsolete = false;
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
