/*
 * Holds one field work order. It records the crop planting, farm contact, field and region it
 * refers to, its date and scheduling window, and its approval, cancellation and completion flags.
 * It also carries flags for the kinds of work it covers and the two sync dates. The constructor
 * gives a fresh GUID ID, empty GUID strings for every reference, false for every flag, empty text,
 * and a workOrderDate of the current UTC time.
 */
using System;

namespace BelroVan
{
    public class FieldWorkOrderDB
    {
        [SQLite.PrimaryKey]
        public string fieldWorkOrderID { get; set; }
        public string cropPlantingID { get; set; }
        public string farmContactID { get; set; }
        public DateTime workOrderDate { get; set; }
        public string description { get; set; }
        public double acres { get; set; }
        public bool completed { get; set; }
        public bool approvedByConsultant { get; set; }
        public bool approvedByFarmer { get; set; }
        public bool cancelledByConsultant { get; set; }
        public bool cancelledByFarmer { get; set; }
        public bool completedWithChanges { get; set; }
        public DateTime windowStart { get; set; }
        public DateTime windowEnd { get; set; }
        public string window { get; set; }
        public string notes { get; set; }
        public bool isFertilizerWorkOrder { get; set; }
        public bool isSeedWorkOrder { get; set; }
        public bool isFieldWorkWorkOrder { get; set; }
        public bool isVariableRateWorkOrder { get; set; }
        public bool isSprayWorkOrder { get; set; }
        public bool isHarvestWorkOrder { get; set; }
        public bool isSoilTestWorkOrder { get; set; }
        public bool isWeedObservationWorkOrder { get; set; }
        public string fieldID { get; set; }
        public string fieldRegionID { get; set; }

        //This is to support syncing
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }
        public bool isMappingWorkOrder { get; set; }
        public bool isReportingWorkOrder { get; set; }
        public string season { get; set; }
        public string workOrderSubType { get; set; }
        public string companyID { get; set; }
        public string workOrderSubTypeID1 { get; set; }

       public FieldWorkOrderDB()
        {
            // Only the ID is unique per instance; every reference starts as the empty GUID string
            // until it is set.
            fieldWorkOrderID = Guid.NewGuid().ToString();
            cropPlantingID = Guid.Empty.ToString();
            farmContactID = Guid.Empty.ToString();
            workOrderDate = DateTime.UtcNow;
            description = "";
            acres = 0;
            completed = false;
            approvedByConsultant = false;
            approvedByFarmer = false;
            cancelledByConsultant = false;
            cancelledByFarmer = false;
            completedWithChanges = false;
            // windowStart and windowEnd default to DateTime.MinValue and MaxValue, so a new
            // order's window spans every date until real bounds are set.
            windowStart = DateTime.MinValue;
            windowEnd = DateTime.MaxValue;
            window = "";
            notes = "";
            isFertilizerWorkOrder = false;
            isSeedWorkOrder = false;
            isFieldWorkWorkOrder = false;
            isVariableRateWorkOrder = false;
            isSprayWorkOrder = false;
            isHarvestWorkOrder = false;
            isSoilTestWorkOrder = false;
            isWeedObservationWorkOrder = false;
            fieldID = Guid.Empty.ToString();
            fieldRegionID = Guid.Empty.ToString();


            previousDateChanged = "0";//Do not sync until a valid date changed has been set
            // dateChanged is UTC ticks as an invariant-culture digit string, the same form the
            // sync classes read from and send to the server.
            dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
            isMappingWorkOrder = false;
            isReportingWorkOrder = false;
            season = "";
            workOrderSubType = "";
            // companyID and workOrderSubTypeID1 also start as the empty GUID string, like the
            // other references above.
            companyID = Guid.Empty.ToString();
            workOrderSubTypeID1 = Guid.Empty.ToString();
        }
    }
}
