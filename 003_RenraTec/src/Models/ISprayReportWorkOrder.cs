using System;

namespace RenraTec.Models
{
    /// <summary>
    /// This is the base interface for SprayReportWorkOrder objects in CropRecords.
    /// The interface are a required source of abstraction since at a minimum 
    /// it lets us ...
    /// </summary>
    public interface ISprayReportWorkOrder
    {

        /// <summary>
        /// This should be a FieldWorkOrder that is spraying
        /// </summary>
        IFieldWorkOrder IFieldWorkOrder { get; set; }

        /// <summary>
        /// This links to the work order, and SprayReportID links to the report.
        /// </summary>
        Guid FieldWorkOrderID { get; set; }

        /// <summary>
        /// This is a long that sets the order of work orders within the report.
        /// </summary>
        long SortOrder { get; set; }

        /// <summary>
        /// This will be set only when ISprayReport is called.
        /// </summary>
        ISprayReport ISprayReport { get; set; }

        /// <summary>
        /// This links the row to its parent spray report.
        /// </summary>
        Guid SprayReportID { get; set; }

        /// <summary>
        /// This is the key of the link row itself.
        /// </summary>
        Guid SprayReportWorkOrderID { get; set; }

        /// <summary>
        /// Delete this SprayReportWorkOrder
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
        /// This is the row key used when the record is stored and synced.
        /// </summary>
        Guid RowID();

        /// <summary>
        /// This returns void, so a failed save is not reported through a return value.
        /// </summary>
        void Save();
    }
}
