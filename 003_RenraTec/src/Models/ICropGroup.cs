using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CropGroup
    /// Generated 5/8/2017 1:36:57 PM by Database Model Generator
    /// </summary>
	public interface ICropGroup
	{
        /// <summary>
        /// Named crop group with an ID key.
        /// </summary>
        Guid CropGroupID { get; set; }

        string CropGroupName { get; set; }

        /// <summary>
        /// Delete returns a bool; Save returns nothing.
        /// </summary>
        bool Delete();

        bool Delete(bool AddRevision);

        bool Load(Guid CropGroupIDToLoad);

        Guid RowID();

        void Save();
	}
}
