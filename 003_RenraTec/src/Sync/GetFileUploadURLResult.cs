/*
 * Holds an upload-URL reply with the URL and reference and instance Guids, as internal properties
 * that Json.NET maps through [JsonProperty].
 */
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    internal class GetFileUploadURLResult
    {
        [JsonProperty]
        internal string FileUploadURL { get; set; }
        [JsonProperty]
        internal Guid FileReferenceID { get; set; }
        [JsonProperty]
        internal Guid FileInstanceID { get; set; }
        
    }

}
