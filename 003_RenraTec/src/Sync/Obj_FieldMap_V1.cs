/*
 * Links a field to a stored file as a map record for JSON sync, with notes and a creation time.
 */
using RenraTec.Sync;
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
    /// <summary>
    /// Represents version 1 of the Obj_FieldMap class.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Obj_FieldMap_V1 : ISyncObject
    {
        /// <summary>
        /// Required by the Sync Framework.
        /// </summary> 
        public Guid RowID { get { return FieldMapID; } set { FieldMapID = value; } }


        [JsonProperty]
        public Guid FieldMapID { get; set; }

        [JsonProperty]
        public Guid FieldID { get; set; }

        [JsonProperty]
        public Guid FileReferenceID { get; set; }

        [JsonProperty]
        public string Notes { get; set; }

        [JsonProperty]
        public DateTime DateCreated { get; set; }

        /// <summary>
        /// DateCreated takes the current UTC time on every construction; during deserialization, a
        /// DateCreated key in the JSON replaces it, and otherwise the time of deserialization
        /// remains.
        /// </summary>
        public Obj_FieldMap_V1()
        {
            FieldMapID = Guid.Empty;
            FieldID = Guid.Empty;
            FileReferenceID = Guid.Empty;
            Notes = "";
            DateCreated = DateTime.UtcNow;
        }
    }


    /*end class definitions*/

}
