/*
 * Request and result shapes for changing conversations, their users, shares, tags and posts, and
 * for marking posts read. The five AddEdit*Result wrappers each pair an Errors flag and message
 * with the record they return, which stays null until assigned. The _Request_V1 types carry the
 * caller's change, with a Deleted flag on the user, share, tag and post requests. The _Result_V1
 * types carry what comes back. Where defaults are set, Guids start as Guid.Empty and strings as
 * empty.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Sync
{
	/// <summary>
	/// A new instance reports no error and no conversation; the four wrappers below repeat this
	/// trio for users, shares, tags and posts.
	/// </summary>
	public class AddEditConversationResult
	{
		public bool Errors = false;
		public string ErrorMessage = "";
		public Conversation_V1 Conversation = null;
	}

	public class AddEditConversationUserResult
	{
		public bool Errors = false;
		public string ErrorMessage = "";
		public ConversationUser_V1 ConversationUser = null;
	}

	public class AddEditConversationShareResult
	{
		public bool Errors = false;
		public string ErrorMessage = "";
		public ConversationShare_V1 ConversationShare = null;
	}

	public class AddEditConversationTagResult
	{
		public bool Errors = false;
		public string ErrorMessage = "";
		public ConversationTag_V1 ConversationTag = null;
	}

	public class AddEditConversationPostResult
	{
		public bool Errors = false;
		public string ErrorMessage = "";
		public ConversationPost_V1 ConversationPost = null;
	}

	public class AddEditConversation_Request_V1
    {
		public Guid ConversationID { get; set; } = Guid.Empty;
		public string Description { get; set; } = "";
		/// <summary>
		/// Archived, Locked and Channel are plain bools, so a request that never sets them carries
		/// false for each.
		/// </summary>
		public bool Archived { get; set; }
		public bool Locked { get; set; }
		public bool Channel { get; set; }
    }

	public class AddEditConversation_Result_V1
    {
		public Guid ConversationID { get; set; }
		public string Description { get; set; }
		public long DateChangedTicks { get; set; }
		public long DateCreatedTicks { get; set; }
		public bool Archived { get; set; }
		public bool Locked { get; set; }

		/// <summary>
		/// Both tick stamps read DateTime.UtcNow.Ticks separately, so they can differ by a few
		/// ticks; assign one to the other if they must match.
		/// </summary>
		public AddEditConversation_Result_V1()
        {
			ConversationID = Guid.Empty;
			Description = "";
			DateChangedTicks = System.DateTime.UtcNow.Ticks;
			DateCreatedTicks = System.DateTime.UtcNow.Ticks;
			Archived = false;
			Locked = false;

        }
    }

	public class AddEditConversationUser_Request_V1
    {
		public Guid ConversationID { get; set; }
		public Guid ContactID { get; set; }
		public bool Deleted { get; set; }

		public AddEditConversationUser_Request_V1()
        {
			ConversationID = Guid.Empty;
			ContactID = Guid.Empty;
			Deleted = false;
        }
    }

	public class AddEditConversationUser_Result_V1
    {
		public ConversationUser_V1 ConversationUser { get; set; }

		public AddEditConversationUser_Result_V1()
        {
			ConversationUser = null;
        }
    }

	public class AddEditConversationShare_Request_V1
    {
		public Guid ConversationID { get; set; }
		public Guid CompanyID { get; set; }
		public bool Deleted { get; set; }

		public AddEditConversationShare_Request_V1()
        {
			ConversationID = Guid.Empty;
			CompanyID = Guid.Empty;
			Deleted = false;
        }
    }

	public class AddEditConversationShare_Result_V1
    {
		public ConversationShare_V1 ConversationShare { get; set; }

		public AddEditConversationShare_Result_V1()
        {
			ConversationShare = null;
        }
    }


	/// <summary>
	/// The tagged item is named by RowID plus the RowType string; both start as empty values, as do
	/// Description and Deleted.
	/// </summary>
	public class AddEditConversationTag_Request_V1
    {
		public Guid ConversationID { get; set; }
		public Guid RowID { get; set; }
		public string RowType { get; set; }
		public bool Deleted { get; set; }
		public string Description { get; set; }

		public AddEditConversationTag_Request_V1()
        {
			ConversationID = Guid.Empty;
			RowID = Guid.Empty;
			RowType = "";
			Deleted = false;
			Description = "";
        }
    }

	public class AddEditConversationTag_Result_V1
    {
		public ConversationTag_V1 ConversationTag { get; set; }

		public AddEditConversationTag_Result_V1()
        {
			ConversationTag = null;
        }
    }

	public class AddEditConversationPost_Request_V1
    {
		/// <summary>
		/// Besides PostText, a post can point at a file through FileReferenceID with its checksum,
		/// name and size; ParentConversationPostID stays Guid.Empty unless a parent post is named.
		/// </summary>
		public Guid ConversationPostID { get; set; } = Guid.Empty;
		public Guid ConversationID { get; set; } = Guid.Empty;
		public string PostText { get; set; } = "";
		public Guid FileReferenceID { get; set; } = Guid.Empty;
		public string Sha1Checksum { get; set; } = "";
		public string FileName { get; set; } = "";
		public long FileSize { get; set; }
		public bool Deleted { get; set; }
		public bool Modified { get; set; }
		public Guid ParentConversationPostID { get; set; } = Guid.Empty;
    }

	public class AddEditConversationPost_Result_V1
    {
		public Guid ConversationPostID { get; set; }
		public Guid ConversationID { get; set; }
		public long DateChangedTicks { get; set; }
		public Guid ContactID { get; set; }
		public long PostTimeStampTicks { get; set; }
		public string PostText { get; set; }
		public Guid FileReferenceID { get; set; }
		public bool Deleted { get; set; }

		/// <summary>
		/// As in the conversation result, DateChangedTicks and PostTimeStampTicks take two separate
		/// reads of the UTC clock and may differ slightly.
		/// </summary>
		public AddEditConversationPost_Result_V1()
        {
			ConversationPostID = Guid.Empty;
			ConversationID = Guid.Empty;
			DateChangedTicks = System.DateTime.UtcNow.Ticks;
			ContactID = Guid.Empty;
			PostTimeStampTicks = System.DateTime.UtcNow.Ticks;
			PostText = "";
			FileReferenceID = Guid.Empty;
			Deleted = false;
        }
    }

	public class SetConversationPostsRead_Request_V1
    {
		public Guid ConversationID { get; set; }
		public List<Guid> ConversationPostIDs { get; set; }
		public bool Read { get; set; }

		/// <summary>
		/// Read defaults to true, so a new request carries a read marking unless set false, and the
		/// ID list starts empty rather than null.
		/// </summary>
		public SetConversationPostsRead_Request_V1()
        {
			ConversationID = Guid.Empty;
			ConversationPostIDs = new List<Guid>();
			Read = true;
        }
    }

	public class SetConversationPostsRead_Result_V1
    {
		public bool Success { get; set; }
    }
}
