/*
 * Assigns a contact to a company sales region with a responsibility string. It supports loading by
 * ID, reload, save, and delete with an optional revision.
 */
using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CompanySalesRegionContact
    /// Generated 5/8/2017 1:36:32 PM by Database Model Generator
    /// </summary>
	public interface ICompanySalesRegionContact
	{
        Guid CompanySalesRegionContactID { get; set; }

        Guid CompanySalesRegionID { get; set; }

        Guid ContactID { get; set; }

        string Responsibility { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        bool Load(Guid CompanySalesRegionContactIDToLoad);

        bool Reload();

        Guid RowID();

        void Save();
	}
}
