/*
 * Declares a severity lookup entry with text, a long SortOrder and an Obsolete flag. Both forms of
 * Delete, Load and Save return a Boolean.
 */
using RenraTec;
using System;

namespace RenraTec.Models
{
    public interface IWeedSeverity
    {
        Guid                WeedSeverityID { get; set; }
        string              Severity { get; set; }
        long                SortOrder { get; set; }
        Boolean             Obsolete { get; set; }

        Boolean             Delete();
        Boolean             Delete(Boolean AddRevision);
        Boolean             Load(Guid WeedSeverityIDToLoad);
        Guid                RowID();
        Boolean             Save();
    }
}
