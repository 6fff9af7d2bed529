/*
 * Records the harvest part of a field work order for JSON sync, linked to the work order by
 * FieldWorkOrderID, with notes, a description and a harvest operation type held as text.
 */
using RenraTec.Sync;
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
    /// <summary>
    /// Represents version 1 of the Obj_FieldWorkOrderHarvest class.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Obj_FieldWorkOrderHarvest_V1 : ISyncObject
    {
        public Guid RowID { get { return FieldWorkOrderHarvestID; } set { FieldWorkOrderHarvestID = value; } }


        [JsonProperty]
        public Guid FieldWorkOrderHarvestID { get; set; }

        [JsonProperty]
        public Guid FieldWorkOrderID { get; set; }

        [JsonProperty]
        public string Notes { get; set; }

        [JsonProperty]
        public string Description { get; set; }

        [JsonProperty]
        public string HarvestOperationType { get; set; }

        /// <summary>
        /// Sets both IDs to Guid.Empty and all three strings to empty so a new instance serializes
        /// without nulls; the order of these assignments has no effect.
        /// </summary>
        public Obj_FieldWorkOrderHarvest_V1()
        {
            FieldWorkOrderHarvestID = Guid.Empty;
            FieldWorkOrderID = Guid.Empty;
            HarvestOperationType = "";
            Notes = "";
            Description = "";
        }
    }

    /*end class definitions*/

}
