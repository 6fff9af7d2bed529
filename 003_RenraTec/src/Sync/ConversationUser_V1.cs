/*
 * Holds one member of a conversation: contact ID, first and last name, admin, read-only and
 * deleted flags, and change ticks.
 */
using System;

namespace RenraTec.Sync
{
	public class ConversationUser_V1
    {
		public Guid conversationid { get; set; } = Guid.Empty;
		public Guid contactid { get; set; } = Guid.Empty;
		public string firstname { get; set; } = "";
		public string lastname { get; set; } =  "";
		public long datechangedticks { get; set; }
		public bool deleted { get; set; }
		public bool isadmin { get; set; }
		public bool isreadonly { get; set; }
		/// <summary>
		/// Picture and thumbnail each use a key, size and extension; keys default to empty and
		/// sizes to 0.
		/// </summary>
		public string profilepicture_key { get; set; } = "";
		public long profilepicture_size { get; set; }
		public string profilepicture_extension { get; set; } = "";
		public string profilepicturethumbnail_key { get; set; } = "";
		public long profilepicturethumbnail_size { get; set; }
		public string profilepicturethumbnail_extension { get; set; } = "";
	}

}
