/*
 * Declares a bay map report for a farm and contact, with a description and a tick-count date. Its
 * fields come from IBayMapReportFields, optionally including obsolete ones.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    public interface IBayMapReport
    {
        Guid BayMapReportID { get; set; }
        string Description { get; set; }
        IFarmContact IFarmContact { get; set; }
        Guid FarmContactID { get; set; }
        Guid FarmID { get; set; }
        long ReportDateTicks { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        Guid RowID();

        void Save();

        List<IBayMapReportField> IBayMapReportFields(bool includeObsolete);
    }
}
