/*
 * Contracts for registering a token and its platform against both a client device ID and a device
 * ID. The reply carries only Success. The wrapper adds a NoInternetAccess flag beside the usual
 * Errors and ErrorMessage fields.
 */
using System;using System.Collections.Generic;using System.Text;using System.Threading.Tasks;namespace RenraTec.Sync{
#region ServerSync_SetFirebaseToken_Request_V1
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_SetFirebaseToken_Request_V1{[Newtonsoft.Json.JsonProperty]public Guid ClientDeviceID{get;set;}=Guid.Empty ;[Newtonsoft.Json.JsonProperty]public Guid DeviceID{get;set;}=Guid.Empty;[Newtonsoft.Json.JsonProperty] public string Token { get; set; } = "";[Newtonsoft.Json.JsonProperty] public string Platform { get; set; } = "";}
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_SetFirebaseToken_Result_V1
{
    public ServerSync_SetFirebaseToken_Result_V1()
    {
        // Success starts false, so a reply without it reads as failure.
        Success = false;
    }
    [Newtonsoft.Json.JsonProperty]public bool Success{get;set;}}
public class SetFirebaseToken_Result
{ 
    public bool Errors=false; 
    public bool NoInternetAccess =false;
    public ServerSync_SetFirebaseToken_Result_V1 Result; 
    public string ErrorMessage = "";
}
#endregion
}
