/*
 * One severity level for a crop disease, linked by CropDiseaseID, with a SortOrder and an Obsolete
 * flag.
 */
using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CropDiseaseSeverity
    /// Generated 5/8/2017 1:36:49 PM by Database Model Generator
    /// </summary>
	public interface ICropDiseaseSeverity
	{
        Guid CropDiseaseID { get; set; }

        Guid CropDiseaseSeverityID { get; set; }

        bool Obsolete { get; set; }

        string Severity { get; set; }

        long SortOrder { get; set; }

        bool Delete();

        bool Delete(bool AddRevision);

        bool Load(Guid CropDiseaseSeverityIDToLoad);

        /// <summary>
        /// Reload returns void here, while Load, Delete and Save return bool.
        /// </summary>
        void Reload();

        Guid RowID();

        bool Save();
	}
}
