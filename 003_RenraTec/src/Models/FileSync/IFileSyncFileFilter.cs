/*
 * Declares a filter row scoped by company, farm and field IDs. It holds a string Filter, a
 * FilterType string, a long FilterPriority, an Enabled flag and a description, with awaited Save
 * and Delete.
 */
using System;
using System.Threading.Tasks;

namespace RenraTec.Models.FileSync
{
    public interface IFileSyncFileFilter
    {
        Guid                                    FileSyncFileFilterID { get; set; }
        Guid                                    CompanyID { get; set; }
        Guid                                    FarmID { get; set; }
        Guid                                    FieldID { get; set; }

        string                                  Filter { get; set; }
        Boolean                                 Enabled { get; set; }
        string                                  FilterType { get; set; }
        long                                    FilterPriority { get; set; }
        string                                  Description { get; set; }

        Boolean                                 ExistsInDatabase { get; set; }

        Task Save();
        Task Delete();
    }
}
