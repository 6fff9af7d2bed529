/*
 * Holds one company's settings for one crop, tied by company and crop IDs: a favorite flag, VR
 * short names and a fertilizer limit group.
 */
using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CompanyCropSetting
    /// Generated 5/8/2017 1:36:26 PM by Database Model Generator
    /// </summary>
	public interface ICompanyCropSetting
	{
        Guid CompanyCropSettingID { get; set; }

        Guid CompanyID { get; set; }

        Guid CropID { get; set; }

        bool Favorite { get; set; }

        string VRFertLimitGroup { get; set; }

        string VRPrescFileShortName { get; set; }

        string VRShortName { get; set; }

        /// <summary>
        /// Unlike several sibling records, Delete and Save here return bool to report their
        /// outcome.
        /// </summary>
        bool Delete();

        bool Delete(bool AddRevision);

        bool Load(Guid CompanyCropSettingIDToLoad);

        bool Reload();

        Guid RowID();

        bool Save();
	}
}
