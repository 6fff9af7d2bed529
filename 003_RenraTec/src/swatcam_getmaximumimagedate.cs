/*
 * Contracts asking the server for the latest image date for a farm, field and crop name. The date
 * comes back as a tick count in LocalTimeTicks, and a wrapper adds client-side error fields.
 */
using System;using System.Collections.Generic;using System.Text;using System.Threading.Tasks;namespace RenraTec.Sync{
#region ServerSync_SybebexCam_GetMaximumImageDate_Request_V1
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_SybebexCam_GetMaximumImageDate_Request_V1
{
    public ServerSync_SybebexCam_GetMaximumImageDate_Request_V1()
    {
    }
    [Newtonsoft.Json.JsonProperty]public Guid FarmID{get;set;}=Guid.Empty;
    [Newtonsoft.Json.JsonProperty]public Guid FieldID{get;set;}=Guid.Empty;
    [Newtonsoft.Json.JsonProperty]public string CropName{get;set;}=string.Empty;
    
}
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_SybebexCam_GetMaximumImageDate_Result_V1
{
    [Newtonsoft.Json.JsonProperty]public bool Success { get; set; }
    /// <summary>
    /// This is kept as a long rather than a DateTime, and it has no initializer, so an absent value
    /// reads as 0.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]public long LocalTimeTicks { get; set; }
}
public class SybebexCam_GetMaximumImageDate_Result
{
    public bool Errors=false;
    public ServerSync_SybebexCam_GetMaximumImageDate_Result_V1 Result;
    public string ErrorMessage = "";
}
#endregion
}
