/*
 * Holds a license string and its signature as received, both starting empty; the class is internal
 * and opts in to JSON for both.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    class ServerSync_GetVRLicenseResult_V1
    {
        [JsonProperty]
        public string License { get; set; }

        [JsonProperty]
        public string Signature { get; set; }

        public ServerSync_GetVRLicenseResult_V1()
        {
            License = "";
            Signature = "";
        }
    }
}
