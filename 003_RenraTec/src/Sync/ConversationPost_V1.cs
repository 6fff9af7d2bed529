/*
 * Serializable record of one conversation post: its text, optional file metadata, read, deleted
 * and modified flags, and a parent post ID. Under opt-in serialization Newtonsoft.Json reads and
 * writes only members marked JsonProperty, and every field starts at zero, empty or Guid.Empty.
 */
using System;

using Newtonsoft.Json;

namespace RenraTec.Sync
{
	[JsonObject(MemberSerialization.OptIn)]
	public class ConversationPost_V1
	{
		[JsonProperty]
		public Guid conversationpostid { get; set; }
		[JsonProperty]
		public Guid conversationid { get; set; }
		[JsonProperty]
		public long datechangedticks { get; set; }
		[JsonProperty]
		public long posttimestampticks { get; set; }
		[JsonProperty]
		public string posttext { get; set; }
		[JsonProperty]
		public Guid filereferenceid { get; set; }
		[JsonProperty]
		public bool deleted { get; set; }
		[JsonProperty]
		public string createdby { get; set; }
		[JsonProperty]
		public Guid contactid { get; set; }
		[JsonProperty]
		public bool read { get; set; }
		[JsonProperty]
		public string sha1checksum { get; set; }
		[JsonProperty]
		public long filesize { get; set; }
		[JsonProperty]
		public string filename { get; set; }
		[JsonProperty]
		public bool modified { get; set; }
		[JsonProperty]
		public Guid parentconversationpostid { get; set; }
		/// <summary>
		/// Marked Obsolete, so code using it gets a build warning, but JsonProperty still keeps it
		/// in the JSON.
		/// </summary>
		[Obsolete("Trying to get rid of this")]
		[JsonProperty]
		public Guid createdbyuserid { get; set; } = Guid.Empty;

		public ConversationPost_V1()
        {
			conversationpostid = Guid.Empty;
			conversationid = Guid.Empty;
			// Ticks start at 0 here, while AddEditConversationPost_Result_V1 stamps the current
			// UTC time.
			datechangedticks = 0;
			posttimestampticks = 0;
			posttext = "";
			filereferenceid = Guid.Empty;
			deleted = false;
			createdby = "";
			contactid = Guid.Empty;
			read = false;
			sha1checksum = "";
			filesize = 0;
			filename = "";
			modified = false;
			parentconversationpostid = Guid.Empty;
		}
	}


}
