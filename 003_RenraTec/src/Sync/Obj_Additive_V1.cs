/*
 * Carries one additive record for JSON sync, linking an additive to a herbicide through
 * HerbicideID and AdditiveHerbicideID, with a description, a group label and an AutoAdd flag.
 */
using RenraTec.Sync;
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
    /// <summary>
    /// Represents version 1 of the Obj_Additive class.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Obj_Additive_V1 : ISyncObject
    {
        /// <summary>
        /// Reads and writes AdditiveID directly, so the row identity and the serialized ID can
        /// never differ.
        /// </summary>
        public Guid RowID { get { return AdditiveID; } set { AdditiveID = value; } }

        [JsonProperty]
        public Guid AdditiveID { get; set; }

        [JsonProperty]
        public Guid HerbicideID { get; set; }

        [JsonProperty]
        public Guid AdditiveHerbicideID { get; set; }

        [JsonProperty]
        public string Description { get; set; }

        [JsonProperty]
        public bool AutoAdd { get; set; }

        [JsonProperty]
        public string AdditiveGroup { get; set; }


    }


    /*end class definitions*/

}
