using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CompanyCropHealth
    /// Generated 10/10/2018 9:22:12 AM by Database Model Generator
    /// </summary>
	public interface ICompanyCropHealth
	{
        /// <summary>
        /// A company's own crop health labels; SortOrder sets display order.
        /// </summary>
        Guid CompanyCropHealthID { get; set; }

        Guid CompanyID { get; set; }

        string CropHealthName { get; set; }

        long SortOrder { get; set; }

        void Delete();

        /// <summary>
        /// The flag chooses whether a revision is written.
        /// </summary>
        void Delete(bool AddRevision);

        bool Load(Guid CompanyCropHealthIDToLoad);

        Guid RowID();

        void Save();
	}
}
