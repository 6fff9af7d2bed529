using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CompanyGrowerGroup
    /// Generated 5/8/2017 1:36:31 PM by Database Model Generator
    /// </summary>
	public interface ICompanyGrowerGroup
	{
        /// <summary>
        /// A named group of growers with its own sync folder.
        /// </summary>
        Guid CompanyGrowerGroupID { get; set; }

        Guid CompanyID { get; set; }

        string FileSyncDirectoryName { get; set; }

        string GrowerGroupName { get; set; }

        void Delete();

        /// <summary>
        /// The flag chooses whether a revision is written.
        /// </summary>
        void Delete(bool AddRevision);

        bool Load(Guid CompanyGrowerGroupIDToLoad);

        bool Reload();

        Guid RowID();

        void Save();
	}
}
