/*
 * Defines the SQLite row that links a user to a conversation under its own GUID key in uniqueID,
 * so one conversation can list many users. The constructor sets userID, contactID and
 * conversationID to Guid.Empty text and fullName to an empty string, leaving no null columns.
 */
using System;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    public class ConversationUserDB
    {
        [PrimaryKey]
        public string uniqueID { set; get; }
        public string conversationID { set; get; }
        public string userID { set; get; }
        public string fullName { set; get; }
        public bool deleted { set; get; }
        public bool unsent { set; get; }
        public long dateChangedTicks { set; get; }
        public string contactID { set; get; }

        public ConversationUserDB()
        {
            uniqueID = Guid.NewGuid().ToString();
            conversationID = Guid.Empty.ToString();
            userID = Guid.Empty.ToString();
            fullName = "";
            deleted = false;
            unsent = false;
            dateChangedTicks = 0;
            contactID = Guid.Empty.ToString();
        }
    }
}
