/*
 * Serializable sync lookup row for a weed type name and a text sort order, keyed by WeedTypeID.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
	[JsonObject(MemberSerialization.OptIn)]
    public class Obj_WeedType_V1 : ISyncObject
    {
		[JsonProperty]
		public Guid WeedTypeID { get; set; }
		
		[JsonProperty]
		public string WeedTypeName { get; set; }
		
		[JsonProperty]
		public string SortOrder { get; set; }

		[JsonProperty]
		public bool Obsolete { get; set; }
		
		/// <summary>
		/// Same value as WeedTypeID, left out of JSON because it lacks [JsonProperty].
		/// </summary>
		public Guid RowID
		{
			get { return WeedTypeID; }
			set { WeedTypeID = value; }
		}

		public Obj_WeedType_V1()
		{
			WeedTypeID = Guid.Empty;
			WeedTypeName = "";
			SortOrder = "0";
			Obsolete = false;
		}
	}
}
