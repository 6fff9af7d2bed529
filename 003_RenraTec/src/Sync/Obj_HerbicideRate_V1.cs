/*
 * Carries one herbicide rate record for JSON sync, linked to a herbicide by HerbicideID, with the
 * same rate, unit, formulation and description properties as the additive rate record.
 */
using RenraTec.Sync;
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
    /// <summary>
    /// Represents version 1 of the Obj_HerbicideRate class.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Obj_HerbicideRate_V1 : ISyncObject
    {
        /// <summary>
        /// With no constructor to set defaults, the string properties stay null unless assigned or
        /// read from JSON, and both IDs start as Guid.Empty.
        /// </summary>
        public Guid RowID { get { return HerbicideRateID; } set { HerbicideRateID = value; } }

        [JsonProperty]
        public Guid HerbicideRateID { get; set; }

        [JsonProperty]
        public Guid HerbicideID { get; set; }

        [JsonProperty]
        public string HerbicideRate { get; set; }

        [JsonProperty]
        public string HerbicideRateUnit { get; set; }

        [JsonProperty]
        public string Formulation { get; set; }

        [JsonProperty]
        public string Description { get; set; }
    }


    /*end class definitions*/

}
