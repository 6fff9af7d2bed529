/*
 * Serializable sync row with the same members as Obj_Weed_V1 plus a Country string. RowID aliases
 * WeedID.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
	[JsonObject(MemberSerialization.OptIn)]
    public class Obj_Weed_V2 : ISyncObject
    {
		[JsonProperty]
		public Guid WeedID { get; set; }

		[JsonProperty]
		public string WeedName { get; set; }

		[JsonProperty]
		public Guid WeedTypeID { get; set; }

		[JsonProperty]
		public bool Obsolete { get; set; }

		[JsonProperty]
		public string Country { get; set; }


		public Guid RowID
		{
			get { return WeedID; }
			set { WeedID = value; }
		}

		public Obj_Weed_V2()
		{
			WeedID = Guid.Empty;
			WeedName = "";
			WeedTypeID = Guid.Empty;
			Obsolete = false;
			// Country starts empty, so JSON without it yields an empty string rather than null.
			Country = "";
		}
	}
}
