/*
 * Defines the request and reply for fetching a bug's comments, where each comment tracks whether
 * each of its fields was ever set. Every backing field starts at a shared sentinel value. Getters
 * turn the sentinel into an empty value, and the matching ShouldSerialize method, which Json.NET
 * calls by name, leaves the member out of the output until a setter replaces the sentinel.
 * Booleans are kept as "true"/"false" strings so that unset is a third state.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// Gets the comments on the bug
    /// </summary>
    public class GetBugCommentsList_Result
    {
        public bool Errors;
        public bool NoInternetAccess;
        public ServerSync_GetBugCommentsList_Result_V1 Result;
        public string ErrorMessage = "";
    }


    /// <summary>
    /// Gets the comments on the bug
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetBugCommentsList_Request_V1
    {
        /// <summary>
        /// Starts at 0 until the caller sets the bug whose comments are wanted.
        /// </summary>
        public ServerSync_GetBugCommentsList_Request_V1() { CRBugID = 0; }
        [JsonProperty]
        public long CRBugID { get; set; }           //The bug we want the comments from
    }

    /// <summary>
    /// Gets a list of the comments on the bug
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetBugCommentsList_Result_V1
    {
        public ServerSync_GetBugCommentsList_Result_V1()
        {
            // Created in the constructor so a fresh reply, or one whose JSON omits Comments, has
            // an empty list instead of null.
            Comments = new List<ServerSync_GetBugCommentsList_Comment_Result_V1>();
        }

        [JsonProperty]
        public List<ServerSync_GetBugCommentsList_Comment_Result_V1> Comments { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetBugCommentsList_Comment_Result_V1
    {
        /// <summary>
        /// Sentinels shared by every instance; the constructor, the getters and the ShouldSerialize
        /// methods all compare against these same static values.
        /// </summary>
        public static string stringplaceholder = "AAAAAAAAA";
        public static Int64 longPlaceholder = 9223372036854775805;
        public static string guidPlaceholder = "36325DDA-917C-4E5C-8439-084F9369A43A";
        ////Set nullables to zero or false or empty string (This avoids serializing these members)

        public ServerSync_GetBugCommentsList_Comment_Result_V1()
        {            
            // The second group of assignments below overwrites the first, so contactID ends as
            // guidPlaceholder rather than the empty Guid text.
            Guid emptyguid = Guid.Empty;
            contactID = emptyguid.ToString();
            createdBy = stringplaceholder;
            commentText = stringplaceholder;
            createdTicks = longPlaceholder;
            adminOnly = stringplaceholder;
            deleted = stringplaceholder;

            // CRBugCommentID and CRBugID have no ShouldSerialize method, so they are always
            // written, CRBugID as longPlaceholder unless it was set.
            CRBugCommentID = Guid.Empty;
            CRBugID = longPlaceholder;
            CreatedBy = stringplaceholder;
            contactID = guidPlaceholder;
            commentText = stringplaceholder;
            createdTicks = longPlaceholder;
            adminOnly = stringplaceholder;
            deleted = stringplaceholder;

        }

        [JsonProperty]
        public Guid CRBugCommentID { get; set; }

        [JsonProperty]
        public long CRBugID { get; set; }

        private string contactID;
        [JsonProperty]
        public Guid ContactID
        {
            get
            {
                // The sentinel maps to Guid.Empty; any other text is parsed with new Guid, and
                // only Guid strings are ever stored in this field.
                if (contactID == guidPlaceholder) return Guid.Empty;
                return new Guid(contactID);
            }
            set { contactID = value.ToString(); }
        }
        /// <summary>
        /// Example: after deserializing JSON without ContactID, contactID still equals
        /// guidPlaceholder, so this returns false and re-serializing leaves ContactID out.
        /// </summary>
        public bool ShouldSerializeContactID() { if (contactID.ToString() != ServerSync_GetBugCommentsList_Comment_Result_V1.guidPlaceholder) return true; return false; }


        private string createdBy;   
        [JsonProperty]
        public string CreatedBy
        {
            get
            {
                 // Unset reads as an empty string, so callers never see the sentinel text.
                 if (createdBy == ServerSync_GetBugCommentsList_Comment_Result_V1.stringplaceholder) return "";
                return createdBy;
            }
            set { createdBy = value; }
        }
        public bool ShouldSerializeCreatedBy() { if (createdBy != ServerSync_GetBugCommentsList_Comment_Result_V1.stringplaceholder) return true; return false; }


        private string commentText;
        [JsonProperty]
        public string CommentText
        {
            get {
                if (commentText == ServerSync_GetBugCommentsList_Comment_Result_V1.stringplaceholder) return "";
                return commentText;
            }
            set { commentText = value; }
        }
        public bool ShouldSerializeCommentText() { if (commentText != ServerSync_GetBugCommentsList_Comment_Result_V1.stringplaceholder) return true; return false; }


        private long createdTicks;
        [JsonProperty]
        public long CreatedTicks
        {
            get
            {
                // Unset ticks read as 0, matching the no-value convention of the other getters.
                if (createdTicks == ServerSync_GetBugCommentsList_Comment_Result_V1.longPlaceholder) return 0;
                return createdTicks;
            }
            set { createdTicks = value; }
        }
        public bool ShouldSerializeCreatedTicks() { if (createdTicks != ServerSync_GetBugCommentsList_Comment_Result_V1.longPlaceholder) return true; return false; }

        private string adminOnly;
        [JsonProperty]
        public Boolean AdminOnly
        {
            get
            {
                if (adminOnly == ServerSync_GetBugCommentsList_Comment_Result_V1.stringplaceholder) return false;
                // Only the exact string "true" reads as true; the sentinel and "false" both read
                // as false, so ShouldSerializeAdminOnly is what tells unset apart from false.
                if (adminOnly == "true") return true;
                return false;
            }
            // Stores a string rather than a bool so the sentinel can still mark a value that was
            // never set.
            set { adminOnly = (value == true) ? "true" : "false"; }
        }
        public bool ShouldSerializeAdminOnly() { if (adminOnly != ServerSync_GetBugCommentsList_Comment_Result_V1.stringplaceholder) return true; return false; }


        private string deleted;
        [JsonProperty]
        public Boolean Deleted
        {
            get
            {
                // Same three-state scheme as AdminOnly.
                if (deleted == ServerSync_GetBugCommentsList_Comment_Result_V1.stringplaceholder) return false;
                if (deleted == "true") return true;
                return false;
            }
            set { deleted = (value == true) ? "true" : "false"; }
        }
        public bool ShouldSerializeDeleted() { if (deleted != ServerSync_GetBugCommentsList_Comment_Result_V1.stringplaceholder) return true; return false; }
    }

}
