/*
 * Attaches a named role, with its own email and cellular number, to a farm contact, with load,
 * reload, save and delete.
 */
using System;

namespace RenraTec.Models
{
    public interface IFarmContactRole
    {
        string Cellular { get; set; }
        string Email { get; set; }
        Guid FarmContactID { get; set; }
        Guid FarmContactRoleID { get; set; }
        string Role { get; set; }

        void Delete();

        void Delete(Boolean AddRevision);

        bool Load(Guid FarmContactRoleIDToLoad);
        bool Reload();
        Guid RowID();
        void Save();
    }
}
