/*
 * Declares an overall rating lookup row holding the rating text, an obsolete flag and a sort
 * order.
 */
using System;

namespace RenraTec.Models
{
    public interface IOverallRating
    {
        bool Obsolete { get; set; }
        Guid OverallRatingID { get; set; }
        string Rating { get; set; }
        long SortOrder { get; set; }

        bool Delete();
        bool Delete(bool AddRevision);
        bool Load(Guid OverallRatingIDToLoad);
        Guid RowID();
        bool Save();
    }
}
