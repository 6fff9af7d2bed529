/*
 * Links a crop report to a file reference by their Guid keys, with load, save and delete that
 * return bool.
 */
using System;

namespace RenraTec.Models
{
    public interface ICropReportFile
    {
        Guid CropReportFileID { get; set; }
        Guid CropReportID { get; set; }
        Guid FileReferenceID { get; set; }
        bool Delete();
        bool Delete(Boolean AddRevision);
        bool Load(Guid CropReportFileIDToLoad);
        Guid RowID();
        bool Save();
    }
}
