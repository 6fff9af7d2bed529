/*
 * Defines the SQLite row for one conversation as stored by sqlite-net, whose [PrimaryKey] makes
 * conversationID unique in the table. The constructor gives each new row a fresh GUID key, zero
 * tick values, false flags and empty strings, so no column starts out null.
 */
using System;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    public class ConversationDB
    {
        [PrimaryKey]
        public string conversationID { set; get; }
        /// <summary>
        /// Times are held as DateTime tick counts in long columns and stay zero until assigned.
        /// </summary>
        public long dateChangedTicks { set; get; }
        public bool deleted { set; get; }
        public string description { set; get; }
        public long dateCreatedTicks { set; get; }
        public bool archived { set; get; }
        public bool locked { set; get; }
        public string conversationType { set; get; }
        public long postTicks { set; get; }
        public bool unreadPosts { set; get; }

        public ConversationDB()
        {
            conversationID = Guid.NewGuid().ToString();
            dateChangedTicks = 0;
            deleted = false;
            description = "";
            dateCreatedTicks = 0;
            archived = false;
            locked = false;
            conversationType = "";
            postTicks = 0;
            unreadPosts = false;
        }
    }
}
