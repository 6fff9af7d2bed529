/*
 * Request and result contracts for recording a certification against a company or farm, with
 * SetCompanyCertificationResult pairing the server reply with client-side error fields.
 */
using System;using System.Collections.Generic;using System.Text;using System.Threading.Tasks;namespace RenraTec.Sync{
#region ServerSync_SetCompanyCertificationRequest_V1
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_SetCompanyCertificationRequest_V1{[Newtonsoft.Json.JsonProperty]public Guid CompanyOrFarmID{get;set;}=Guid.Empty;[Newtonsoft.Json.JsonProperty]public string CertificationType{ get;set;}=string.Empty;[Newtonsoft.Json.JsonProperty]public string CertificationCategory{ get; set; } = string.Empty;[Newtonsoft.Json.JsonProperty] public string Agreement { get; set; }=string.Empty;[Newtonsoft.Json.JsonProperty] public DateTime CertificationDate { get; set; }=DateTime.MinValue;
[Newtonsoft.Json.JsonProperty] public DateTime ExpiryDate { get; set; } = DateTime.MinValue;
}
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_SetCompanyCertificationResult_V1{[Newtonsoft.Json.JsonProperty]public bool Success{get;set;}}
public class SetCompanyCertificationResult{ public bool Errors=false; public ServerSync_SetCompanyCertificationResult_V1 Result; public string ErrorMessage = "";}
#endregion
}
