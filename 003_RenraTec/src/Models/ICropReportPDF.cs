/*
 * Records a report PDF as a file reference tied to a crop report, farm and contact, with a report
 * date; it offers save and delete but no load.
 */
using System;

namespace RenraTec.Models
{
    public interface ICropReportPDF
    {
        Guid CropReportID { get; set; }
        Guid CropReportPDFID { get; set; }
        Guid FarmContactID { get; set; }
        Guid FarmID { get; set; }
        Guid FileReferenceID { get; set; }
        DateTime ReportDate { get; set; }

        void Delete();
        void Delete(Boolean AddRevision);
        Guid RowID();
        void Save();
    }
}
