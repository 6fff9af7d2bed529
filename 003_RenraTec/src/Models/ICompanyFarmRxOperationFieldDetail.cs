/*
 * Ties one field to a company farm Rx operation through CompanyFarmRxOperationID and FieldID, with
 * a NotRequired flag for that field.
 */
using System;
using System.Data;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CompanyFarmRxOperationFieldDetail
    /// Generated 5/8/2017 1:36:19 PM by Database Model Generator
    /// </summary>
	public interface ICompanyFarmRxOperationFieldDetail
	{
        Guid CompanyFarmRxOperationFieldDetailID { get; set; }

        Guid CompanyFarmRxOperationID { get; set; }

        Guid FieldID { get; set; }

        bool NotRequired { get; set; }

        void Delete(bool AddRevision, Guid sourceScreen);

        void Delete(Guid sourceScreen);

        bool Load(Guid CompanyFarmRxOperationFieldDetailIDToLoad);

        /// <summary>
        /// Populates the instance from a DataRow already in hand; this is the alternative to
        /// loading by CompanyFarmRxOperationFieldDetailID.
        /// </summary>
        bool LoadFromDataRow(DataRow dr1);

        bool Reload();

        Guid RowID();

        void Save();

        void Save(Guid sourceScreen);
	}
}
