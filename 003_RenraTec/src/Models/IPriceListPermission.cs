/*
 * Links a party, given by PartyID and PartyType, to a price list, with an active flag and a
 * numeric priority.
 */
using System;
namespace RenraTec.Models
{
    public interface IPriceListPermission
    {
        bool Active { get; set; }
        Guid PartyID { get; set; }
        string PartyType { get; set; }
        Guid PriceListID { get; set; }
        Guid PriceListPermissionID { get; set; }
        long Priority { get; set; }

        void Delete();
        void Delete(bool AddRevision);
        bool Load(Guid PriceListPermissionIDToLoad);
        Guid RowID();
        void Save();
    }
}
