/*
 * Serializable sync record tying a weed ID to a zone config ID, with all IDs starting as
 * Guid.Empty.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
	[JsonObject(MemberSerialization.OptIn)]
	public class Obj_WeedZoneConfig_V1 : ISyncObject
	{
		[JsonProperty]
		public Guid WeedZoneConfigID { get; set; }

		[JsonProperty]
		public Guid ZoneConfigID { get; set; }

		[JsonProperty]
		public Guid WeedID { get; set; }

		[JsonProperty]
		public bool Obsolete { get; set; }


		/// <summary>
		/// Alias for WeedZoneConfigID, excluded from JSON by OptIn.
		/// </summary>
		public Guid RowID
		{
			get { return WeedZoneConfigID; }
			set { WeedZoneConfigID = value; }
		}

		public Obj_WeedZoneConfig_V1()
		{
			WeedZoneConfigID = Guid.Empty;
			ZoneConfigID = Guid.Empty;
			WeedID = Guid.Empty;
			Obsolete = false;
		}
	}
}
