/*
 * Describes a named crop stage with a sort order for listing and an Obsolete flag, with
 * bool-returning load, reload, save and delete.
 */
using System;

namespace RenraTec.Models
{
    public interface ICropStage
    {
        Guid CropStageID { get; set; }
        Boolean Obsolete { get; set; }
        Int64 SortOrder { get; set; }
        String Stage { get; set; }

        bool Delete();

        bool Delete(Boolean AddRevision);

        bool Load(Guid CropStageIDToLoad);
        bool Reload();
        Guid RowID();
        bool Save();
    }
}
