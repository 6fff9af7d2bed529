/*
 * A company's soil sampling note for a farm and season. Unlike the other company farm note
 * records, it also carries a DefaultSampleType string.
 */
using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CompanyFarmSoilSamplingNote
    /// Generated 5/8/2017 1:36:21 PM by Database Model Generator
    /// </summary>
	public interface ICompanyFarmSoilSamplingNote
	{
        Guid CompanyFarmSoilSamplingNoteID { get; set; }

        Guid CompanyID { get; set; }

        string DefaultSampleType { get; set; }

        Guid FarmID { get; set; }

        string Note { get; set; }

        string Season { get; set; }

        /// <summary>
        /// Each removal passes a sourceScreen Guid, optionally together with a revision flag.
        /// </summary>
        void Delete(bool AddRevision, Guid sourceScreen);

        void Delete(Guid sourceScreen);

        bool Load(Guid CompanyFarmSoilSamplingNoteIDToLoad);

        bool Reload();

        Guid RowID();

        void Save();

        void Save(Guid sourceScreen);
	}
}
