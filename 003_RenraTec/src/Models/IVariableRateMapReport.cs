/*
 * Declares a dated map report for one farm and one farm contact, with a logo file reference ID and
 * report data held as a JSON string plus a version. Delete and Save both take a sourceScreen Guid,
 * and Load and Reload return a Boolean. The report returns its prescriptions as a list of
 * IVariableRateMapReportPrescription rows. For any single IVariableRatePrescription, it also
 * returns a list of FertilityPlanCropPlantingBlendExtended values.
 */
using RenraTec;
using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    public interface IVariableRateMapReport
    {
        Guid                                VariableRateMapReportID                     { get; set; }
        Guid                                FarmContactID                               { get; set; }
        Guid                                FarmID                                      { get; set; }
        string                              Description                                 { get; set; }
        DateTime                            ReportDate                                  { get; set; }
        Guid                                LogoFileReferenceID                         { get; set; }
        string                              ReportDataJSON                              { get; set; }
        string                              ReportDataVersion                           { get; set; }

        /// <summary>
        /// These are settable object views declared beside the FarmID and FarmContactID Guids
        /// above.
        /// </summary>
        IFarm                               IFarm                                       { get; set; }
        IFarmContact                        IFarmContact                                { get; set; }

        Boolean                             Delete                                      ( Guid sourceScreen);
        Boolean                             Load                                        ( Guid VariableRateMapReportIDToLoad );
        Boolean                             Reload                                      ();
        void                                Save                                        ( Guid sourceScreen );

        /// <summary>
        /// The related rows are returned by methods, not properties, unlike the two object views
        /// above.
        /// </summary>
        List<IVariableRateMapReportPrescription> 
                                            IVariableRateMapReportPrescriptions         ();
        List<FertilityPlanCropPlantingBlendExtended>
                                            IGetPrescriptionFertilityPlanCropPlantingBlendExtendeds
                                                                                        ( IVariableRatePrescription prescription );
    }
}
