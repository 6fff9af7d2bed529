using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CompanyEquipment
    /// Generated 5/8/2017 1:36:27 PM by Database Model Generator
    /// </summary>
	public interface ICompanyEquipment
	{
        /// <summary>
        /// Ties a company to equipment as owner or renter.
        /// </summary>
        Guid CompanyEquipmentID { get; set; }

        Guid CompanyID { get; set; }

        Guid EquipmentID { get; set; }

        bool IsOwner { get; set; }

        bool IsRenter { get; set; }

        /// <summary>
        /// Returns success as a bool.
        /// </summary>
        bool Delete();

        bool Delete(bool AddRevision);

        bool Load(Guid CompanyEquipmentIDToLoad);

        Guid RowID();

        bool Save();
	}
}
