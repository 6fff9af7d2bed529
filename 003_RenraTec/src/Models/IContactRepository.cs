/*
 * Fetches a contact by its Guid or creates a new instance.
 */
using System;

namespace RenraTec.Models
{
    public interface IContactRepository
    {
        IContact GetByID(System.Guid id);

        IContact CreateNew();
    }




}
