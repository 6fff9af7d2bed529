/*
 * Contracts for fetching the processing requests recorded for one camera image, keyed by
 * SybebexCamImageID. Each returned entry carries its request and result as JSON strings, plus
 * Completed and Errors flags, a timestamp and a tag, so the caller parses the JSON payloads
 * separately. Unlike the other wrappers, this one keeps Result as a property rather than a field.
 * A second result type lists image processing results in the same Success-plus-list shape.
 */
using System;using System.Collections.Generic;using System.Text;using System.Threading.Tasks;namespace RenraTec.Sync{
#region ServerSync_SybebexCam_GetImageProcessingRequests_Request_V1
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_SybebexCam_GetImageProcessingRequests_Request_V1
{
    public ServerSync_SybebexCam_GetImageProcessingRequests_Request_V1()
    {
    }

    [Newtonsoft.Json.JsonProperty]public Guid SybebexCamImageID{get;set;}=Guid.Empty;
}
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_SybebexCam_GetImageProcessingRequests_Result_V1
{
    [Newtonsoft.Json.JsonProperty]public bool Success { get; set; }
    [Newtonsoft.Json.JsonProperty] public List<ServerSync_SybebexCam_ImageProcessingRequests_Result_V1> ImageProcessingRequests {get; set;}=new List<ServerSync_SybebexCam_ImageProcessingRequests_Result_V1>();
}
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_SybebexCam_ImageProcessingRequests_Result_V1
{
    [Newtonsoft.Json.JsonProperty]public Guid SybebexCamImageProcessingRequestID{get;set;}=Guid.Empty;
    [Newtonsoft.Json.JsonProperty]public string RequestJson{get;set;}="";
    /// <summary>
    /// TimeStamp has no initializer, so an entry without it holds DateTime.MinValue.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]public DateTime TimeStamp{get;set;}
    [Newtonsoft.Json.JsonProperty]public bool Completed{get;set;}
    /// <summary>
    /// This flag belongs to one processing entry and is separate from the wrapper's own Errors
    /// field.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]public bool Errors{get;set;}
    [Newtonsoft.Json.JsonProperty]public string ResultJson{get;set;}="";
    [Newtonsoft.Json.JsonProperty]public string Tag{get;set;}="";
}
public class SybebexCam_GetImageProcessingRequests_Result
{
    public bool Errors=false;
    public ServerSync_SybebexCam_GetImageProcessingRequests_Result_V1 Result{get;set;}
    public string ErrorMessage = "";
}
#endregion
#region ServerSync_SybebexCam_GetImageProcessingResults_Result_V1
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_SybebexCam_GetImageProcessingResults_Result_V1
{
    [Newtonsoft.Json.JsonProperty]public bool Success { get; set; }
    [Newtonsoft.Json.JsonProperty] public List<ServerSync_SybebexCam_ImageProcessingResults_Result_V1> ImageProcessingResults {get; set;}=new List<ServerSync_SybebexCam_ImageProcessingResults_Result_V1>();
}
#endregion
}
