/*
 * Holds one insect entry: insect name, severity and distribution as text, plus a creation date.
 */
using System;

namespace RenraTec.Models
{
    public interface IInsectObservationDetail
    {
        DateTime DateCreated { get; set; }
        string Distribution { get; set; }
        string InsectName { get; set; }
        Guid InsectObservationDetailID { get; set; }
        string Severity { get; set; }
        /// <summary>
        /// The parent row is keyed through this Guid, named WeedObservationID.
        /// </summary>
        Guid WeedObservationID { get; set; }

        void Delete();
        void Delete(bool AddRevision);
        bool Load(Guid InsectObservationDetailIDToLoad);
        bool Reload();
        Guid RowID();
        void Save();
    }
}
