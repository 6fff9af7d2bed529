/*
 * Holds a download-URL reply with Available and UseAlternate flags, the URL and a Guid reference.
 * OptIn with [JsonProperty] lets Json.NET map these internal properties.
 */
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    internal class GetFileDownloadURLResult
    {
        [JsonProperty]
        internal bool Available { get; set; }
        [JsonProperty]
        internal bool UseAlternate { get; set; }
        [JsonProperty]
        internal string FileDownloadURL { get; set; }
        [JsonProperty]
        internal Guid FileReferenceID { get; set; }
    }

}
