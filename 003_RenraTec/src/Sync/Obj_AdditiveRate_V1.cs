/*
 * Carries one additive rate record for JSON sync: a rate and its unit, both held as text, plus a
 * formulation and a description, tied to an additive through AdditiveID.
 */
using RenraTec.Sync;
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
    /// <summary>
    /// Represents version 1 of the Obj_AdditiveRate class.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Obj_AdditiveRate_V1 : ISyncObject
    {
        /// <summary>
        /// Aliases AdditiveRateID; it has no [JsonProperty], so opt-in serialization leaves it out
        /// of the JSON, and setting it changes the ID itself.
        /// </summary>
        public Guid RowID { get { return AdditiveRateID; } set { AdditiveRateID = value; } }


        [JsonProperty]
        public Guid AdditiveRateID { get; set; }

        [JsonProperty]
        public Guid AdditiveID { get; set; }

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
