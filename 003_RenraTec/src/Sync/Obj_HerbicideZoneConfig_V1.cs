/*
 * Serializable sync record tying a herbicide ID to a zone config ID. Because of OptIn, only
 * members marked [JsonProperty] are serialized.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
	public class Obj_HerbicideZoneConfig_V1 : ISyncObject
	{
		[JsonProperty]
		public Guid HerbicideZoneConfigID { get; set; }

		[JsonProperty]
		public Guid ZoneConfigID { get; set; }

		[JsonProperty]
		public Guid HerbicideID { get; set; }

		[JsonProperty]
		public bool Obsolete { get; set; }


		/// <summary>
		/// Setting RowID changes HerbicideZoneConfigID, since both name one stored value.
		/// </summary>
		public Guid RowID
		{
			get { return HerbicideZoneConfigID; }
			set { HerbicideZoneConfigID = value; }
		}

		public Obj_HerbicideZoneConfig_V1()
		{
			HerbicideZoneConfigID = Guid.Empty;
			ZoneConfigID = Guid.Empty;
			HerbicideID = Guid.Empty;
			Obsolete = false;
		}
	}
}
