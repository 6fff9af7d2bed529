/*
 * Records a fertility plan report PDF as a file reference tied to a plan, farm and contact, with a
 * report date; it offers save and delete but no load.
 */
using System;

namespace RenraTec.Models
{
    public interface IFertilityPlanReportPDF
    {
        Guid FarmContactID { get; set; }
        Guid FarmID { get; set; }
        Guid FertilityPlanID { get; set; }
        Guid FertilityPlanReportPDFID { get; set; }
        Guid FileReferenceID { get; set; }
        DateTime ReportDate { get; set; }

        void Delete();

        void Delete(Boolean AddRevision);

        Guid RowID();
        void Save();
    }
}
