/*
 * Contracts for registering a camera image with the server. The request names the camera, the
 * image's storage bucket and path, its coordinates, a resolution flag and free-form extra JSON.
 * The reply returns a field ID and a crop planting ID with crop, crop group, zone and country
 * text, and SybebexCam_AddImage_Result wraps that reply with client-side error fields.
 */
using System;using System.Collections.Generic;using System.Text;using System.Threading.Tasks;namespace RenraTec.Sync{
#region ServerSync_SybebexCam_AddImage_Request_V1
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_SybebexCam_AddImage_Request_V1{
    /// <summary>
    /// The constructor sets nothing; all defaults come from the property initializers.
    /// </summary>
    public ServerSync_SybebexCam_AddImage_Request_V1()
    {
    }
    /// <summary>
    /// SybebexCamImageID identifies the image and is later used to look up its processing requests; it
    /// defaults to an empty Guid.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]public Guid SybebexCamImageID{get;set;}=Guid.Empty;
    [Newtonsoft.Json.JsonProperty]public string SybebexCamName{get;set;}="";
    [Newtonsoft.Json.JsonProperty]public string BucketName{get;set;}="";
    [Newtonsoft.Json.JsonProperty]public string ImagePath{get;set;}="";
    [Newtonsoft.Json.JsonProperty]public double Latitude { get; set; }
    [Newtonsoft.Json.JsonProperty]public double Longitude { get; set; }
    [Newtonsoft.Json.JsonProperty]public bool HighResolution { get; set; }
    /// <summary>
    /// ExtraJSON travels as an opaque string and defaults to empty.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]public string ExtraJSON { get; set; }="";
}
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_SybebexCam_AddImage_Result_V1{
    [Newtonsoft.Json.JsonProperty]public bool Success{ get; set; }
    /// <summary>
    /// FieldID and CropPlantingID stay Guid.Empty when the reply lacks them, so that value means
    /// none was returned.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]public Guid FieldID{ get; set; }=Guid.Empty;
    [Newtonsoft.Json.JsonProperty]public Guid CropPlantingID { get; set; }=Guid.Empty;
    [Newtonsoft.Json.JsonProperty]public string  Crop { get; set; }="";
    [Newtonsoft.Json.JsonProperty]public string CropGroup { get; set; }="";
    [Newtonsoft.Json.JsonProperty]public string SybebexZone { get; set; }="";
    [Newtonsoft.Json.JsonProperty] public string Country { get; set; } = "";
}
public class SybebexCam_AddImage_Result{ 
    public bool Errors=false; 
    public ServerSync_SybebexCam_AddImage_Result_V1 Result;
    public string ErrorMessage = "";
}
#endregion
}
