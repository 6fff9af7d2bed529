/*
 * Wraps an AquaSpy_V01 upload in a request and reads back how many rows the server imported, with
 * the client wrapper holding error state.
 */
using System.Linq;
using RenraTec.Models;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class AquaSpy_Upload_Result
    {
        public bool Errors;
        public ServerSync_AquaSpy_Upload_Result_V1 Result;
        /// <summary>
        /// Defaults to "Error" rather than empty, so the message reads as a failure until a caller
        /// overwrites it.
        /// </summary>
        public string ErrorMessage = "Error";
    }

    /// <summary>
    /// Upload AquaSpy details
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_AquaSpy_Upload_Request_V1
    {
        [JsonProperty]
        public AquaSpy_V01 details { get; set; }
    }

    /// <summary>
    /// Results from the upload
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_AquaSpy_Upload_Result_V1
    {

        [JsonProperty]
        public int RowsImported { get; set; }

        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
    }
}
