/*
 * Defines the SQLite row for one post in a conversation, keyed by its own fresh GUID in
 * conversationPostID. The constructor fills the reference columns conversationID, contactID and
 * fileReferenceID with Guid.Empty text and the text columns with empty strings, so a new post has
 * no null columns until it is linked to a conversation and contact.
 */
using System;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    public class ConversationPostDB
    {
        [PrimaryKey]
        public string conversationPostID { set; get; }
        public string conversationID { set; get; }
        public long dateChangedTicks { set; get; }
        public string contactID { set; get; }
        public string createdBy { set; get; }
        public long postTimeStampTicks { set; get; }
        public string fileReferenceID { set; get; }
        public string postText { set; get; }
        public bool deleted { set; get; }
        public bool read { set; get; }
        public bool unsent { set; get; }
        /// <summary>
        /// sha1checksum, filesize and filename start empty and zero; nothing in this class computes
        /// them from a file.
        /// </summary>
        public string sha1checksum { set; get; }
        public long filesize { set; get; }
        public string filename { set; get; }
        public bool modified { set; get; }

        public ConversationPostDB()
        {
            conversationPostID = Guid.NewGuid().ToString();
            conversationID = Guid.Empty.ToString();
            dateChangedTicks = 0;
            contactID = Guid.Empty.ToString();
            createdBy = "";
            postTimeStampTicks = 0;
            fileReferenceID = Guid.Empty.ToString();
            postText = "";
            deleted = false;
            read = false;
            unsent = false;
            sha1checksum = "";
            filesize = 0;
            filename = "";
            modified = false;
        }
    }
}
