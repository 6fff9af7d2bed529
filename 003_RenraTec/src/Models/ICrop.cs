/*
 * Describes one crop: its name, group, plant group, country, plant stand details, VR short names,
 * fertilizer limit group and an Obsolete flag. It declares no Load method, only Reload, Save and
 * Delete.
 */
using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for Crop
    /// Generated 5/8/2017 1:36:58 PM by Database Model Generator
    /// </summary>
	public interface ICrop
	{
        string Country { get; set; }

        string CropGroup { get; set; }

        Guid CropID { get; set; }

        string CropName { get; set; }

        bool Obsolete { get; set; }

        string PlantGroup { get; set; }

        string PlantStands { get; set; }

        string PlantStandUnit { get; set; }

        string VRFertLimitGroup { get; set; }

        string VRPrescFileShortName { get; set; }

        string VRShortName { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        bool Reload();

        Guid RowID();

        void Save();
	}
}
