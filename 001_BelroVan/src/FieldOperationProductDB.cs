/*
 * Defines the SQLite row for a product applied in a field operation, keyed by
 * fieldOperationProductID and linked to its operation, herbicide and work order product. It also
 * holds the herbicide name and group, rate and rate type, total quantity and unit, hours rainfast,
 * notes and the change stamps that sync uses.
 */
using SQLite;
using System;
using System.Data.Common;
using System.Globalization;


namespace BelroVan
{
    public class FieldOperationProductDB
    {
        [PrimaryKey]
        public String fieldOperationProductID { get; set; }
        public String fieldOperationID { get; set; }
        public String herbicideID { get; set; }
        public String herbicide { get; set; }
        public double rate { get; set; }
        public String rateType { get; set; }
        public String notes { get; set; }
        public double totalQuantityOfProduct { get; set; }
        public String totalQuantityUnit { get; set; }
        public String hoursRainfast { get; set; }
        public String herbicideGroup { get; set; }
        public String fieldWorkOrderProductID { get; set; }
        public String previousDateChanged { get; set; }
        public String dateChanged { get; set; }

        /// <summary>
        /// A new row gets a random GUID key, Guid.Empty text in the three link columns, zero for
        /// rate and total quantity, empty text elsewhere, and the current UTC tick count as
        /// dateChanged, with previousDateChanged at "0".
        /// </summary>
        public FieldOperationProductDB()
        {
            fieldOperationProductID = Guid.NewGuid().ToString();
            fieldOperationID = Guid.Empty.ToString();
            herbicideID = Guid.Empty.ToString();
            herbicide = "";
            rate = 0.0;
            rateType = "";
            notes = "";
            totalQuantityOfProduct = 0.0;
            totalQuantityUnit = "";
            hoursRainfast = "";
            herbicideGroup = "";
            fieldWorkOrderProductID = Guid.Empty.ToString();
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
