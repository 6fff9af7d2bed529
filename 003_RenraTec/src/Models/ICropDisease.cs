using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CropDisease
    /// Generated 5/8/2017 1:36:50 PM by Database Model Generator
    /// </summary>
	public interface ICropDisease
	{
        /// <summary>
        /// Disease for a crop; Obsolete hides it without deleting.
        /// </summary>
        Guid CropDiseaseID { get; set; }

        Guid CropID { get; set; }

        string DiseaseName { get; set; }

        bool Obsolete { get; set; }

        /// <summary>
        /// Delete returns a bool but Save does not.
        /// </summary>
        bool Delete();

        bool Delete(bool AddRevision);

        bool Load(Guid CropDiseaseIDToLoad);

        bool Reload();

        Guid RowID();

        void Save();
	}
}
