/*
 * Defines two JSON shapes of a field's VR default. V1 holds a map file reference and a
 * prescription as JSON text with its format, and V2 adds FieldAbbrev. Both use the field's ID as
 * RowID, so the record's identity is the field itself. Constructors set every property, so values
 * absent from incoming JSON end up as Guid.Empty or the empty string.
 */
using RenraTec.Sync;
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
    /// <summary>
    /// Represents version 1 of the Obj_FieldVRDefault class.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Obj_FieldVRDefault_V1 : ISyncObject
    {
        /// <summary>
        /// Required by the Sync Framework.
        /// </summary>
        public Guid RowID { get { return FieldID; } set { FieldID = value; } }


        [JsonProperty]
        public Guid FieldID { get; set; }

        [JsonProperty]
        public Guid MapFileReferenceID { get; set; }

        /// <summary>
        /// The prescription is JSON carried as one string, so it is serialized as escaped text
        /// inside the outer object rather than as a nested object.
        /// </summary>
        [JsonProperty]
        public string PrescriptionJson { get; set; }

        [JsonProperty]
        public string PrescriptionFormat { get; set; }


        public Obj_FieldVRDefault_V1()
        {
            FieldID = Guid.Empty;
            MapFileReferenceID = Guid.Empty;
            PrescriptionJson = "";
            PrescriptionFormat = "";
        }
    }


    /// <summary>
    /// Represents version 2 of the Obj_FieldVRDefault class.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Obj_FieldVRDefault_V2 : ISyncObject
    {
        /// <summary>
        /// Required by the Sync Framework.
        /// </summary>
        public Guid RowID { get { return FieldID; } set { FieldID = value; } }


        [JsonProperty]
        public Guid FieldID { get; set; }

        [JsonProperty]
        public Guid MapFileReferenceID { get; set; }

        [JsonProperty]
        public string PrescriptionJson { get; set; }

        [JsonProperty]
        public string PrescriptionFormat { get; set; }

        /// <summary>
        /// New in V2; a V1 payload read into V2 leaves it as the empty string.
        /// </summary>
        [JsonProperty]
        public string FieldAbbrev { get; set; }


        public Obj_FieldVRDefault_V2()
        {
            FieldID = Guid.Empty;
            MapFileReferenceID = Guid.Empty;
            PrescriptionJson = "";
            PrescriptionFormat = "";
            FieldAbbrev = "";
        }
    }


    /*end class definitions*/

}
