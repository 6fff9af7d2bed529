/*
 * Data contracts exchanged with the sync server for two calls: a device sending back results for
 * query requests, and a Sentinel image lookup for one field over a date range. The request and
 * result types are property bags serialized with Newtonsoft.Json. Sentinel_GetImages_Result holds
 * the server's result alongside client-side error state. Callers check Errors and ErrorMessage
 * before reading Result, which stays null until it is assigned.
 */
using System;using System.Collections.Generic;using System.Text;using System.Threading.Tasks;namespace RenraTec.Sync{
#region SendClientDeviceQueriesResults_Request_V1
/// <summary>
/// These types have no JsonObject opt-in attribute, so every public property is serialized, and the
/// JsonProperty mark on Results changes nothing. Each row also repeats ClientDeviceID next to the
/// outer ClientDeviceID.
/// </summary>
public class ServerSync_SendClientDeviceQueriesResults_Request_V1 { public Guid ClientDeviceID { get; set; } = Guid.Empty; [Newtonsoft.Json.JsonProperty] public List<ServerSync_SendClientDeviceQueriesResults_Request_Row_V1> Results { get; set; }= new List<ServerSync_SendClientDeviceQueriesResults_Request_Row_V1>();}public class ServerSync_SendClientDeviceQueriesResults_Request_Row_V1 { public Guid ClientDeviceQueryRequestID{ get; set; }=Guid.Empty;public Guid ClientDeviceID{ get; set; }=Guid.Empty; public string ResultSQL { get; set; } = "";}public class ServerSync_SendClientDeviceQueriesResults_Result_V1 { public bool Success { get; set; } }
#endregion
#region SentinelGetImages_Request_V1
public class Sentinel_GetImages_Result 
{
    public bool Errors=false;
    public ServerSync_Sentinel_GetImages_Result_V1 Result;
    public string ErrorMessage = "";

}


/// <summary>
/// With opt-in member serialization, only members marked JsonProperty are written or read; any
/// unmarked member added here would silently drop out of the JSON.
/// </summary>
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_Sentinel_GetImages_Request_V1
{
    [Newtonsoft.Json.JsonProperty]public Guid CompanyID{get;set;}= Guid.Empty;
    [Newtonsoft.Json.JsonProperty]public Guid FieldID{get;set;}= Guid.Empty;
    [Newtonsoft.Json.JsonProperty] public string Message { get; set; } = "";
    [Newtonsoft.Json.JsonProperty] public string TokenIdentifyingADeveloperComputer {get;set;}="";
    /// <summary>
    /// Start and End each take DateTime.Now, in local time, when the object is built. Unless the
    /// caller sets them, they span only the moment of construction.
    /// </summary>
    [Newtonsoft.Json.JsonProperty] public DateTime Start {get;set;}=DateTime.Now;
    [Newtonsoft.Json.JsonProperty] public DateTime End { get; set; } = DateTime.Now;
}
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_Sentinel_GetImages_Result_V1
{
    [Newtonsoft.Json.JsonProperty]public bool Success {get;set;}
    /// <summary>
    /// FieldID comes back as a string, unlike the Guid sent in the request.
    /// </summary>
    [Newtonsoft.Json.JsonProperty] public string FieldID { get; set; } = "";
    [Newtonsoft.Json.JsonProperty]public string ErrorMessage {get;set;}="";
    [Newtonsoft.Json.JsonProperty]public string WKTRectangle {get;set;}="";
    [Newtonsoft.Json.JsonProperty]public string WKTSQL {get;set;}="";
    /// <summary>
    /// This is held as a string rather than a typed list, so its contents need a second parse after
    /// the outer result is deserialized.
    /// </summary>
    [Newtonsoft.Json.JsonProperty] public string ImagesInJSONFormat { get; set; } = string.Empty;
    [Newtonsoft.Json.JsonProperty] public string Message { get; set; } = "";
}
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_Sentinel_GetImages_Images_V1 {
    [Newtonsoft.Json.JsonProperty] public string FieldID { get; set; } = "";
    [Newtonsoft.Json.JsonProperty]public string Filename { get; set; }="";
    [Newtonsoft.Json.JsonProperty] public string EncodedData { get; set; } = "";
}
#endregion
}
