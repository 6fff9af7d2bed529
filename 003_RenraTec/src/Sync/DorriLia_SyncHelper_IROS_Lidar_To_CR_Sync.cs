/*
 * Request and reply shapes for asking the lidar tile service which tiles cover a WKT geometry,
 * plus the reply for one cropped tile. V1 and V2 differ only in V2's ADMS-friendly flag, on both
 * the request and each tile, and in the tile type each reply's list holds. Each reply carries a
 * tile count, a tile list, Success and ErrorMessage. Every class is OptIn with every member
 * marked, and unset values keep MinValue or empty defaults that a reader can test for.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Lidar_GetLidarTilesGivenWKT_Request_V1
    {
        /// <summary>
        /// Geometry to search with, as WKT; an empty string is sent if the caller sets nothing.
        /// </summary>
        [JsonProperty] public string wkt { get; set; } = string.Empty;     
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Lidar_GetLidarTilesGivenWKT_Request_V2
    {
        [JsonProperty] public string wkt { get; set; } = string.Empty;
        /// <summary>
        /// Defaults to true, so a caller that never sets it asks for ADMS-friendly tiles.
        /// </summary>
        [JsonProperty] public bool GenerateADMSFriendlyTiles { get; set; } = true;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Lidar_GetLidarTilesGivenWKT_Result_V1
    {
        /// <summary>
        /// Sent as its own number; nothing in this class keeps it equal to tiles.Count, so code
        /// should not assume they match.
        /// </summary>
        [JsonProperty] public int tilesFound { get; set; }
        /// <summary>
        /// Starts empty, so a reply that omits tiles still yields a list to loop over.
        /// </summary>
        [JsonProperty] public List<ServerSync_Lidar_GetLidarTilesGivenWKT_Tile_Result_V1> tiles { get; set; } = new List<ServerSync_Lidar_GetLidarTilesGivenWKT_Tile_Result_V1>();

        [JsonProperty] public bool Success { get; set; }
        [JsonProperty] public string ErrorMessage { get; set; } = "";
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Lidar_GetLidarTilesGivenWKT_Result_V2
    {
        [JsonProperty] public int tilesFound { get; set; }
         
        /// <summary>
        /// Same as V1, but typed to the V2 tile, which adds generateADMSFriendlyTiles.
        /// </summary>
        [JsonProperty] public List<ServerSync_Lidar_GetLidarTilesGivenWKT_Tile_Result_V2> tiles { get; set; } = new List<ServerSync_Lidar_GetLidarTilesGivenWKT_Tile_Result_V2>();

        [JsonProperty] public bool Success { get; set; }
        [JsonProperty] public string ErrorMessage { get; set; } = "";
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Lidar_GetLidarTilesGivenWKT_Tile_Result_V1
    {
        [JsonProperty] public bool downloadCroppedTile__bool { get; set; } = false;
        [JsonProperty] public string provider__text { get; set; } = string.Empty;
        [JsonProperty] public string project__text { get; set; } = string.Empty;
        [JsonProperty] public string tilereference__text { get; set; } = string.Empty;
        [JsonProperty] public string shapewkt__text { get; set; } = string.Empty;
        /// <summary>
        /// Unset dates stay DateTime.MinValue, which a reader tests for instead of null, since
        /// DateTime is a value type.
        /// </summary>
        [JsonProperty] public DateTime lidar_observed_utc { get; set; } = DateTime.MinValue;
        [JsonProperty] public DateTime last_modified_utc { get; set; } = DateTime.MinValue; //essentially equivalent to "observed-since" date from the provider
        [JsonProperty] public string server__text { get; set; } = string.Empty;
        [JsonProperty] public string filepath__text { get; set; } = string.Empty; //flavored S3 URI such as s3://tile-cache/, however, is not valid S3 URI since it is missing region, format s3://<bucket>/path_without_any_'/'start 
        /// <summary>
        /// Extents in the 4326 system, versus the __orig set below in the system named by
        /// origepsg__int; unset values stay Double.MinValue, which a reader can tell apart from a
        /// real coordinate of 0.
        /// </summary>
        [JsonProperty] public double maxextentx__4326 { get; set; } = Double.MinValue;
        [JsonProperty] public double maxextenty__4326 { get; set; } = Double.MinValue;
        [JsonProperty] public double minextentx__4326 { get; set; } = Double.MinValue;
        [JsonProperty] public double minextenty__4326 { get; set; } = Double.MinValue;

        [JsonProperty] public double maxextentx__orig { get; set; } = Double.MinValue;
        [JsonProperty] public double maxextenty__orig { get; set; } = Double.MinValue;
        [JsonProperty] public double minextentx__orig { get; set; } = Double.MinValue;
        [JsonProperty] public double minextenty__orig { get; set; } = Double.MinValue;
        /// <summary>
        /// EPSG code of the __orig extents; it stays Int32.MinValue when the reply leaves it out.
        /// </summary>
        [JsonProperty] public int origepsg__int { get; set; } = Int32.MinValue;
        /// <summary>
        /// The default is Int32.MinValue widened to long, -2147483648, not long.MinValue, so an
        /// unset test must compare against that value.
        /// </summary>
        [JsonProperty] public long filesize__bigint { get; set; } = Int32.MinValue;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Lidar_GetLidarTilesGivenWKT_Tile_Result_V2
    {
        /// <summary>
        /// Repeats every V1 tile field with the same defaults; only generateADMSFriendlyTiles below
        /// is new.
        /// </summary>
        [JsonProperty] public bool downloadCroppedTile__bool { get; set; } = false;
        [JsonProperty] public string provider__text { get; set; } = string.Empty;
        [JsonProperty] public string project__text { get; set; } = string.Empty;
        [JsonProperty] public string tilereference__text { get; set; } = string.Empty;
        [JsonProperty] public string shapewkt__text { get; set; } = string.Empty;
        [JsonProperty] public DateTime lidar_observed_utc { get; set; } = DateTime.MinValue;
        [JsonProperty] public DateTime last_modified_utc { get; set; } = DateTime.MinValue; //essentially equivalent to "observed-since" date from the provider
        [JsonProperty] public string server__text { get; set; } = string.Empty;
        [JsonProperty] public string filepath__text { get; set; } = string.Empty; //flavored S3 URI such as s3://tile-cache/, however, is not valid S3 URI since it is missing region, format s3://<bucket>/path_without_any_'/'start 
        [JsonProperty] public double maxextentx__4326 { get; set; } = Double.MinValue;
        [JsonProperty] public double maxextenty__4326 { get; set; } = Double.MinValue;
        [JsonProperty] public double minextentx__4326 { get; set; } = Double.MinValue;
        [JsonProperty] public double minextenty__4326 { get; set; } = Double.MinValue;

        [JsonProperty] public double maxextentx__orig { get; set; } = Double.MinValue;
        [JsonProperty] public double maxextenty__orig { get; set; } = Double.MinValue;
        [JsonProperty] public double minextentx__orig { get; set; } = Double.MinValue;
        [JsonProperty] public double minextenty__orig { get; set; } = Double.MinValue;
        [JsonProperty] public int origepsg__int { get; set; } = Int32.MinValue;
        [JsonProperty] public long filesize__bigint { get; set; } = Int32.MinValue;

        /// <summary>
        /// Defaults to true like the V2 request flag, so a reply that omits it reads as true.
        /// </summary>
        [JsonProperty] public bool generateADMSFriendlyTiles { get; set; } = true;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Lidar_GetCroppedTile_Tile_Result_V2
    {
        /// <summary>
        /// The default is an empty string, so a null here comes only from the JSON itself.
        /// </summary>
        [JsonProperty] public string parentFile__filenamePath { get; set; } = string.Empty; //can be null if the source file is a tile-cache .LAZ
        /// <summary>
        /// One flag for each numbered step of the crop, so a caller can see which step failed
        /// rather than a single pass or fail; all start false.
        /// </summary>
        [JsonProperty] public bool action01_SSHLoginOK { get; set; }
        [JsonProperty] public bool action02_CropActionOK { get; set; }
        [JsonProperty] public bool action03_DownloadCropedTileOK { get; set; }
        [JsonProperty] public bool action04_CleanUpCropedTileOK { get; set; }
        [JsonProperty] public bool wasConvertedToMakeWorkableInADMS { get; set; }

        /// <summary>
        /// Free text from the server describing the crop; empty by default.
        /// </summary>
        [JsonProperty] public string operationFeedback { get; set; } = string.Empty;
        [JsonProperty] public string project__text { get; set; } = string.Empty;
        [JsonProperty] public string tilereference__text { get; set; } = string.Empty;
        /// <summary>
        /// Base64 text is about four thirds the size of the bytes it encodes.
        /// </summary>
        [JsonProperty] public string cropppedTile__string { get; set; } = string.Empty; //exported cropped LIDAR "LAZ" file in ASCII + privatezip + base64 encoded format
        [JsonProperty] public string shapewkt__text { get; set; } = string.Empty;
        [JsonProperty] public DateTime lidar_observed_utc { get; set; } = DateTime.MinValue;
        [JsonProperty] public DateTime last_modified_utc { get; set; } = DateTime.MinValue; //essentially equivalent to "observed-since" date from the provider
        [JsonProperty] public string server__text { get; set; } = string.Empty;
        [JsonProperty] public string filepath__text { get; set; } = string.Empty; //flavored S3 URI such as s3://tile-cache/, however, is not valid S3 URI since it is missing region, format s3://<bucket>/path_without_any_'/'start 
        [JsonProperty] public double maxextentx__4326 { get; set; } = Double.MinValue;
        [JsonProperty] public double maxextenty__4326 { get; set; } = Double.MinValue;
        [JsonProperty] public double minextentx__4326 { get; set; } = Double.MinValue;

        /// <summary>
        /// Same Int32.MinValue defaults as the tile classes, so the same sentinel checks apply.
        /// </summary>
        [JsonProperty] public int origepsg__int { get; set; } = Int32.MinValue;
        [JsonProperty] public long filesize__bigint { get; set; } = Int32.MinValue;
        
    }
}
