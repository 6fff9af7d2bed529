/*
 * One severity level for a crop insect, linked by CropInsectID, with a SortOrder and an Obsolete
 * flag. Delete, Load, Reload and Save all return bool.
 */
using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CropInsectSeverity
    /// Generated 5/8/2017 1:36:47 PM by Database Model Generator
    /// </summary>
	public interface ICropInsectSeverity
	{
        Guid CropInsectID { get; set; }

        Guid CropInsectSeverityID { get; set; }

        bool Obsolete { get; set; }

        string Severity { get; set; }

        long SortOrder { get; set; }

        bool Delete();

        bool Delete(bool AddRevision);

        bool Load(Guid CropInsectSeverityIDToLoad);

        bool Reload();

        Guid RowID();

        bool Save();
	}
}
