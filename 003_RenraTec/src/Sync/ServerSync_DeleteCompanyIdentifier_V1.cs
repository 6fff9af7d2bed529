/*
 * Defines a request naming one company identifier code for deletion and a reply holding only a
 * success flag, with a wrapper adding an error flag and message.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class DeleteCompanyIdentifierResult
    {
        public bool Errors;
        public ServerSync_DeleteCompanyIdentifierResult_V1 Result;
        public string ErrorMessage = "";
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_DeleteCompanyIdentifierRequest_V1
    {
        [JsonProperty]
        public string IdentifierCode { get; set; }

        public ServerSync_DeleteCompanyIdentifierRequest_V1()
        {
            IdentifierCode = "";
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_DeleteCompanyIdentifierResult_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        /// <summary>
        /// Success starts false, so a reply lacking the key reads as a failed delete.
        /// </summary>
        public ServerSync_DeleteCompanyIdentifierResult_V1()
        {
            Success = false;
        }
    }
}
