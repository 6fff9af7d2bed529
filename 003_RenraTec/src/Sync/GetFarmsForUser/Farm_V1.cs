/*
 * JSON farm entry holding an ID and a name, which default to Guid.Empty and an empty string.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync.GetFarmsForUser
{
	[JsonObject(MemberSerialization.OptIn)]
	public class Farm_V1
	{
		[JsonProperty]
		public Guid FarmID { get; set; }
		[JsonProperty]
		public string FarmName { get; set; }

		public Farm_V1()
		{
			FarmID = Guid.Empty;
			FarmName = "";
		}
	}
}
