/*
 * Contracts for setting which roles a farm contact holds. The request is one contact ID with a
 * flag per role, and the reply carries only Success. SetFarmContactPermissionsResult differs from
 * the other wrappers: it keeps the request it answers plus a flat Success flag, instead of a
 * nested server result.
 */
using System;using System.Collections.Generic;using System.Text;using System.Threading.Tasks;namespace RenraTec.Sync{
#region ServerSync_SetFarmContactPermissionsRequest_V1
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_SetFarmContactPermissionsRequest_V1{
    /// <summary>
    /// Every role starts false and the contact ID starts empty, so a new request grants nothing
    /// until the caller turns flags on.
    /// </summary>
    public ServerSync_SetFarmContactPermissionsRequest_V1()
    {
        FarmContactID= Guid.Empty;
        IsConsultant= false;
        IsFarmer= false;
        IsSprayOperator= false;
        IsHarvestOperator= false;
        IsVariableRateOperator= false;
        IsSeederOperator= false;
        IsSoilTestOperator= false;
        IsFieldOperator= false;
        IsFertilizerOperator= false;
        IsFieldScoutingOperator=false;
    }
    [Newtonsoft.Json.JsonProperty]public Guid FarmContactID{get;set;}
    [Newtonsoft.Json.JsonProperty] public bool IsConsultant { get; set; }
    [Newtonsoft.Json.JsonProperty] public bool IsFarmer { get; set; }
    [Newtonsoft.Json.JsonProperty] public bool IsSprayOperator { get; set; }
    [Newtonsoft.Json.JsonProperty] public bool IsHarvestOperator { get; set; }
    [Newtonsoft.Json.JsonProperty] public bool IsVariableRateOperator { get; set; }
    [Newtonsoft.Json.JsonProperty] public bool IsSeederOperator { get; set; }
    [Newtonsoft.Json.JsonProperty] public bool IsSoilTestOperator { get; set; }
    [Newtonsoft.Json.JsonProperty] public bool IsFieldOperator { get; set; }
    [Newtonsoft.Json.JsonProperty] public bool IsFertilizerOperator { get; set; }
    [Newtonsoft.Json.JsonProperty] public bool IsFieldScoutingOperator { get; set; }
}
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_SetFarmContactPermissionsResult_V1{
    /// <summary>
    /// Success starts false, so a reply that lacks the property reads as a failure after
    /// deserialization.
    /// </summary>
    public ServerSync_SetFarmContactPermissionsResult_V1()
    {
        Success = false;
    }
    [Newtonsoft.Json.JsonProperty]public bool Success{get;set;}}
public class SetFarmContactPermissionsResult{ 
    /// <summary>
    /// This is the request this result belongs to, and it stays null until assigned.
    /// </summary>
    public ServerSync_SetFarmContactPermissionsRequest_V1 requestobj;
    public bool Errors=false; 
    public bool Success = false;
    public string ErrorMessage = "";}
#endregion;
}
