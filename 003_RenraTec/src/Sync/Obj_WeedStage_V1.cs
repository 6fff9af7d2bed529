/*
 * Serializable sync row naming a stage text under a WeedID, with a text sort order. RowID aliases
 * WeedStageID and is not serialized under OptIn.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class Obj_WeedStage_V1 : ISyncObject
    {
		[JsonProperty]
		public Guid WeedStageID { get; set; }

		[JsonProperty]
		public Guid WeedID { get; set; }
		
		[JsonProperty]
		public string Stage { get; set; }
		
		[JsonProperty]
		public string SortOrder { get; set; }
		
		[JsonProperty]
		public bool Obsolete { get; set; }

		public Guid RowID
		{
			get { return WeedStageID; }
			set { WeedStageID = value; }
		}

		public Obj_WeedStage_V1()
		{
			WeedStageID = Guid.Empty;
			// Starts as Guid.Empty until a weed ID is assigned.
			WeedID = Guid.Empty;
			Stage = "";
			SortOrder = "0";
			Obsolete = false;
		}

	}
}
