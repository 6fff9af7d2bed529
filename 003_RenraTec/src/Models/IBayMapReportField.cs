/*
 * Links one bay map into a bay map report, by ID and as a loaded IBayMap.
 */
using System;

namespace RenraTec.Models
{
    public interface IBayMapReportField
    {
        Guid BayMapID { get; set; }
        IBayMap IBayMap { get; set; }
        Guid BayMapReportFieldID { get; set; }
        Guid BayMapReportID { get; set; }

        void Delete();
        void Delete(bool AddRevision);

        Guid RowID();
        void Save();
    }
}
