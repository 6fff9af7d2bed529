/*
 * Describes a priced item with a description, a price and its unit, and can be filled from a
 * System.Data DataRow.
 */
using System;
using System.Data;

namespace RenraTec.Models
{
    public interface ICropRecordsPrice
    {
        Guid CropRecordsPriceID { get; set; }
        string Description { get; set; }
        double Price { get; set; }
        string PriceUnit { get; set; }

        void Delete();
        void Delete(Boolean AddRevision);
        bool LoadFromDataRow(DataRow dr1);
        Boolean Reload();
        Guid RowID();
        void Save();
    }
}
