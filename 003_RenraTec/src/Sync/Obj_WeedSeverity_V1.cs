/*
 * Serializable sync lookup row for a severity text and its sort order, keyed by WeedSeverityID.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
	[JsonObject(MemberSerialization.OptIn)]
    public class Obj_WeedSeverity_V1 : ISyncObject
    {
		[JsonProperty]
		public Guid WeedSeverityID { get; set; }
		
		[JsonProperty]
		public string Severity { get; set; }
		
		[JsonProperty]
		public string SortOrder { get; set; }

		[JsonProperty]
		public bool Obsolete { get; set; }
		
		public Guid RowID
		{
			get { return WeedSeverityID; }
			set { WeedSeverityID = value; }
		}

		public Obj_WeedSeverity_V1()
		{
			WeedSeverityID = Guid.Empty;
			Severity = "";
			// Sort order is stored as a string, defaulting to "0".
			SortOrder = "0";
			Obsolete = false;
		}
	}
}
