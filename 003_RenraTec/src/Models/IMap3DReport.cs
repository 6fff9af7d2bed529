/*
 * Groups 3D map sets into a report for one farm and farm contact, with a description and a report
 * time in ticks.
 */
using System;
using System.Collections.Generic;
namespace RenraTec.Models
{
    public interface IMap3DReport
    {
        string Description { get; set; }
        IFarmContact IFarmContact { get; set; }
        Guid FarmContactID { get; set; }
        Guid FarmID { get; set; }
        Guid Map3DReportID { get; set; }
        long ReportDateTicks { get; set; }

        void Delete();
        void Delete(bool AddRevision);
        Guid RowID();
        void Save();
        /// <summary>
        /// Unlike the parameterless Save, this method takes the AddRevision choice.
        /// </summary>
        void SaveObject(bool AddRevision);
        List<IMap3DReportField> IGetMap3DReportFields();
        List<IMap3D> IMap3DReportObservations();
    }
}
