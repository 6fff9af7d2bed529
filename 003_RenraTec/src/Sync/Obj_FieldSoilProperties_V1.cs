using RenraTec.Sync;
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
    /// <summary>
    /// Represents version 1 of the Obj_FieldSoilProperties class.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Obj_FieldSoilProperties_V1 : ISyncObject
    {
        /// <summary>
        /// Required by the Sync Framework.
        /// </summary>
        public Guid RowID { get { return FieldID; } set { FieldID = value; } }


        /// <summary>
        /// FieldID doubles as the row key through RowID, so each field has a single soil-properties
        /// row.
        /// </summary>
        [JsonProperty]
        public Guid FieldID { get; set; }

        [JsonProperty]
        public string SoilPropertiesTableJson { get; set; }

        /// <summary>
        /// JsonVersion goes with SoilPropertiesTableJson, the nested JSON kept as a string; both
        /// default to "".
        /// </summary>
        [JsonProperty]
        public string JsonVersion { get; set; }

        public Obj_FieldSoilProperties_V1()
        {
            FieldID = Guid.Empty;
            SoilPropertiesTableJson = "";
            JsonVersion = "";
        }
    }


    /*end class definitions*/

}
