/*
 * Builds a list of Farm_V1 entries one AddFarm call at a time and serializes the whole result with
 * Json.NET.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenraTec.Sync.GetFarmsForUser
{
	[JsonObject(MemberSerialization.OptIn)]
	public class GetFarmsResult_V1
	{
		[JsonProperty]
		public List<Farm_V1> Farms { get; set; }

		public GetFarmsResult_V1()
		{
			Farms = new List<Farm_V1>();
		}

		/// <summary>
		/// There is no duplicate check: adding the same FarmID twice produces two entries.
		/// </summary>
		public void AddFarm(Guid FarmID, string FarmName)
		{
			Farm_V1 entry = new Farm_V1();
			entry.FarmID = FarmID;
			entry.FarmName = FarmName;
			Farms.Add(entry);
		}

		public string ToJson()
		{
			return JsonConvert.SerializeObject(this);
		}
	}
}
