/*
 * Defines a price list belonging to the party given by OwnerID and OwnerType, with active and
 * default flags. It loads either by Guid or from a System.Data.DataRow.
 */
using System;
using System.Data;

namespace RenraTec.Models
{
    public interface IPriceList
    {
        bool Active { get; set; }
        bool DefaultPriceList { get; set; }
        string Description { get; set; }
        Guid OwnerID { get; set; }
        string OwnerName { get; }
        string OwnerType { get; set; }
        Guid PriceListID { get; set; }
        string PriceListType { get; set; }

        void Delete();
        void Delete(bool AddRevision);
        bool Load(Guid PriceListIDToLoad);
        bool LoadFromDataRow(DataRow dr1);
        bool Reload();
        Guid RowID();
        void Save();
    }
}
