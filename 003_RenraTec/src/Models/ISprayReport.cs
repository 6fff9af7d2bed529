using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraTec.Models
{
    /// <summary>
    /// This is the base interface for SprayReport objects in CropRecords.
    /// The interface are a required source of abstraction since at a minimum 
    /// it lets us ...
    /// </summary>
    public interface ISprayReport
    {

        /// <summary>
        /// This is the contact object that matches CreatedByFarmContactID.
        /// </summary>
        IFarmContact ICreatedByFarmContact { get; set; }

        Guid CreatedByFarmContactID { get; set; }

        string Description { get; set; }

        IFarm IFarm { get; set; }

        Guid FarmID { get; set; }

        /// <summary>
        /// Each sub-report (summary, herbicide used, main) has its own date, path and status.
        /// </summary>
        DateTime HerbicideSummaryReportDate { get; set; }

        string HerbicideSummaryReportPath { get; set; }

        /// <summary>
        /// The status is a plain int, and its values are not defined in this interface.
        /// </summary>
        int HerbicideSummaryReportStatus { get; set; }

        DateTime HerbicideUsedReportDate { get; set; }

        string HerbicideUsedReportPath { get; set; }

        int HerbicideUsedReportStatus { get; set; }

        /// <summary>
        /// Issued is an int rather than a bool, so it can hold a count or a code.
        /// </summary>
        int Issued { get; set; }

        bool Printed { get; set; }

        /// <summary>
        /// This flag records whether the report has been released to the web.
        /// </summary>
        bool ReleasedToWeb { get; set; }

        DateTime SprayReportDate { get; set; }

        Guid SprayReportID { get; set; }

        string SprayReportPath { get; set; }

        int SprayReportStatus { get; set; }

        /// <summary>
        /// Warning -- this doesn't check on things that would prevent you from deleting
        /// a SprayReport. You can delete a SprayReport out from under WorkOrders,
        /// Fields, etc. that are using them.
        /// </summary>
        /// <returns></returns>
        bool Delete();

        /// <summary>
        /// Pass AddRevision as true to add the deleted record to the 
        /// ServerRevisions table.
        /// </summary>
        /// <param name="AddRevision"></param>
        void Delete(bool AddRevision);

        /// <summary>
        /// This discards unsaved changes by re-reading the record.
        /// </summary>
        bool Reload();

        /// <summary>
        /// This is the row key used when the record is stored and synced.
        /// </summary>
        Guid RowID();

        bool Save();

        /// <summary>
        /// Returns a list of WorkOrders (as SprayReportWorkOrders) associated with this report.
        /// </summary>
        /// <returns></returns>
        List<ISprayReportWorkOrder> ISprayReportWorkOrders();
    }
}
