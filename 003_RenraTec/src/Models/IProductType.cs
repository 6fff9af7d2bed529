/*
 * Declares a product type lookup row with name and sort order. Delete and Save return bool.
 */
using System;
namespace RenraTec.Models
{
    public interface IProductType
    {
        Guid ProductTypeID { get; set; }
        string ProductTypeName { get; set; }
        long SortOrder { get; set; }

        bool Delete();
        bool Delete(bool AddRevision);
        Guid RowID();
        bool Save();
    }
}
