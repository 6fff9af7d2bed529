/*
 * Bundles one field work order with its priority record, approval flag, type text, change stamps
 * and its product, fertilizer, blend and seed lists. The constructor gives every field except
 * fieldWorkOrderID a non-null starting value, so callers can add to the lists without null checks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;


namespace BelroVan
{
    public class BatchObject
    {
        public String fieldWorkOrderID;
        public FieldWorkOrderDB fieldWorkOrderDB;
        public FieldWorkOrderPriorityDB fieldWorkOrderPriority;
        public String priority;
        public Boolean approve;
        public String typeString;
        public String previousDateChanged;
        public String dateChanged;
        public List<FieldWorkOrderProductDB> productList;
        public List<FieldWorkOrderFertilizerDB> fertilizerList;
        public List<FieldWorkOrderBlendDB> blendList;
        public List<FieldWorkOrderObject> seedList;
        public BatchObject()
        {
            fieldWorkOrderDB = new FieldWorkOrderDB();
            fieldWorkOrderPriority = new FieldWorkOrderPriorityDB();
            priority = "";
            approve = false;
            typeString = "";
            previousDateChanged = "0";
            // Current UTC time as a tick count, written with the invariant culture in the same
            // form the managers use when they stamp dateChanged.
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            productList = new List<FieldWorkOrderProductDB>();
            fertilizerList = new List<FieldWorkOrderFertilizerDB>();
            blendList = new List<FieldWorkOrderBlendDB>();
            seedList = new List<FieldWorkOrderObject>();
        }
    }
}
