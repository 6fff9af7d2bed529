/*
 * Serializable sync record tying a crop ID to a zone config ID. Under OptIn, only the
 * [JsonProperty] members reach JSON.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class Obj_CropZoneConfig_V1 : ISyncObject
    {
		[JsonProperty]
		public Guid CropZoneConfigID { get; set; }

		[JsonProperty]
		public Guid ZoneConfigID { get; set; }

		[JsonProperty]
		public Guid CropID { get; set; }

		[JsonProperty]
		public bool Obsolete { get; set; }

		/// <summary>
		/// Reads and writes CropZoneConfigID, so both always hold the same value.
		/// </summary>
		public Guid RowID
		{
			get { return CropZoneConfigID; }
			set { CropZoneConfigID = value; }
		}

		public Obj_CropZoneConfig_V1()
		{
			CropZoneConfigID = Guid.Empty;
			ZoneConfigID = Guid.Empty;
			CropID = Guid.Empty;
			Obsolete = false;
		}
	}
}
