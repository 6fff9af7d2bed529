/*
 * Creates ConversationShare objects, looks one up by conversation and company, and clears the
 * share table.
 */
using RenraTec.Models.Messaging;
using System;

namespace BelroVan
{
    public class ConversationShareRepository : IConversationShareRepository
    {
        CRDataContext dataContext;

        public ConversationShareRepository(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public IConversationShare CreateNew()
        {
            return new ConversationShare(this.dataContext);
        }

        public IConversationShare GetByID(Guid conversationID, Guid companyID)
        {
            // Always returns an object; ExistsInDatabase on it shows whether the pair was found.
            return new ConversationShare(this.dataContext, conversationID, companyID);
        }

        public void DeleteAll()
        {
            UserDatabase userDatabase = dataContext.UserDatabase;
            DatabaseWrapper con = userDatabase.getCon();

            // Deletes every share row, including non-deleted ones, without raising per-share
            // events.
            con.Query<ConversationShareDB>("delete from ConversationShareDB");
        }
    }
}
