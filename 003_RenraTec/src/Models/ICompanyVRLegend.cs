using System;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CompanyVRLegend
    /// Generated 5/8/2017 1:36:35 PM by Database Model Generator
    /// </summary>
	public interface ICompanyVRLegend
	{
        /// <summary>
        /// Legend data held as a string and also exposed as a typed object.
        /// </summary>
        Guid CompanyID { get; set; }

        Guid CompanyVRLegendID { get; set; }

        string LegendData { get; set; }

        /// <summary>
        /// Typed view of LegendData.
        /// </summary>
        VariableRateLegend_Data_V1 LegendDataObject { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        bool Load(Guid CompanyVRLegendIDToLoad);

        bool Reload();

        Guid RowID();

        void Save();
	}
}
