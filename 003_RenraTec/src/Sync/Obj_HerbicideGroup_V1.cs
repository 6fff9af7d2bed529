/*
 * Names one herbicide group for JSON sync, with a sort order kept as text that defaults to "0".
 */
using RenraTec.Sync;
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
    /// <summary>
    /// Represents version 1 of the Obj_HerbicideGroup class.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Obj_HerbicideGroup_V1 : ISyncObject
    {
        /// <summary>
        /// Aliases HerbicideGroupID; it lacks [JsonProperty], so under opt-in serialization only
        /// the ID property reaches the JSON.
        /// </summary>
        public Guid RowID { get { return HerbicideGroupID; } set { HerbicideGroupID = value; } }


        [JsonProperty]
        public Guid HerbicideGroupID { get; set; }

        [JsonProperty]
        public string HerbicideGroupName { get; set; }

        [JsonProperty]
        public string SortOrder { get; set; }

        public Obj_HerbicideGroup_V1()
        {
            HerbicideGroupID = Guid.Empty;
            HerbicideGroupName = "";
            SortOrder = "0";
        }
    }


    /*end class definitions*/

}
