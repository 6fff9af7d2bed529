namespace RenraTec.LandLocations
{
	/// <summary>
	/// The bbox block of PDAL's info output, as in the sample in LidarTilesRazor.cs.
	/// </summary>
	public class jsonPDALInfoBbox2
	{
		public double maxx { get; set; }
		public double maxy { get; set; }
		public double maxz { get; set; }
		public double minx { get; set; }
		public double miny { get; set; }
		public double minz { get; set; }
	}

	/// <summary>
	/// The metadata block of PDAL's output: the units and the first two variable-length records.
	/// </summary>
	public class jsonPDALMetadata
	{
		public jsonPDALMetadataUnits units { get; set; }
		public jsonPDALMetadataVlr0 vlr_0 { get; set; }
		public jsonPDALMetadataVlr1 vlr_1 { get; set; }
	}
}
