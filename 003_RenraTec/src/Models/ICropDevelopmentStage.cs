using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CropDevelopmentStage
    /// Generated 5/8/2017 1:36:39 PM by Database Model Generator
    /// </summary>
	public interface ICropDevelopmentStage
	{
        /// <summary>
        /// A named crop growth stage; SortOrder sets the order of stages.
        /// </summary>
        Guid CropDevelopmentStageID { get; set; }

        Guid CropID { get; set; }

        string DevelopmentStage { get; set; }

        long SortOrder { get; set; }

        /// <summary>
        /// Delete and Save return success as a bool.
        /// </summary>
        bool Delete();

        bool Delete(bool AddRevision);

        bool Load(Guid CropDevelopmentStageIDToLoad);

        bool Reload();

        Guid RowID();

        bool Save();
	}
}
