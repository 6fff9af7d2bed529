/*
 * Message shapes for three PostGIS geometry calls, contains, difference and union, each exchanging
 * geometries as WKT strings. Each call has an OptIn request with wkt_A and wkt_B, a server result
 * with Success and ErrorMessage, and a wrapper holding a client-side Errors flag, message and the
 * server result, which is null until set.
 */
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;

namespace RenraTec.Sync
{
    public class PostGIS_ST_Contains_Result
    {
        public bool Errors = false;
        public ServerSync_PostGIS_ST_Contains_Result_V1 Result;
        public string ErrorMessage = "";
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_PostGIS_ST_Contains_Request_V1
    {
        [JsonProperty] public string wkt_A { get; set; } = string.Empty;
        [JsonProperty] public string wkt_B { get; set; } = string.Empty;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_PostGIS_ST_Contains_Result_V1
    {
        [JsonProperty] public bool Success { get; set; }
        [JsonProperty] public string ErrorMessage { get; set; } = "";
        /// <summary>
        /// The server's answer to whether geometry A contains geometry B; the order of the
        /// arguments matters, since swapping wkt_A and wkt_B asks the reverse question.
        /// </summary>
        [JsonProperty] public bool aContainsB { get; set; }
    }
    public class PostGIS_ST_Difference_Result
    {
        public bool Errors = false;
        public ServerSync_PostGIS_ST_Difference_Result_V1 Result;
        public string ErrorMessage = "";
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_PostGIS_ST_Difference_Request_V1
    {
        [JsonProperty] public string wkt_A { get; set; } = string.Empty;
        [JsonProperty] public string wkt_B { get; set; } = string.Empty;

    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_PostGIS_ST_Difference_Result_V1
    {
        [JsonProperty] public bool Success { get; set; }
        [JsonProperty] public string ErrorMessage { get; set; } = "";
        /// <summary>
        /// Resulting geometry as WKT; for ST_Difference this is the part of A outside B, so the
        /// order of wkt_A and wkt_B matters here too.
        /// </summary>
        [JsonProperty] public string wkt { get; set; } = string.Empty;

    }

    public class PostGIS_ST_Union_Result
    {
        public bool Errors = false;
        public ServerSync_PostGIS_ST_Union_Result_V1 Result;
        public string ErrorMessage = "";
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_PostGIS_ST_Union_Request_V1
    {
        [JsonProperty] public string wkt_A { get; set; } = string.Empty;
        [JsonProperty] public string wkt_B { get; set; } = string.Empty;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_PostGIS_ST_Union_Result_V1
    {
        [JsonProperty] public bool Success { get; set; }
        [JsonProperty] public string ErrorMessage { get; set; } = "";
        /// <summary>
        /// Unlike difference, the union does not depend on which geometry is sent as A.
        /// </summary>
        [JsonProperty] public string wkt { get; set; } = string.Empty;
    }
}
