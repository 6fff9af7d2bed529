/*
 * Links a herbicide to a zone configuration by their Guids. It adds an obsolete flag and load,
 * reload, save and delete.
 */
using System;
namespace RenraTec.Models
{
    public interface IHerbicideZoneConfig
    {
        Guid HerbicideID { get; set; }
        Guid HerbicideZoneConfigID { get; set; }
        bool Obsolete { get; set; }
        Guid ZoneConfigID { get; set; }

        bool Delete();
        bool Delete(bool AddRevision);
        bool Load(Guid HerbicideZoneConfigIDToLoad);
        bool Reload();
        Guid RowID();
        void Save();
    }
}
