/*
 * Records a PDF for a general farm report, keyed also by farm, farm contact and file reference,
 * with the report date.
 */
using System;
namespace RenraTec.Models
{
    public interface IGeneralFarmReportPDF
    {
        Guid FarmContactID { get; set; }
        Guid FarmID { get; set; }
        Guid FileReferenceID { get; set; }
        Guid GeneralFarmReportID { get; set; }
        Guid GeneralFarmReportPDFID { get; set; }
        DateTime ReportDate { get; set; }

        void Delete();
        void Delete(bool AddRevision);
        Guid RowID();
        void Save();
    }
}
