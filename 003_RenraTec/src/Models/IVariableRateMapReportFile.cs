/*
 * Declares a link row that joins a map report ID to a file reference ID. Delete, with or without
 * AddRevision, and Save return a Boolean, Load takes the row's own ID, and RowID returns a Guid.
 */
using System;

namespace RenraTec.Models
{
    public interface IVariableRateMapReportFile
    {
        Guid VariableRateMapReportFileID{ get; set; }
        Guid VariableRateMapReportID{ get; set; }
        Guid FileReferenceID{ get; set; }

        Boolean                         Delete                          ();
        Boolean                         Delete                          (Boolean AddRevision);
        Boolean                         Load                            (Guid VariableRateMapReportFileIDToLoad);
        Guid                            RowID                           ();
        Boolean                         Save                            ();
    }
}
