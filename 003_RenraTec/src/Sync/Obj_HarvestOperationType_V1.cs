/*
 * Defines one entry in a list of harvest operation types for JSON sync: a description, a sort
 * order held as text and an Obsolete flag.
 */
using RenraTec.Sync;
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class Obj_HarvestOperationType_V1 : ISyncObject
    {
        /// <summary>
        /// Required by the Sync Framework.
        /// </summary>
        public Guid RowID { get { return HarvestOperationTypeID; } set { HarvestOperationTypeID = value; } }


        [JsonProperty]
        public Guid HarvestOperationTypeID { get; set; }
               
        [JsonProperty]
        public string Description { get; set; }

        [JsonProperty]
        public string SortOrder { get; set; }

        [JsonProperty]
        public bool Obsolete { get; set; }

        public Obj_HarvestOperationType_V1()
        {
            HarvestOperationTypeID = Guid.Empty;
            Description = "";
            Obsolete = false;
            // SortOrder is text, so its default is the string "0" rather than a number.
            SortOrder = "0";
        }
    }

}
