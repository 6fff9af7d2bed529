/*
 * Creates new file references or fetches one by its Guid.
 */
using System;

namespace RenraTec.Models
{
    public interface IFileReferenceRepository
    {
        IFileReference CreateNew();
        IFileReference GetByID(Guid id);
    }
}
