/*
 * Collects Farm_V2 entries with at most one per FarmID and serializes them to JSON with Json.NET.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace RenraTec.Sync.GetFarmsForUser
{
	[JsonObject(MemberSerialization.OptIn)]
	public class GetFarmsResult_V2
	{
		[JsonProperty]
		public List<Farm_V2> Farms { get; set; }

		public GetFarmsResult_V2()
		{
			Farms = new List<Farm_V2>();
		}

		public void AddFarm(Guid FarmID, string FarmName, bool FarmContactExists)
		{
			// addNewEntry becomes true when a farm with this ID is already listed, and the add is
			// skipped in that case. The first call for an ID therefore wins: adding ID X as
			// "North" and then as "South" keeps only "North".
			bool addNewEntry = false;

			List<Farm_V2> DataEntries = Farms.Where(t => t.FarmID == FarmID).ToList();

			if (DataEntries != null && DataEntries.Count > 0)
			{
				addNewEntry = true;
			}

			if (!addNewEntry)
			{
				Farm_V2 entry = new Farm_V2();

				entry.FarmID = FarmID;
				entry.FarmName = FarmName;
				entry.FarmContactExists = FarmContactExists;

				Farms.Add(entry);
			}
		}

		public string ToJson()
		{
			return JsonConvert.SerializeObject(this);
		}
	}
}
