/*
 * Shapes for the outcomes of submitting changes. SubmitChangesAsyncResult holds a request ID.
 * SubmitChangesAsyncGetResultResult wraps the server's status and its per-change strings.
 * SubmitChangesResult holds those strings directly.
 */
using System;using System.Collections.Generic;using System.Text;using System.Threading.Tasks;using RenraTec.Sync;namespace RenraTec.Sync{
#region _ServerSync_SubmitChangesAsync

public class SubmitChangesAsyncGetResultResult
{
    public ServerSync_SubmitChangesAsync_Result_V1 result;
    public bool Errors=false;
    public string ErrorMessage = "";
}

[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public class ServerSync_SubmitChangesAsync_Result_V1
{
    public ServerSync_SubmitChangesAsync_Result_V1()
    {
        // Succeeded and Failed are separate flags that both start false. A reply with neither set
        // is therefore a state of its own, distinct from both success and failure.
        Succeeded = false;
        Failed = false;
        ChangeResults = new List<string>();
    }
    [Newtonsoft.Json.JsonProperty]
    public bool Succeeded { get; set; }
    [Newtonsoft.Json.JsonProperty]
    public bool Failed { get; set; }
    [Newtonsoft.Json.JsonProperty]
    public List<string> ChangeResults { get; set; }
}
public class SubmitChangesAsyncResult
{
    public bool Errors=false;
    public Guid submitChangesAsyncRequestID = Guid.Empty;
    public string ErrorMessage = "";
}
public class SubmitChangesResult
{
    public bool Errors=false;
    public List<string> ChangeResults = new List<string>();
    public string ErrorMessage = "";
}
#endregion
}
