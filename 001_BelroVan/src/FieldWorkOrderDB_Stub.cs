/*
 * Holds a light summary of a work order with its date, end timestamp, open flag, priority and sort
 * order. The constructor sets sortOrder to the creation tick count and leaves endTimeStamp at
 * DateTime's default.
 */
using System;


namespace BelroVan
{
    public class FieldWorkOrderDB_Stub
    {
        public string fieldWorkOrderID { get; set; }
        public DateTime workOrderDate { get; set; }
        public DateTime endTimeStamp { get; set; }
        public bool openWorkOrder { get; set; }
        public int priority { get; set; }
        public long sortOrder { get; set; }
       
        public FieldWorkOrderDB_Stub()
        {
            fieldWorkOrderID = Guid.NewGuid().ToString();
            workOrderDate = DateTime.UtcNow;
            openWorkOrder = false;
            priority = 0;
            sortOrder = DateTime.UtcNow.Ticks;
        }
    }
}
