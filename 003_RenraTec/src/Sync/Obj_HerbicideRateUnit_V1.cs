/*
 * Describes one herbicide rate unit for JSON sync as three text parts, UnitOf, UnitPer and Unit,
 * with a numeric sort order; with no constructor, the strings start null and SortOrder starts at
 * 0.
 */
using RenraTec.Sync;
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class Obj_HerbicideRateUnit_V1 : ISyncObject
    {
        public Guid RowID { get { return HerbicideRateUnitID; } set { HerbicideRateUnitID = value; } }


        [JsonProperty]
        public Guid HerbicideRateUnitID { get; set; }

        [JsonProperty]
        public string UnitOf { get; set; }

        [JsonProperty]
        public string UnitPer { get; set; }

        [JsonProperty]
        public string Unit { get; set; }

        [JsonProperty]
        public long SortOrder { get; set; }


    }

}
