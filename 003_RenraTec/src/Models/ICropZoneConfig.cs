/*
 * Links a crop to a zone config by Guid keys, with an Obsolete flag: the crop-level counterpart of
 * ICropVarietyZoneConfig.
 */
using System;

namespace RenraTec.Models
{
    public interface ICropZoneConfig
    {
        Guid CropID { get; set; }
        Guid CropZoneConfigID { get; set; }
        Boolean Obsolete { get; set; }
        Guid ZoneConfigID { get; set; }

        bool Delete();
        bool Delete(Boolean AddRevision);
        bool Load(Guid CropZoneConfigIDToLoad);
        bool Reload();
        Guid RowID();
        void Save();
    }
}
