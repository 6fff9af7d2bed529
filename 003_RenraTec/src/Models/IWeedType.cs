/*
 * Declares a weed type lookup entry with a name, a long SortOrder and an Obsolete flag. Both forms
 * of Delete, Load and Save return a Boolean.
 */
using RenraTec;
using System;

namespace RenraTec.Models
{
    public interface IWeedType
    {
        Guid                WeedTypeID { get; set; }
        string              WeedTypeName { get; set; }
        long                SortOrder { get; set; }
        Boolean             Obsolete { get; set; }

        Boolean             Delete();
        Boolean             Delete(Boolean AddRevision);
        Boolean             Load(Guid WeedTypeIDToLoad);
        Guid                RowID();
        Boolean             Save();
    }
}
