/*
 * Declares a stored postal address record. Besides Load by ID, it offers Reload, which takes no ID
 * and returns a bool.
 */
using System;

namespace RenraTec.Models
{
    public interface IAddress
    {
        Guid AddressID { get; set; }
        string Attn { get; set; }
        string City { get; set; }
        string Country { get; set; }
        string PostalCode { get; set; }
        string State { get; set; }
        string Street { get; set; }

        void Delete();
        void Delete(bool AddRevision);

        bool Load(Guid AddressIDToLoad);
        bool Reload();
        Guid RowID();

        void Save();
    }
}
