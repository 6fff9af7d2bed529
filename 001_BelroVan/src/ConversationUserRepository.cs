/*
 * Hands out ConversationUser objects that share this repository's CRDataContext, and can wipe
 * their table.
 */
using RenraTec.Models.Messaging;
using System;

namespace BelroVan
{
    public class ConversationUserRepository : global::RenraTec.Models.Messaging.IConversationUserRepository
    {
        CRDataContext dataContext;

        public ConversationUserRepository(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        /// <summary>
        /// Return a new ConversationUser object
        /// </summary>
        /// <returns></returns>
        public IConversationUser CreateNew()
        {
            // The new object has no keys yet; set them before calling Save.
            return new ConversationUser(dataContext);
        }

        /// <summary>
        /// Return an existing ConversationUser object
        /// </summary>
        /// <param name="conversationID"></param>
        /// <param name="contactID"></param>
        /// <returns></returns>
        public IConversationUser GetByID(Guid conversationID, Guid contactID)
        {
            // Never returns null: unless exactly one row matches, this gives an unsaved object
            // keyed by the two IDs with ExistsInDatabase false.
            return new ConversationUser(dataContext, conversationID, contactID);
        }

        public void DeleteAll()
        {
            var db = dataContext.UserDatabase.getCon();
            // Removes every ConversationUserDB row directly, without raising change events for
            // them.
            db.Query<ConversationUserDB>("delete from ConversationUserDB");
        }
    }
}
