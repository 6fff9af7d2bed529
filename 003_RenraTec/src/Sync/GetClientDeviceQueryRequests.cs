using System;
using System.Collections.Generic;
using System.Net.Http;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;

using Newtonsoft.Json;


namespace RenraTec.Sync
{
    /// <summary>
    /// Result may be null when Errors is true.
    /// </summary>
    public class GetClientDeviceQueryRequestsResult
    {
        public bool Errors;
        public ServerSync_GetClientDeviceQueries_Result_V1 Result;
        public string ErrorMessage = "";
    }

    /// <summary>
    /// Gets all of the queries for the database. 
    /// 
    /// Primarily used for SqlDesktop however can also be used by partners
    /// in unsupported situations such as first time use and further usage as
    /// required when all other options have been explored.
    /// 
    /// URL: AnyServer
    /// Method: POST
    /// </summary>
    public class ServerSync_GetClientDeviceQueries_Request_V1
    {
        /// <summary>
        /// There is no OptIn here, so every public property is serialized under its C# name.
        /// </summary>
        public Guid ClientDeviceID { get; set; } = Guid.Empty;
    }

    public class ServerSync_GetClientDeviceQueries_Result_V1
    {
        /// <summary>
        /// JsonProperty has no effect on the choice of members here because the class has no OptIn
        /// attribute.
        /// </summary>
        [JsonProperty] public List<ServerSync_GetClientDeviceQueries_Result_Row_V1> Requests { get; set; } = new List<ServerSync_GetClientDeviceQueries_Result_Row_V1>();
    }

    public class ServerSync_GetClientDeviceQueries_Result_Row_V1
    {
        public Guid ClientDeviceQueryRequestID { get; set; } = Guid.Empty;
        public Guid ClientDeviceID { get; set; } = Guid.Empty;
        /// <summary>
        /// WhichDatabase tells the client which database to run RequestSQL against.
        /// </summary>
        public string WhichDatabase { get; set; } = "";
        public string RequestSQL { get; set; } = "";
    }
}
