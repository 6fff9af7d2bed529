/*
 * Names one Rx operation and its type that a company records for a farm in a season.
 * ICompanyFarmRxOperationFieldDetail rows refer back to it through CompanyFarmRxOperationID.
 */
using System;
using System.Data;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CompanyFarmRxOperation
    /// Generated 5/8/2017 1:36:18 PM by Database Model Generator
    /// </summary>
	public interface ICompanyFarmRxOperation
	{
        Guid CompanyFarmRxOperationID { get; set; }

        Guid CompanyID { get; set; }

        Guid FarmID { get; set; }

        string Operation { get; set; }

        string OperationType { get; set; }

        string Season { get; set; }

        void Delete(bool AddRevision, Guid sourceScreen);

        void Delete(Guid sourceScreen);

        bool Load(Guid CompanyFarmRxOperationIDToLoad);

        /// <summary>
        /// Fills the instance from a DataRow the caller already holds, rather than loading it by
        /// ID.
        /// </summary>
        bool LoadFromDataRow(DataRow dr1);

        bool Reload();

        Guid RowID();

        void Save();

        void Save(Guid sourceScreen);
	}
}
