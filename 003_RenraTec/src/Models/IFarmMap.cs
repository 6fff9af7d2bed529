/*
 * Records a farm map stored as a file reference, with notes, creation date and two acreage
 * figures, GPS and nominal. The farm and the file are each reachable by Guid or by interface
 * reference.
 */
using System;

namespace RenraTec.Models
{
    public interface IFarmMap
    {
        double AcresGPS { get; set; }
        double AcresNominal { get; set; }

        DateTime DateCreated { get; set; }
        Guid FarmID { get; set; }
        IFarm IFarm { get; set; }
        Guid FarmMapID { get; set; }
        string FarmMapNotes { get; set; }
        IFileReference IFileReference { get; set; }
        Guid FileReferenceID { get; set; }
        bool Delete();

        bool Delete(Boolean AddRevision);

        bool Load(Guid FarmMapIDToLoad);
        Guid RowID();
        bool Save();
    }
}
