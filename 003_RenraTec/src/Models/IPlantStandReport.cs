/*
 * Describes a plant stand report for one farm and farm contact, with a description, a report time
 * in ticks and the list of observations it includes.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    public interface IPlantStandReport
    {
        string Description { get; set; }
        IFarm IFarm { get; set; }
        IFarmContact IFarmContact { get; set; }
        Guid FarmContactID { get; set; }
        Guid FarmID { get; set; }
        Guid PlantStandReportID { get; set; }
        long ReportDateTicks { get; set; }

        bool Delete();
        bool Delete(bool AddRevision);
        bool Load(Guid PlantStandReportIDToLoad);
        bool Reload();
        Guid RowID();
        bool Save();
        List<IPlantStandReportObservation> IPlantStandReportObservations();
    }
}
