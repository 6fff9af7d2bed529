/*
 * Declares a weed entry with a name, a weed type ID, a country string and an Obsolete flag. Both
 * forms of Delete, Load and Reload return a Boolean, and Save returns nothing.
 */
using RenraTec;
using System;

namespace RenraTec.Models
{
    public interface IWeed
    {
        Guid                WeedID { get; set; }
        Guid                WeedTypeID { get; set; }
        string              WeedName { get; set; }
        string              Country { get; set; }
        Boolean             Obsolete { get; set; }

        Boolean             Delete();
        Boolean             Delete(Boolean AddRevision);
        Boolean             Load(Guid WeedIDToLoad);
        Boolean             Reload();
        Guid                RowID();
        void                Save();
    }
}
