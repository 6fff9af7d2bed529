/*
 * Links an adjacent-crop report to a file reference. Here Delete and Save return a bool, so
 * callers can check the outcome, unlike in most sibling records.
 */
using System;

namespace RenraTec.Models
{
    public interface IAdjacentCropReportFile
    {
        Guid AdjacentCropReportFileID { get; set; }
        Guid AdjacentCropReportID { get; set; }
        Guid FileReferenceID { get; set; }

        bool Delete();

        bool Delete(bool AddRevision);

        bool Load(Guid AdjacentCropReportFileIDToLoad);

        Guid RowID();

        bool Save();
    }
}
