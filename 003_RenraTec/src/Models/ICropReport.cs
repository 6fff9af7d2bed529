/*
 * Describes a titled report for one farm, contact and crop year, keeps its data as a JSON string
 * beside a version string, and lists its per-field entries.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    public interface ICropReport
    {
        Guid CropReportID { get; set; }
        string CropReportTitle { get; set; }
        int CropYear { get; set; }
        string Description { get; set; }
        IFarm IFarm { get; set; }
        IFarmContact IFarmContact { get; set; }
        Guid FarmContactID { get; set; }
        Guid FarmID { get; set; }
        /// <summary>
        /// Held as a plain string, so the interface does not check its content.
        /// </summary>
        string ReportDataJSON { get; set; }
        string ReportDataVersion { get; set; }
        DateTime ReportDate { get; set; }
        /// <summary>
        /// Returns bool, while the Delete(Boolean) overload returns void.
        /// </summary>
        bool Delete();
        void Delete(Boolean AddRevision);

        bool Load(Guid CropReportIDToLoad);
        bool Reload();
        Guid RowID();
        bool Save();
        List<ICropReportField> ICropReportFields();
    }
}
