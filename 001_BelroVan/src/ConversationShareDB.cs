/*
 * Defines the SQLite row that links a conversation to a company. Its key is its own GUID in
 * uniqueID rather than conversationID, so one conversation can have many share rows. The link IDs
 * start as Guid.Empty text until assigned.
 */
using System;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    public class ConversationShareDB
    {
        [PrimaryKey]
        public string uniqueID { set; get; }
        public string conversationID { set; get; }
        public string companyID { set; get; }
        public string companyName { set; get; }
        public bool deleted { set; get; }
        public long dateChangedTicks { set; get; }
        public bool unsent { set; get; }

        public ConversationShareDB()
        {
            uniqueID = Guid.NewGuid().ToString(); ;
            conversationID = Guid.Empty.ToString();
            companyID = Guid.Empty.ToString();
            companyName = "";
            deleted = false;
            dateChangedTicks = 0;
            unsent = false;
        }
    }
}
