/*
 * Describes a stored file for JSON sync by name, size, change and creation times stored as tick
 * counts, and MD5 and SHA-1 checksum strings, with an Obsolete flag.
 */
using RenraTec.Sync;
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
    /// <summary>
    /// Represents version 1 of the Obj_FileReference class.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Obj_FileReference_V1 : ISyncObject
    {
        /// <summary>
        /// Required by the Sync Framework.
        /// </summary>
        public Guid RowID { get { return FileReferenceID; } set { FileReferenceID = value; } }


        [JsonProperty]
        public Guid FileReferenceID { get; set; }
        
        [JsonProperty]
        public string FileName { get; set; }
        
        /// <summary>
        /// Times are stored as long tick counts rather than DateTime values; with no constructor,
        /// the numbers default to 0 and the strings to null until they are set.
        /// </summary>
        [JsonProperty]
        public long FileDateChangedTicks { get; set; }
        
        [JsonProperty]
        public long FileDateCreatedTicks { get; set; }
        
        [JsonProperty]
        public string MD5checksum { get; set; }
                
        [JsonProperty]
        public string SHA1checksum { get; set; }        

        [JsonProperty]
        public long FileSize { get; set; }

        [JsonProperty]
        public bool Obsolete { get; set; }


    }

    /*end class definitions*/

}
