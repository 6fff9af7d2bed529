/*
 * A company's free-text responsibility note for one farm and season;
 * ICompany.IGetCompanyFarmResponsibilityNotes returns one of these for a farm and season.
 */
using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CompanyFarmResponsibilityNote
    /// Generated 5/8/2017 1:36:17 PM by Database Model Generator
    /// </summary>
	public interface ICompanyFarmResponsibilityNote
	{
        Guid CompanyFarmResponsibilityNoteID { get; set; }

        Guid CompanyID { get; set; }

        Guid FarmID { get; set; }

        string Note { get; set; }

        string Season { get; set; }

        /// <summary>
        /// Delete and the second Save overload take a sourceScreen Guid; the parameterless Save
        /// does not.
        /// </summary>
        void Delete(bool AddRevision, Guid sourceScreen);

        void Delete(Guid sourceScreen);

        bool Load(Guid CompanyFarmResponsibilityNoteIDToLoad);

        bool Reload();

        Guid RowID();

        void Save();

        void Save(Guid sourceScreen);
	}
}
