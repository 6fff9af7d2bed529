/*
 * Declares a join row that places one prescription in one map report at a long SortOrder, with
 * soil analysis data held as a JSON string plus a version. Both ID Guids sit beside settable
 * object views of the report and the prescription. Delete and Save take a sourceScreen Guid,
 * Delete also has an AddRevision overload, and Load, Reload and Save return a Boolean.
 */
using RenraTec;
using System;

namespace RenraTec.Models
{
    public interface IVariableRateMapReportPrescription
    {
        Guid                                    VariableRateMapReportPrescriptionID { get; set; }
        Guid                                    VariableRatePrescriptionID          { get; set; }
        Guid                                    VariableRateMapReportID             { get; set; }
        string                                  SoilAnalysisJSON                    { get; set; }
        string                                  SoilAnalysisVersion                 { get; set; }
        long                                    SortOrder                           { get; set; }

        IVariableRateMapReport                  IVariableRateMapReport              { get; set; }
        IVariableRatePrescription               IVariableRatePrescription           { get; set; }

        /// <summary>
        /// The AddRevision overload takes the flag first and sourceScreen second.
        /// </summary>
        Boolean                                 Delete                              ( Boolean AddRevision, Guid sourceScreen );
        Boolean                                 Delete                              ( Guid sourceScreen );
        Boolean                                 Load                                ( Guid VariableRateMapReportPrescriptionIDToLoad );
        Boolean                                 Reload                              ();
        Guid                                    RowID                               ();
        Boolean                                 Save                                ( Guid sourceScreen );
    }
}
