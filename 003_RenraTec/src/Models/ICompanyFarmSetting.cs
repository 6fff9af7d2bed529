/*
 * Per-company settings for a farm: the sales region it falls under and a numeric farm number.
 * Delete, Load, Reload and Save each return bool.
 */
using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CompanyFarmSetting
    /// Generated 5/8/2017 1:36:15 PM by Database Model Generator
    /// </summary>
	public interface ICompanyFarmSetting
	{
        Guid CompanyFarmSettingID { get; set; }

        Guid CompanyID { get; set; }

        Guid CompanySalesRegionID { get; set; }

        Guid FarmID { get; set; }

        long FarmNumber { get; set; }

        bool Delete();

        bool Delete(bool AddRevision);

        bool Load(Guid CompanyFarmSettingIDToLoad);

        bool Reload();

        Guid RowID();

        bool Save();
	}
}
