/*
 * Defines the SQLite row that tags a conversation with another row, named by rowID and rowType,
 * under its own GUID key in uniqueID. Because conversationID is not the key, one conversation can
 * carry many tags. IDs start as Guid.Empty text and strings start empty.
 */
using System;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    public class ConversationTagDB
    {
        [PrimaryKey]
        public string uniqueID { set; get; }
        public string conversationID { set; get; }
        public string rowID { set; get; }
        public string rowType { set; get; }
        public string description { set; get; }
        public bool deleted { set; get; }
        public bool unsent { set; get; }
        public long dateChangedTicks { set; get; }

        public ConversationTagDB()
        {
            uniqueID = Guid.NewGuid().ToString();
            conversationID = Guid.Empty.ToString();
            rowID = Guid.Empty.ToString();
            rowType = "";
            description = "";
            deleted = false;
            unsent = false;
            dateChangedTicks = 0;
        }
    }
}
