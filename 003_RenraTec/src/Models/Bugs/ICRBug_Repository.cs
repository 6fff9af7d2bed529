/*
 * Abstract bug store: a BindingList whose reference cannot be replaced, plus async lookup, refresh
 * and create.
 */
using System.ComponentModel;
using System.Threading.Tasks;

namespace RenraTec.Models.Bugs
{
    public abstract class ICRBug_Repository
    {
        public BindingList<ICRBug> Bugs { get; } = new BindingList<ICRBug>();

        public abstract Task<ICRBug> GetByID(long crBugID);

        public abstract Task RefreshBugs();

        public abstract Task<ICRBug> AddNewBug(string category1, long parentCRBugID);

    }

}
