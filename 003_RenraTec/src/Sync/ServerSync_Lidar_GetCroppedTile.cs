/*
 * Defines the request and reply bodies for the cropped-tile Lidar call in two versions. It also
 * adds wrappers that pair each reply with Errors and ErrorMessage, the same way the John Deere
 * wrappers do. V2 adds generateADMSFriendlyTiles and epsgprojection to the request and a tiles
 * list to the reply, while the V1 reply carries only the verdict. Property names are the JSON keys
 * exactly as declared, including the lower case and double underscores, because Newtonsoft opt-in
 * serialisation writes them that way.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    // /api1/Lidar/GetLidarCroppedTile(_V2): tiles cut to a box in EPSG:4326.

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_Lidar_GetCroppedTile_Request_V1
    {
        /// <summary>
        /// Source tile paths. The list starts empty, so a request sent without adding any posts an
        /// empty array.
        /// </summary>
        [JsonProperty]
        public List<string> hugeTiles__filenamePath { get; set; } = new List<string>();

        /// <summary>
        /// The four bounds form the crop box and are sent as set. For example, minX 1.0, maxX 1.5,
        /// minY 52.0 and maxY 52.4 describe a box 0.5 by 0.4 degrees. Nothing here checks that each
        /// min is below its max.
        /// </summary>
        [JsonProperty]
        public double croppedBoundary_maxX__4326 { get; set; }

        [JsonProperty]
        public double croppedBoundary_minX__4326 { get; set; }

        [JsonProperty]
        public double croppedBoundary_maxY__4326 { get; set; }

        [JsonProperty]
        public double croppedBoundary_minY__4326 { get; set; }
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_Lidar_GetCroppedTile_Request_V2
    {
        [JsonProperty]
        public List<string> hugeTiles__filenamePath { get; set; } = new List<string>();

        [JsonProperty]
        public double croppedBoundary_maxX__4326 { get; set; }

        [JsonProperty]
        public double croppedBoundary_minX__4326 { get; set; }

        [JsonProperty]
        public double croppedBoundary_maxY__4326 { get; set; }

        [JsonProperty]
        public double croppedBoundary_minY__4326 { get; set; }

        [JsonProperty]
        public bool generateADMSFriendlyTiles { get; set; }

        /// <summary>
        /// Defaults to 0 when not set, and the value is sent unchanged.
        /// </summary>
        [JsonProperty]
        public int epsgprojection { get; set; }
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_Lidar_GetCroppedTile_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_Lidar_GetCroppedTile_Result_V2
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";

        /// <summary>
        /// Starts empty, so a reply that omits tiles yields an empty list rather than null.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_Lidar_GetCroppedTile_Tile_Result_V2> tiles { get; set; } = new List<ServerSync_Lidar_GetCroppedTile_Tile_Result_V2>();
    }

    public class Lidar_GetCroppedTile_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        /// <summary>
        /// Null unless a V1 reply was parsed; the V2 wrapper below holds its reply the same way.
        /// </summary>
        public ServerSync_Lidar_GetCroppedTile_Result_V1 Result = null;
    }

    public class Lidar_GetCroppedTile_V2_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        public ServerSync_Lidar_GetCroppedTile_Result_V2 Result = null;
    }
}
