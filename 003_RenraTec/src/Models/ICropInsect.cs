using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CropInsect
    /// Generated 5/8/2017 1:36:48 PM by Database Model Generator
    /// </summary>
	public interface ICropInsect
	{
        /// <summary>
        /// Insect for a crop; Obsolete hides it without deleting.
        /// </summary>
        Guid CropID { get; set; }

        Guid CropInsectID { get; set; }

        string InsectName { get; set; }

        bool Obsolete { get; set; }

        /// <summary>
        /// Delete returns a bool; Save returns nothing.
        /// </summary>
        bool Delete();

        bool Delete(bool AddRevision);

        bool Load(Guid CropInsectIDToLoad);

        bool Reload();

        Guid RowID();

        void Save();
	}
}
