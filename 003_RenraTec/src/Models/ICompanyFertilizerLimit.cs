/*
 * Stores a company's fertilizer limits for one product. It holds a base maximum rate with its
 * unit, plus a limit table serialized as JSON with a separate version string for that JSON, and it
 * declares no Load method.
 */
using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CompanyFertilizerLimit
    /// Generated 5/8/2017 1:36:29 PM by Database Model Generator
    /// </summary>
	public interface ICompanyFertilizerLimit
	{
        double BaseMaxRate { get; set; }

        string BaseMaxRateUnit { get; set; }

        Guid CompanyFertilizerLimitID { get; set; }

        Guid CompanyID { get; set; }

        string FertilizerLimitTableJson { get; set; }

        string FertilizerLimitTableJsonVersion { get; set; }

        string Product { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        Guid RowID();

        void Save();
	}
}
