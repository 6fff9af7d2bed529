/*
 * Names one soil sample package offered by a company, with a long SortOrder for ordering and the
 * usual load, reload, save and delete members.
 */
using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CompanySoilSamplePackage
    /// Generated 5/8/2017 1:36:28 PM by Database Model Generator
    /// </summary>
	public interface ICompanySoilSamplePackage
	{
        Guid CompanyID { get; set; }

        Guid CompanySoilSamplePackageID { get; set; }

        string SoilSamplePackageName { get; set; }

        long SortOrder { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        bool Load(Guid CompanySoilSamplePackageIDToLoad);

        bool Reload();

        Guid RowID();

        void Save();
	}
}
