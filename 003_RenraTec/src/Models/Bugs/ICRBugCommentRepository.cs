/*
 * Declares the two asynchronous lookups of a comment by its GUID that comment repositories
 * implement.
 */
using System;
using System.Threading.Tasks;

namespace RenraTec.Models.Bugs
{
    public abstract class ICRBugCommentRepository
    {
        public abstract Task<ICRBugComment> GetByID(Guid crBugCommentID);
        public abstract Task<ICRBugComment> LoadByID(Guid crBugCommentID);

    }
}
