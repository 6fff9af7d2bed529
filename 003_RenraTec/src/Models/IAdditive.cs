/*
 * Declares a stored additive record linked to a herbicide by ID. Load reports success as a bool,
 * and Delete(bool) lets the caller choose AddRevision.
 */
using System;

namespace RenraTec.Models
{
    public interface IAdditive
    {
        long AdditiveGroup { get; set; }
        Guid AdditiveHerbicideID { get; set; }
        Guid AdditiveID { get; set; }
        bool AutoAdd { get; set; }
        string Description { get; set; }
        Guid HerbicideID { get; set; }

        void Delete();
        void Delete(bool AddRevision);

        bool Load(Guid AdditiveIDToLoad);
        Guid RowID();

        void Save();
    }
}
