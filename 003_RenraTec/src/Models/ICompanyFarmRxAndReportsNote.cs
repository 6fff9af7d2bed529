/*
 * A company's Rx and reports note for one farm and season. The type name is spelled
 * ICompanyFarmRxandReportsNote, with a lowercase "and", and references must match that spelling.
 */
using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CompanyFarmRxAndReportsNote.cs
    /// Generated 5/8/2017 1:36:20 PM by Database Model Generator
    /// </summary>
	public interface ICompanyFarmRxandReportsNote
	{
        Guid CompanyFarmRxandReportsNoteID { get; set; }

        Guid CompanyID { get; set; }

        Guid FarmID { get; set; }

        string Note { get; set; }

        string Season { get; set; }

        /// <summary>
        /// Removal needs a sourceScreen Guid, with or without adding a revision.
        /// </summary>
        void Delete(bool AddRevision, Guid sourceScreen);

        void Delete(Guid sourceScreen);

        bool Load(Guid CompanyFarmRxandReportsNoteIDToLoad);

        bool Reload();

        Guid RowID();

        void Save();

        void Save(Guid sourceScreen);
	}
}
