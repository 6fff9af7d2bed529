/*
 * Records one crop health observation with its name, severity, distribution and creation date. It
 * links to its parent through a property named WeedObservationID.
 */
using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CropHealthObservationDetail
    /// Generated 5/8/2017 1:36:56 PM by Database Model Generator
    /// </summary>
	public interface ICropHealthObservationDetail
	{
        string CropHealthName { get; set; }

        Guid CropHealthObservationDetailID { get; set; }

        DateTime DateCreated { get; set; }

        string Distribution { get; set; }

        string Severity { get; set; }

        Guid WeedObservationID { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        bool Load(Guid CropHealthObservationDetailIDToLoad);

        bool Reload();

        Guid RowID();

        void Save();
	}
}
