/*
 * A season-specific mapping note that a company keeps for a farm, tied to company, farm and season
 * by its fields.
 */
using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CompanyFarmMappingNote
    /// Generated 5/8/2017 1:36:25 PM by Database Model Generator
    /// </summary>
	public interface ICompanyFarmMappingNote
	{
        Guid CompanyFarmMappingNoteID { get; set; }

        Guid CompanyID { get; set; }

        Guid FarmID { get; set; }

        string Note { get; set; }

        string Season { get; set; }

        /// <summary>
        /// Both Delete overloads and one Save overload take a sourceScreen Guid, so callers supply
        /// it with each such change.
        /// </summary>
        void Delete(bool AddRevision, Guid sourceScreen);

        void Delete(Guid sourceScreen);

        bool Load(Guid CompanyFarmMappingNoteIDToLoad);

        bool Reload();

        Guid RowID();

        void Save();

        void Save(Guid sourceScreen);
	}
}
