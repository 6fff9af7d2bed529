/*
 * Declares a synchronous lookup of a bug contact by a single GUID.
 */
using System;

namespace RenraTec.Models.Bugs
{
    public abstract class ICRBugContact_Repository
    {
        public abstract ICRBugContact GetByID(Guid crBugContactID);
    }
}
