/*
 * Serializable sync lookup row holding a rating text and a sort order, keyed by OverallRatingID,
 * which RowID mirrors.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{

	[JsonObject(MemberSerialization.OptIn)]
    public class Obj_OverallRating_V1 : ISyncObject
    {
		[JsonProperty]
		public Guid OverallRatingID { get; set; }
		
		[JsonProperty]
		public string Rating { get; set; }
		
		[JsonProperty]
		public string SortOrder { get; set; }

		[JsonProperty]
		public bool Obsolete { get; set; }

		public Guid RowID
		{
			get { return OverallRatingID; }
			set { OverallRatingID = value; }
		}

		public Obj_OverallRating_V1()
		{
			OverallRatingID = Guid.Empty;
			Rating = "";
			// SortOrder is text, so the default is the string "0", not a number.
			SortOrder = "0";
			Obsolete = false;
		}

    }
}
