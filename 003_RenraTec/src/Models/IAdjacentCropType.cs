/*
 * Declares a named adjacent-crop type with a SortOrder; no Load method is declared.
 */
using System;

namespace RenraTec.Models
{
    public interface IAdjacentCropType
    {
        Guid AdjacentCropTypeID { get; set; }
        string AdjacentCropTypeName { get; set; }
        long SortOrder { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        Guid RowID();

        void Save();
    }
}
