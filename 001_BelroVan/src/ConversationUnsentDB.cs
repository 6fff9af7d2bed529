/*
 * Holds unsent text per conversation; because conversationID is the primary key, the table keeps
 * at most one such row for each conversation ID.
 */
using System;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    public class ConversationUnsentDB
    {
        [PrimaryKey]
        public string conversationID { get; set; }
        public string unsentText { get; set; }

        public ConversationUnsentDB()
        {
            conversationID = Guid.NewGuid().ToString();
            unsentText = "";
        }
    }
}
