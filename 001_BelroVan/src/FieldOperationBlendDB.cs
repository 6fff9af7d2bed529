/*
 * Describes one blend line in a field operation as a SQLite row. It links a fieldOperationID to a
 * blendID and to its fieldWorkOrderBlendID, with an application rate, a rate unit, a sort position
 * and sync change stamps.
 */
using System;
using System.Globalization;

using SQLite;

namespace BelroVan
{
    public class FieldOperationBlendDB
    {
        [PrimaryKey]
        public String fieldOperationBlendID { get; set; }
        public String fieldOperationID { get; set; }
        public String blendID { get; set; }
        /// <summary>
        /// The three link IDs start as the Guid.Empty text, while only the row's own ID gets a new
        /// GUID.
        /// </summary>
        public String fieldWorkOrderBlendID { get; set; }
        public double rate { get; set; }
        public String rateUnit { get; set; }
        public long sortOrder { get; set; }
        public String previousDateChanged { get; set; }
        public String dateChanged { get; set; }

        public FieldOperationBlendDB()
        {
            fieldOperationBlendID = Guid.NewGuid().ToString();
            fieldOperationID = Guid.Empty.ToString();
            blendID = Guid.Empty.ToString();
            fieldWorkOrderBlendID = Guid.Empty.ToString();
            rate = 0;
            rateUnit = "";
            // Creation ticks make the default sort order follow the order in which rows were made
            // on the device. For example, a row made later has a larger value and sorts after.
            sortOrder = DateTime.UtcNow.Ticks;
            previousDateChanged = "0";
            dateChanged = System.DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }

    }
}
