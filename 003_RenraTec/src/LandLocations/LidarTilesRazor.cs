/*
 * Mirrors, as plain Json.NET classes, the JSON that PDAL reports for a point-cloud file.
 * jsonPDALInfo is the root, and its stats hold a list of named statistics and a bbox with an
 * EPSG:4326 part and a native part, each with a bbox and a boundary polygon string. A second
 * group, rooted at jsonPDALMetadataObject, models metadata replies with units and VLR records.
 * Property names follow the JSON keys as written, so default name matching binds them.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenraTec.LandLocations
{
	//  A sample of a string:
	// {"filename": "/media/XXXX/LidarTiles/Tile_rpc-171299-NAD.laz", "pdal_version": "1.7.2 (git-version:9a65ee)", "stats": {"bbox": {"EPSG:4326": {"bbox": {"maxx": -79.7824183723, "maxy": 36.2781153417, "maxz": 149.53, "minx": -79.7940518975, "miny": 36.2689103149, "minz": 125.53}, "boundary": "POLYGON 3D ((-79.794051897481689 36.278115341709011 125.53, -79.782418372271496 36.278115341709011 149.53, -79.7824183722711 36.268910314897134 149.53, -79.794051897481689 36.268910314897134 125.53, -79.794051897481689 36.278115341709011 125.53))"}, "native": {"bbox": {"maxx": 619924.41, "maxy": 4013341.95, "maxz": 149.53, "minx": 619809.68, "miny": 4012321.71, "minz": 125.53}, "boundary": "POLYGON 3D ((619809.68000000098068267 4013341.9500000001387298 125.53, 619924.41000000098068267 4013341.9500000001387298 149.53, 619924.41000000098068267 4012321.7099999999627471 149.53, 619809.68000000098068267 4012321.7099999999627471 125.53, 619809.68000000098068267 4013341.9500000001387298 125.53))"}}, "statistic": [{"average": 144.61928163340945, "count": 1000, "maximum": 149.53, "minimum": 126.46, "name": "Z", "position": 70, "stddev": 6.4620357717631544, "variance": 41.750355000001548}]}}
	//  A more detailed way of viewing it is at: http://jsonprettyprint.org/

	public class jsonPDALInfoBboxEPSG4326
	{
		public jsonPDALInfoBbox2 bbox { get; set; }
		public string boundary { get; set; }
	}

	/// <summary>
	/// Same shape as jsonPDALInfoBboxEPSG4326 but kept as a separate type.
	/// </summary>
	public class jsonPDALInfoBboxNative
	{
		public jsonPDALInfoBbox2 bbox { get; set; }
		public string boundary { get; set; }
	}

	public class jsonPDALInfo
	{
		public string filename { get; set; }
		public string pdal_version { get; set; }
		public jsonPDALInfoStats stats { get; set; }
	}

	public class jsonPDALInfoBbox
	{
		/// <summary>
		/// The key contains a colon, which no C# identifier can hold, so the attribute binds it to
		/// EPSG4326.
		/// </summary>
		[JsonProperty("EPSG:4326")]
		public jsonPDALInfoBboxEPSG4326 EPSG4326 { get; set; }
		public jsonPDALInfoBboxNative native { get; set; }
	}

	public class jsonPDALInfoStatistic
	{
		public double average { get; set; }
		/// <summary>
		/// count and position are int, so a JSON value beyond the Int32 range makes deserialization
		/// fail.
		/// </summary>
		public int count { get; set; }
		public double maximum { get; set; }
		public double minimum { get; set; }
		public string name { get; set; }
		public int position { get; set; }
		public double stddev { get; set; }
		public double variance { get; set; }
	}

	public class jsonPDALInfoStats
	{
		public jsonPDALInfoBbox bbox { get; set; }
		public List<jsonPDALInfoStatistic> statistic { get; set; }
	}



	public class jsonPDALMetadataUnits
	{
		public string horizontal { get; set; }
		public string vertical { get; set; }
	}

    public class jsonPDALMetadataVlr0
    {
        public string data { get; set; }
        public string description { get; set; }
        public int record_id { get; set; }
        public string user_id { get; set; }
    }

    /// <summary>
    /// Has the same members as jsonPDALMetadataVlr0, but the two are separate types.
    /// </summary>
    public class jsonPDALMetadataVlr1
    {
        public string data { get; set; }
        public string description { get; set; }
        public int record_id { get; set; }
        public string user_id { get; set; }
    }

    public class jsonPDALMetadataObject
    {
        public string filename { get; set; }
        public jsonPDALMetadata metadata { get; set; }
        public string pdal_version { get; set; }
    }
}
