/*
 * Serializable sync record tying a farm ID to a zone config ID. All GUIDs start as Guid.Empty and
 * Obsolete starts as false.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
	[JsonObject(MemberSerialization.OptIn)]
	public class Obj_FarmZoneConfig_V1 : ISyncObject
	{
		[JsonProperty]
		public Guid FarmZoneConfigID { get; set; }

		[JsonProperty]
		public Guid ZoneConfigID { get; set; }

		[JsonProperty]
		public Guid FarmID { get; set; }

		[JsonProperty]
		public bool Obsolete { get; set; }


		/// <summary>
		/// Alias of FarmZoneConfigID, kept out of JSON because OptIn skips it.
		/// </summary>
		public Guid RowID
		{
			get { return FarmZoneConfigID; }
			set { FarmZoneConfigID = value; }
		}

		public Obj_FarmZoneConfig_V1()
		{
			FarmZoneConfigID = Guid.Empty;
			ZoneConfigID = Guid.Empty;
			FarmID = Guid.Empty;
			Obsolete = false;
		}
	}
}
