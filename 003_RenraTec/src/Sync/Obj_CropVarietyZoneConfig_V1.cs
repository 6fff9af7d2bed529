/*
 * Serializable sync record tying a crop variety ID to a zone config ID, with an Obsolete flag that
 * starts false.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
	[JsonObject(MemberSerialization.OptIn)]
	public class Obj_CropVarietyZoneConfig_V1 : ISyncObject
	{
		[JsonProperty]
		public Guid CropVarietyZoneConfigID { get; set; }

		[JsonProperty]
		public Guid ZoneConfigID { get; set; }

		[JsonProperty]
		public Guid CropVarietyID { get; set; }

		[JsonProperty]
		public bool Obsolete { get; set; }


		/// <summary>
		/// RowID is a second name for CropVarietyZoneConfigID. It has no [JsonProperty], so OptIn
		/// leaves it out of JSON.
		/// </summary>
		public Guid RowID
		{
			get { return CropVarietyZoneConfigID; }
			set { CropVarietyZoneConfigID = value; }
		}

		public Obj_CropVarietyZoneConfig_V1()
		{
			CropVarietyZoneConfigID = Guid.Empty;
			ZoneConfigID = Guid.Empty;
			CropVarietyID = Guid.Empty;
			Obsolete = false;
		}
	}
}
