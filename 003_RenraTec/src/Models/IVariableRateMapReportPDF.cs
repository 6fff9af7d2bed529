/*
 * Declares a PDF row linking a map report to a file reference, with its own report date, farm ID
 * and farm contact ID. Delete and Save return nothing.
 */
using System;

namespace RenraTec.Models
{
    public interface IVariableRateMapReportPDF 
    {
        Guid VariableRateMapReportPDFID { get; set; }
        Guid VariableRateMapReportID { get; set; }
        DateTime ReportDate { get; set; }
        Guid FarmID { get; set; }
        Guid FarmContactID { get; set; }
        Guid FileReferenceID { get; set; }

        void Delete();
        void Delete(Boolean AddRevision);
        Guid RowID();
        void Save();
    }
}
