/*
 * Contracts for the server's box queries: connected box names, boxes with location details, the
 * farms and fields tied to one box over a tick range, and the dates a box was used. Each query has
 * an opt-in serialized result with a Success flag and a list. Each also has a matching wrapper
 * that adds client-side Errors and ErrorMessage and leaves Result null until assigned. Box names
 * appear as plain strings both in the returned lists and as the key in the two requests that take
 * one.
 */
using System;using System.Collections.Generic;using System.Text;using System.Threading.Tasks;namespace RenraTec.Sync{
#region ServerSync_GetSybebexBoxesConnected_Result_V1
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_GetSybebexBoxesConnected_Result_V1
{
    /// <summary>
    /// Only the names of connected boxes come back here, not the detail records returned by the
    /// GetSybebexBoxes call.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]public List<string> SybebexBoxes { get; set; }=new List<string>();
    [Newtonsoft.Json.JsonProperty]public bool Success { get; set; }
}
public class SybebexBox_GetSybebexBoxesConnected_Result
{
    public bool Errors=false;
    public ServerSync_GetSybebexBoxesConnected_Result_V1 Result;
    public string ErrorMessage = "";
}
#endregion
#region ServerSync_GetSybebexBoxes_Request_V1
/// <summary>
/// This class has no members, so it always serializes as an empty JSON object.
/// </summary>
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_GetSybebexBoxes_Request_V1
{
}
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_GetSybebexBoxes_Result_V1
{
    [Newtonsoft.Json.JsonProperty]public bool Success { get; set; }
    [Newtonsoft.Json.JsonProperty]public List<ServerSync_GetSybebexBoxes_SybebexBox_Result_V1> SybebexBoxes { get; set; }=new List<ServerSync_GetSybebexBoxes_SybebexBox_Result_V1>();
}
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_GetSybebexBoxes_SybebexBox_Result_V1
{
    [Newtonsoft.Json.JsonProperty] public string SybebexBoxName { get; set; } = "";
    [Newtonsoft.Json.JsonProperty] public string Notes { get; set; } = "";
    /// <summary>
    /// Latitude and Longitude have no initializer, so a box missing them reads as 0, 0 rather than
    /// as unknown.
    /// </summary>
    [Newtonsoft.Json.JsonProperty] public double Latitude { get; set; }
    [Newtonsoft.Json.JsonProperty] public double Longitude { get; set; }
    [Newtonsoft.Json.JsonProperty] public string LandLocation { get; set; } = "";
    [Newtonsoft.Json.JsonProperty] public string Country { get; set; } = "";
    [Newtonsoft.Json.JsonProperty] public string State { get; set; } = "";
    [Newtonsoft.Json.JsonProperty] public string City { get; set; } = "";
    /// <summary>
    /// This is a raw tick count kept as a long rather than a DateTime; 0 is what remains when the
    /// server sends none.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]public long LastKnownDateTicks { get; set; }=0;
    /// <summary>
    /// The legal field boundary is held as a Well-Known Text string.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]public string LegalFieldBoundaryWKT { get; set; }="";
}
public class SybebexBox_GetSybebexBoxes_Result
{
    public bool Errors=false;
    public ServerSync_GetSybebexBoxes_Result_V1 Result;
    public string ErrorMessage = "";
}
#endregion
#region ServerSync_GetSybebexBoxFarmsAndFields_Request_V1
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_GetSybebexBoxFarmsAndFields_Request_V1
{
    [Newtonsoft.Json.JsonProperty]public string SybebexBoxName{get;set;}="";
    /// <summary>
    /// startTicks and endTicks have no initializer and default to 0, so a request sent without
    /// setting them covers the range 0 to 0.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]public long startTicks{get;set;}
    [Newtonsoft.Json.JsonProperty]public long endTicks{get;set;}
}
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_GetSybebexBoxFarmsAndFields_Result_V1
{
    [Newtonsoft.Json.JsonProperty]public bool Success { get; set; }
    /// <summary>
    /// Results nest two levels deep: each farm holds its own list of fields, each field with its
    /// name.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]public List<ServerSync_GetSybebexBoxes_GetSybebexBoxFarmsAndFields_Farm_Result_V1> Farms { get; set; }=new List<ServerSync_GetSybebexBoxes_GetSybebexBoxFarmsAndFields_Farm_Result_V1>();

    public void AddIfNotExisting(string farmName, string fieldName)
    {

    }
}
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_GetSybebexBoxes_GetSybebexBoxFarmsAndFields_Farm_Result_V1
{
    [Newtonsoft.Json.JsonProperty] public string FarmName { get; set; } = "";
    /// <summary>
    /// Fields starts as an empty list, so a farm deserialized without a Fields property still has a
    /// list to iterate.
    /// </summary>
    [Newtonsoft.Json.JsonProperty] public List<ServerSync_GetSybebexBoxes_GetSybebexBoxFarmsAndFields_Field_Result_V1> Fields { get; set; } = new List<ServerSync_GetSybebexBoxes_GetSybebexBoxFarmsAndFields_Field_Result_V1>();
}
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_GetSybebexBoxes_GetSybebexBoxFarmsAndFields_Field_Result_V1
{
    [Newtonsoft.Json.JsonProperty] public string FieldName { get; set; } = "";
}
public class SybebexBox_GetSybebexBoxFarmsAndFields_Result
{
    public bool Errors=false;
    /// <summary>
    /// This stays null until a reply is assigned.
    /// </summary>
    public ServerSync_GetSybebexBoxFarmsAndFields_Result_V1 Result;
    public string ErrorMessage = "";
}
#endregion
#region ServerSync_GetSybebexBoxUsedDates_Request_V1
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_GetSybebexBoxUsedDates_Request_V1
{
    [Newtonsoft.Json.JsonProperty]public string SybebexBoxName { get; set; }="";
}
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_GetSybebexBoxUsedDates_Result_V1
{
    [Newtonsoft.Json.JsonProperty]public bool Success { get; set; }
    [Newtonsoft.Json.JsonProperty]public List<ServerSync_GetSybebexBoxUsedDates_UsedDate_Result_V1> UsedDates { get; set; }=new List<ServerSync_GetSybebexBoxUsedDates_UsedDate_Result_V1>();
}
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_GetSybebexBoxUsedDates_UsedDate_Result_V1
{
    /// <summary>
    /// Month is text while Year and Day are integers, so building a DateTime from an entry needs
    /// Month parsed first.
    /// </summary>
    [Newtonsoft.Json.JsonProperty] public string Month { get; set; } = "";
    [Newtonsoft.Json.JsonProperty] public int Year { get; set; }
    [Newtonsoft.Json.JsonProperty] public int Day { get; set; }
}
public class SybebexBox_GetSybebexBoxUsedDates_Result
{
    public bool Errors=false;
    public ServerSync_GetSybebexBoxUsedDates_Result_V1 Result;
    public string ErrorMessage = "";
}
#endregion
}
