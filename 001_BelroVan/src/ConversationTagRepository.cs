/*
 * Gives callers ConversationTag objects tied to one CRDataContext: CreateNew builds an empty
 * unsaved tag, GetByID loads one by conversation, row and row type, and DeleteAll empties the
 * table.
 */
using RenraTec.Models.Messaging;
using System;

namespace BelroVan
{
    public class ConversationTagRepository : global::RenraTec.Models.Messaging.IConversationTagRepository
    {
        CRDataContext dataContext;

        public ConversationTagRepository(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        /// <summary>
        /// Return a new ConversationTag object
        /// </summary>
        /// <returns></returns>
        public IConversationTag CreateNew()
        {
            return new ConversationTag(dataContext);
        }

        /// <summary>
        /// Return an existing ConversationTag object
        /// </summary>
        /// <param name="conversationID"></param>
        /// <param name="rowID"></param>
        /// <param name="rowType"></param>
        /// <returns></returns>
        public IConversationTag GetByID(Guid conversationID, Guid rowID, string rowType)
        {
            // Never returns null: if the key does not match exactly one row, the tag comes back
            // holding the key with ExistsInDatabase false.
            return new ConversationTag(dataContext, conversationID, rowID, rowType);
        }

        public void DeleteAll()
        {
            var db = dataContext.UserDatabase.getCon();
            db.Query<ConversationTagDB>("delete from ConversationTagDB");
        }
    }
}
