/*
 * JSON farm entry that adds a FarmContactExists flag to the ID and name, and can be ordered by
 * name.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync.GetFarmsForUser
{
	[JsonObject(MemberSerialization.OptIn)]
	public class Farm_V2 : IComparable<Farm_V2>
	{
		[JsonProperty]
		public Guid FarmID { get; set; }
		[JsonProperty]
		public string FarmName { get; set; }

		[JsonProperty]
		public bool FarmContactExists { get; set; }

		public Farm_V2()
		{
			FarmID = Guid.Empty;
			FarmName = "";
			FarmContactExists = false;
		}

		/// <summary>
		/// Compares by FarmName with string.CompareTo, so List&lt;Farm_V2&gt;.Sort() orders farms
		/// by name; a null other throws.
		/// </summary>
		public int CompareTo(Farm_V2 other)
		{
			return this.FarmName.CompareTo(other.FarmName);
		}
	}
}
