/*
 * Links a crop variety to a zone config by Guid keys, with an Obsolete flag; Save returns void,
 * while load, reload and delete return bool.
 */
using System;

namespace RenraTec.Models
{
    public interface ICropVarietyZoneConfig
    {
        Guid CropVarietyID { get; set; }
        Guid CropVarietyZoneConfigID { get; set; }
        Boolean Obsolete { get; set; }
        Guid ZoneConfigID { get; set; }

        bool Delete();
        bool Delete(Boolean AddRevision);
        bool Load(Guid CropVarietyZoneConfigIDToLoad);
        bool Reload();
        Guid RowID();
        void Save();
    }
}
