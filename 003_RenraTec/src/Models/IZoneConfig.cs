/*
 * Declares a zone configuration with a name, an abbreviation, a description and an Obsolete flag.
 * It declares Reload but no Load by ID, and both forms of Delete, as well as Save, return nothing.
 */
using RenraTec;
using System;

namespace RenraTec.Models
{
    public interface IZoneConfig
    {
        Guid                ZoneConfigID { get; set; }
        string              ZoneConfigName { get; set; }
        string              Abbrev { get; set; }
        string              Description { get; set; }
        Boolean             Obsolete { get; set; }

        void                Delete                          ();
        void                Delete                          (Boolean AddRevision);
        Boolean             Reload                          ();
        Guid                RowID                           ();
        void                Save                            ();
    }
}
