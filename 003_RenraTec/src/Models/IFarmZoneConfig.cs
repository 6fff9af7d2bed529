/*
 * Links a zone config to a farm by Guid keys, with an Obsolete flag, alongside the crop and
 * variety versions of this link.
 */
using System;
namespace RenraTec.Models
{
    public interface IFarmZoneConfig
    {
        Guid FarmID { get; set; }
        Guid FarmZoneConfigID { get; set; }
        Boolean Obsolete { get; set; }
        Guid ZoneConfigID { get; set; }

        bool Delete();
        bool Delete(Boolean AddRevision);
        bool Load(Guid FarmZoneConfigIDToLoad);
        Guid RowID();
        bool Save();
    }
}
