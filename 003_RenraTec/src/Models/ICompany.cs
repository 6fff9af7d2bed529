/*
 * Describes a company record with its identity, naming, display and soil-test settings, plus
 * queries that return its responsibilities and responsibility notes for a given farm and season.
 * Because it implements IComparable<ICompany>, companies can be sorted directly.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for Company
    /// Generated 5/8/2017 1:36:30 PM by Database Model Generator
    /// </summary>
    public interface ICompany : IComparable<ICompany>
    {
        Guid CompanyID { get; set; }
        string CompanyName { get; set; }
        string Description { get; set; }
        string FullName { get; }
        string Website { get; set; }
        string CompanyType { get; set; }
        Guid LogoFileReferenceID { get; set; }
        string FileSyncDirectoryName { get; set; }
        bool ExistsInDatabase { get; set; }

        IFileReference ILogoFileReference { get; set; }

        /// <summary>
        /// Takes a farm plus season and responsibility strings and returns the
        /// ICompanyFarmResponsibility entries for that combination as a list.
        /// </summary>
        List<ICompanyFarmResponsibility> IGetResponsibilities(IFarm farm, string season, string responsibility);

        string VRSoilTestFormat { get; set; }
        long SoilTestSampleDepth0 { get; set; }
        long SoilTestSampleDepth1 { get; set; }
        string SoilTestSampleUnit { get; set; }
        string DefaultPlantStandUnit { get; set; }
        string AcresUnit { get; set; }
        ICompanyFarmResponsibilityNote IGetCompanyFarmResponsibilityNotes(IFarm farm, string season);
    }
}
