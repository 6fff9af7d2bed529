/*
 * Serializable sync record naming a zone config with a description and abbreviation, keyed by
 * ZoneConfigID, which RowID mirrors.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
	[JsonObject(MemberSerialization.OptIn)]
	public class Obj_ZoneConfig_V1 : ISyncObject
	{
		[JsonProperty]
		public Guid ZoneConfigID { get; set; }

		[JsonProperty]
		public string ZoneConfigName { get; set; }

		[JsonProperty]
		public string Description { get; set; }

		[JsonProperty]
		public string Abbrev { get; set; }

		[JsonProperty]
		public bool Obsolete { get; set; }

		public Guid RowID
		{
			get { return ZoneConfigID; }
			set { ZoneConfigID = value; }
		}

		/// <summary>
		/// Sets nothing, so the strings stay null until assigned or read from JSON.
		/// </summary>
		public Obj_ZoneConfig_V1()
		{
		}
	}
}
