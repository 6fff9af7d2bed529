/*
 * Links a company to an address record by ID, with a default-address flag and a description.
 * Instances load by ID, reload, save, and delete, optionally adding a revision.
 */
using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CompanyAddress
    /// Generated 10/10/2018 9:22:10 AM by Database Model Generator
    /// </summary>
	public interface ICompanyAddress
	{
        Guid AddressID { get; set; }

        Guid CompanyAddressID { get; set; }

        Guid CompanyID { get; set; }

        bool DefaultAddress { get; set; }

        string Description { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        bool Load(Guid CompanyAddressIDToLoad);

        bool Reload();

        Guid RowID();

        void Save();
	}
}
