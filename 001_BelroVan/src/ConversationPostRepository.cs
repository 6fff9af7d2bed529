/*
 * Creates and fetches ConversationPost objects over the shared data context, and can clear the
 * whole post table.
 */
using RenraTec.Models.Messaging;
using System;

namespace BelroVan
{
    public class ConversationPostRepository : IConversationPostRepository
    {
        CRDataContext dataContext;

        public ConversationPostRepository(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public IConversationPost CreateNew()
        {
            return new ConversationPost(this.dataContext);
        }

        public IConversationPost GetByID(Guid id)
        {
            // Always returns an object; when no single row matches, it is a new post with that ID
            // and ExistsInDatabase false.
            return new ConversationPost(this.dataContext, id);
        }

        public void DeleteAll()
        {
            UserDatabase userDatabase = dataContext.UserDatabase;
            DatabaseWrapper con = userDatabase.getCon();

            // Removes every post row directly; it neither goes through ConversationPost.Delete nor
            // raises events.
            con.Query<ConversationPostDB>("delete from ConversationPostDB");
        }
    }
}
