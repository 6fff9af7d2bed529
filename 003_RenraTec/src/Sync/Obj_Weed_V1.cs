/*
 * Serializable sync row for a weed name, linked to a weed type by WeedTypeID. RowID aliases WeedID
 * and stays out of JSON.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
	[JsonObject(MemberSerialization.OptIn)]
    public class Obj_Weed_V1 : ISyncObject
    {
		[JsonProperty]
		public Guid WeedID { get; set; }
		
		[JsonProperty]
		public string WeedName { get; set; }
		
		[JsonProperty]
		public Guid WeedTypeID { get; set; }

		[JsonProperty]
		public bool Obsolete { get; set; }

		public Guid RowID
		{
			get { return WeedID; }
			set { WeedID = value; }
		}

		public Obj_Weed_V1()
		{
			WeedID = Guid.Empty;
			// Empty rather than null, so a new weed has a non-null name.
			WeedName = "";
			WeedTypeID = Guid.Empty;
			Obsolete = false;
		}
	}
}
