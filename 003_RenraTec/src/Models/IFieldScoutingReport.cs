using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    /// <summary>
    /// Scouting report header for a farm. Per-field observations hang off it through
    /// IFieldScoutingReportFields. Both Delete overloads return bool.
    /// </summary>
    public interface IFieldScoutingReport
    {
        /// <summary>
        /// Property CreatedByFarmContactID
        /// </summary>
        Guid CreatedByFarmContactID { get; set; }

        /// <summary>
        /// Property Description
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Property Farm
        /// </summary>
        IFarm IFarm { get; set; }

        /// <summary>
        /// Property FarmContact
        /// </summary>
        IFarmContact IFarmContact { get; set; }

        /// <summary>
        /// Property FarmID
        /// </summary>
        Guid FarmID { get; set; }

        /// <summary>
        /// Property FieldScoutingReportID
        /// </summary>
        Guid FieldScoutingReportID { get; set; }

        /// <summary>
        /// Property ReportDate
        /// </summary>
        DateTime ReportDate { get; set; }

        #region Methods
        /// <summary>
        /// Delete method
        /// </summary>
        /// <returns></returns>
        bool Delete();

        /// <summary>
        /// Delete with AddRevision
        /// </summary>
        /// <param name="AddRevision"></param>
        /// <returns></returns>
        bool Delete(bool AddRevision);

        /// <summary>
        /// Load method
        /// </summary>
        /// <returns></returns>
        bool Load(Guid FieldScoutingReportIDToLoad);

        /// <summary>
        /// Reload method
        /// </summary>
        /// <returns></returns>
        bool Reload();

        /// <summary>
        /// RowID for this IFieldScoutingReport
        /// </summary>
        Guid RowID();

        /// <summary>
        /// Saves this IFieldScoutingReport
        /// </summary>
        bool Save();

        /// <summary>
        /// Gets FieldScoutingReportField
        /// </summary>
        /// <returns></returns>
        List<IFieldScoutingReportField> IFieldScoutingReportFields();
        #endregion
    }
}
