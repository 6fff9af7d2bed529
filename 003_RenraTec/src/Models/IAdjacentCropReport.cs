/*
 * Declares a stored adjacent-crop report for a farm, a contact and a crop year. Its data is held
 * as a JSON string, with a separate version string. It loads by ID, saves and deletes.
 */
using System;

namespace RenraTec.Models
{
    public interface IAdjacentCropReport
    {
        Guid AdjacentCropReportID { get; set; }
        string CropFilter { get; set; }
        int CropYear { get; set; }
        Guid FarmContactID { get; set; }
        Guid FarmID { get; set; }
        string ReportDataJSON { get; set; }
        string ReportDataVersion { get; set; }
        DateTime ReportDate { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        bool Load(Guid AdjacentCropReportIDToLoad);

        Guid RowID();

        void Save();
    }
}
