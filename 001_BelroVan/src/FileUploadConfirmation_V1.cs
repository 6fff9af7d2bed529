/*
 * Describes a confirmation of a file upload for JSON serialization with Newtonsoft.Json. It pairs
 * a file reference identifier and a file instance identifier with a status string.
 */
using System;
using Newtonsoft.Json;

namespace BelroVan
{
    /// <summary>
    /// With OptIn, only the members marked JsonProperty are serialized, so the private backing
    /// fields are left out.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    class FileUploadConfirmation_V1
    {
        


        [JsonProperty]
        public Guid FileReferenceID { get { return _FileReferenceID; } set { _FileReferenceID = value; } }
        private Guid _FileReferenceID = Guid.Empty;

        [JsonProperty]
        public Guid FileInstanceID { get { return _FileInstanceID; } set { _FileInstanceID = value; } }
        private Guid _FileInstanceID = Guid.Empty;

        [JsonProperty]
        public string Status { get { return _Status; } set { _Status = value; } }
        private string _Status = "";
    }
}
