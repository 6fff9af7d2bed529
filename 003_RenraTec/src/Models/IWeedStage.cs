/*
 * Declares a growth stage belonging to one weed ID, with stage text, a long SortOrder and an
 * Obsolete flag. Both forms of Delete, Load and Save return a Boolean.
 */
using RenraTec;
using System;

namespace RenraTec.Models
{
    public interface IWeedStage
    {
        Guid                WeedStageID { get; set; }
        Guid                WeedID { get; set; }
        string              Stage { get; set; }
        long                SortOrder { get; set; }
        Boolean             Obsolete { get; set; }

        Boolean             Delete();
        Boolean             Delete(Boolean AddRevision);
        Boolean             Load(Guid WeedStageIDToLoad);
        Guid                RowID();
        Boolean             Save();
    }
}
