/*
 * Creates new ICrop instances or fetches one by its Guid key.
 */
using System;

namespace RenraTec.Models
{
    public interface ICropRepository
    {
        ICrop CreateNew();
        ICrop GetByID(Guid cropID);
    }
}
