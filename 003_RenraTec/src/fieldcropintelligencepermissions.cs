/*
 * Contracts for choosing which companies may see crop intelligence for one field. The request
 * sends the field ID and a list of companies, each with its own Share flag. The reply returns
 * Success with a company list of the same type, and SetFieldCropIntelligencePermissionsResult adds
 * client-side error fields around that reply.
 */
using System;using System.Collections.Generic;using System.Text;using System.Threading.Tasks;namespace RenraTec.Sync{
#region ServerSync_SetFieldCropIntelligencePermissionsRequest_V1
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_SetFieldCropIntelligencePermissionsRequest_V1{[Newtonsoft.Json.JsonProperty]public Guid FieldID{get;set;}=Guid.Empty;[Newtonsoft.Json.JsonProperty] public List<ServerSync_SetFieldCropIntelligencePermissions_Company_V1> Companies{get;set;}=new List<ServerSync_SetFieldCropIntelligencePermissions_Company_V1>();}
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_SetFieldCropIntelligencePermissionsResult_V1{[Newtonsoft.Json.JsonProperty]public bool Success{get;set;}
    [Newtonsoft.Json.JsonProperty] public List<ServerSync_SetFieldCropIntelligencePermissions_Company_V1> Companies { get; set; }=new List<ServerSync_SetFieldCropIntelligencePermissions_Company_V1>();
}
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_SetFieldCropIntelligencePermissions_Company_V1
{
    [Newtonsoft.Json.JsonProperty]public Guid CompanyID { get; set; }=Guid.Empty;
    [Newtonsoft.Json.JsonProperty] public string CompanyName { get; set; } = "";
    /// <summary>
    /// Share defaults to false, so a company listed without the flag set is sent as not shared.
    /// </summary>
    [Newtonsoft.Json.JsonProperty] public bool Share { get; set; } = false;
}
public class SetFieldCropIntelligencePermissionsResult
{
    public bool Errors=false;
    /// <summary>
    /// This stays null until a reply is assigned.
    /// </summary>
    public ServerSync_SetFieldCropIntelligencePermissionsResult_V1 Result;
    public string ErrorMessage = "";
}
#endregion
}
