/*
 * Serializable sync lookup row pairing a distribution text with a text sort order. Obsolete starts
 * false and all strings start empty.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class Obj_WeedDistribution_V1 : ISyncObject
    {
		[JsonProperty]
		public Guid WeedDistributionID { get; set; }

		[JsonProperty]
		public string Distribution { get; set; }
		
		[JsonProperty]
		public string SortOrder { get; set; }

		[JsonProperty]
		public bool Obsolete { get; set; }

		/// <summary>
		/// Mirrors WeedDistributionID; OptIn keeps it out of JSON.
		/// </summary>
		public Guid RowID
		{
			get { return WeedDistributionID; }
			set { WeedDistributionID = value; }
		}

		public Obj_WeedDistribution_V1()
		{
			WeedDistributionID = Guid.Empty;
			Distribution = "";
			SortOrder = "0";
			Obsolete = false;
		}
	}
}
