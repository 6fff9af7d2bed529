/*
 * Records the harvest part of a field operation for JSON sync, pointing by ID to the operation and
 * to a harvest work order, with notes and an operation type held as text.
 */
using RenraTec.Sync;
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
    /// <summary>
    /// Represents version 1 of the Obj_FieldOperationHarvest class.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Obj_FieldOperationHarvest_V1 : ISyncObject
    {
        /// <summary>
        /// Identity is FieldOperationHarvestID; FieldOperationID and FieldWorkOrderHarvestID are
        /// only references, and both start as Guid.Empty until set.
        /// </summary>
        public Guid RowID { get { return FieldOperationHarvestID; } set { FieldOperationHarvestID = value; } }


        [JsonProperty]
        public Guid FieldOperationHarvestID { get; set; }

        [JsonProperty]
        public Guid FieldOperationID { get; set; }

        [JsonProperty]
        public string Notes { get; set; }

        [JsonProperty]
        public Guid FieldWorkOrderHarvestID { get; set; }

        [JsonProperty]
        public string HarvestOperationType { get; set; }

        public Obj_FieldOperationHarvest_V1()
        {
            FieldOperationHarvestID = Guid.Empty;
            FieldOperationID = Guid.Empty;
            Notes = "";
            FieldWorkOrderHarvestID = Guid.Empty;
            HarvestOperationType = "";
        }
    }


    /*end class definitions*/

}
