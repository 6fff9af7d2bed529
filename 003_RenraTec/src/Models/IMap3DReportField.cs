/*
 * Places one IMap3D, by Map3DID, into a 3D map report through a link row.
 */
using System;
namespace RenraTec.Models
{
    public interface IMap3DReportField
    {
        Guid Map3DID { get; set; }
        IMap3D IMap3D { get; set; }
        Guid Map3DReportFieldID { get; set; }
        Guid Map3DReportID { get; set; }

        void Delete();
        void Delete(bool AddRevision);
        bool Reload();
        Guid RowID();
        void Save();
    }
}
