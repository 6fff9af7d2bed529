/*
 * Describes a farm report for one crop year, farm and farm contact, with its data stored as JSON
 * text plus a version string.
 */
using System;
namespace RenraTec.Models
{
    public interface IGeneralFarmReport
    {
        int CropYear { get; set; }
        string Description { get; set; }
        IFarm IFarm { get; set; }
        IFarmContact IFarmContact { get; set; }
        Guid FarmContactID { get; set; }
        Guid FarmID { get; set; }
        string ReportDataJSON { get; set; }
        string ReportDataVersion { get; set; }
        DateTime ReportDate { get; set; }
        Guid GeneralFarmReportID { get; set; }

        bool Delete();
        bool Load(Guid generalFarmReportID);
        bool Reload();
        bool Save();
        /// <summary>
        /// Gives the report data as a typed object instead of the raw ReportDataJSON string.
        /// </summary>
        IGeneralFarmReport_Data GetReportData();
    }
}
