/*
 * A company's WelsaRex note text for one farm and season, with the same load, reload, save and
 * delete shape as the other company farm notes.
 */
using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CompanyFarmWelsaRexNote
    /// Generated 5/8/2017 1:36:22 PM by Database Model Generator
    /// </summary>
	public interface ICompanyFarmWelsaRexNote
	{
        Guid CompanyFarmWelsaRexNoteID { get; set; }

        Guid CompanyID { get; set; }

        Guid FarmID { get; set; }

        string Note { get; set; }

        string Season { get; set; }

        /// <summary>
        /// Every Delete overload requires sourceScreen; on save, only the Save(Guid) overload
        /// passes it.
        /// </summary>
        void Delete(bool AddRevision, Guid sourceScreen);

        void Delete(Guid sourceScreen);

        bool Load(Guid CompanyFarmWelsaRexNoteIDToLoad);

        bool Reload();

        Guid RowID();

        void Save();

        void Save(Guid sourceScreen);
	}
}
