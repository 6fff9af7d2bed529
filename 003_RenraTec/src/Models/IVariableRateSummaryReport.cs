/*
 * Declares a farm-level summary report with report data held as JSON plus a version, whose fields
 * come back as IVariableRateSummaryReportField rows. Delete with no arguments returns a Boolean,
 * but the AddRevision overload returns nothing. IGetFieldVrZoneNpksTotal returns an
 * NPKS_lbsPerAcre value for one zone number of a field, crop planting and crop year, and it takes
 * the ICRDataContext to use as an argument.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    public interface IVariableRateSummaryReport
    {
        Guid            VariableRateSummaryReportID { get; set; }
        Guid            FarmContactID { get; set; }
        Guid            FarmID { get; set; }
        string          Description { get; set; }
        DateTime        ReportDate { get; set; }
        string          ReportDataJSON { get; set; }
        string          ReportDataVersion { get; set; }

        IFarm           IFarm { get; set; }

        Boolean         Delete();
        void            Delete(Boolean AddRevision);
        Boolean         Load(Guid VariableRateSummaryReportIDToLoad);
        Boolean         Reload();
        Guid            RowID();
        Boolean         Save();

        List<IVariableRateSummaryReportField>
                        IVariableRateSummaryReportFields();
        NPKS_lbsPerAcre IGetFieldVrZoneNpksTotal                ( IField field, Guid cropPlantingID, int npksTotalsCropYear, 
                                                                  int zoneNumber, ICRDataContext defaultDataContext );
        List<FertilityPlanCropPlantingBlendExtended>
                        IGetPrescriptionFertilityPlanCropPlantingBlendExtendeds
                                                                ( IVariableRatePrescription prescription);
    }
}
