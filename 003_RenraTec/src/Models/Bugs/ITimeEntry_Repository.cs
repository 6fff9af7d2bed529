/*
 * Abstract lookup of one time entry by its Guid.
 */
using System;
using System.Threading.Tasks;

namespace RenraTec.Models.Bugs
{
  public abstract class ITimeEntry_Repository
    {

        public abstract Task<ITimeEntry> GetByID(Guid timeEntryID);

    }

}
