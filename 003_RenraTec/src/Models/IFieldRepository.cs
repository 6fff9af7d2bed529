/*
 * Contract for fetching a field by Guid or creating a new one.
 */
using System;

namespace RenraTec.Models
{
    public interface IFieldRepository
    {
        IField GetByID(Guid id);

        IField CreateNew();
    }
}
