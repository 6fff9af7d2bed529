using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CropHealth
    /// Generated 5/8/2017 1:36:54 PM by Database Model Generator
    /// </summary>
	public interface ICropHealth
	{
        /// <summary>
        /// Shared crop health label; SortOrder sets display order.
        /// </summary>
        Guid CropHealthID { get; set; }

        string CropHealthName { get; set; }

        long SortOrder { get; set; }

        void Delete();

        Guid RowID();

        void Save();
	}
}
