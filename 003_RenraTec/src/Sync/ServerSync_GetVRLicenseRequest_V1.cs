/*
 * Sends a computer ID to request a VR license; the class is internal, and ComputerID starts empty.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    class ServerSync_GetVRLicenseRequest_V1
    {
        [JsonProperty]
        public string ComputerID { get; set; }
        
        public ServerSync_GetVRLicenseRequest_V1()
        {
            ComputerID = "";
        }
    }
}
