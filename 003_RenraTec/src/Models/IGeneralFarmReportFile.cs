/*
 * Links a general farm report to a file reference through one row with its own Guid, with load,
 * save and delete.
 */
using System;
namespace RenraTec.Models
{
    public interface IGeneralFarmReportFile
    {
        Guid FileReferenceID { get; set; }
        Guid GeneralFarmReportFileID { get; set; }
        Guid GeneralFarmReportID { get; set; }

        bool Delete();
        bool Delete(bool AddRevision);
        bool Load(Guid GeneralFarmReportFileIDToLoad);
        Guid RowID();
        bool Save();
    }
}
