/*
 * Declares a link between one weed ID and one zone config ID, with an Obsolete flag. Delete, Load
 * and Reload return a Boolean, and Save returns nothing.
 */
using RenraTec;
using System;

namespace RenraTec.Models
{
    public interface IWeedZoneConfig
    {
        Guid                WeedZoneConfigID { get; set; }
        Guid                WeedID { get; set; }
        Guid                ZoneConfigID { get; set; }
        Boolean             Obsolete { get; set; }

        Boolean             Delete();
        Boolean             Delete(Boolean AddRevision);
        Boolean             Load(Guid WeedZoneConfigIDToLoad);
        Boolean             Reload();
        Guid                RowID();
        void                Save();
    }
}
