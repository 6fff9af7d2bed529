/*
 * Declares a record pairing an adjacent-crop report with a file reference for a farm and a
 * contact. It declares no Load method, only save and delete.
 */
using System;

namespace RenraTec.Models
{
    public interface IAdjacentCropReportPDF
    {
        Guid AdjacentCropReportID { get; set; }
        Guid AdjacentCropReportPDFID { get; set; }
        Guid FarmContactID { get; set; }
        Guid FarmID { get; set; }
        Guid FileReferenceID { get; set; }
        DateTime ReportDate { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        Guid RowID();

        void Save();
    }
}
