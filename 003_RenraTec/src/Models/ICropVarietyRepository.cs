/*
 * Creates new ICropVariety instances or fetches one by its Guid key.
 */
using System;

namespace RenraTec.Models
{
    public interface ICropVarietyRepository
    {
        ICropVariety CreateNew();
        ICropVariety GetByID(Guid cropVarietyID);
    }
}
