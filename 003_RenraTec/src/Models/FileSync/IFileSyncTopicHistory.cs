/*
 * Describes one recorded operation on a topic file: the operation name, timestamp and group ID,
 * and the acting contact. It also holds the file's path, checksum, size and dates, and a link to
 * the previous history row. It extends IBaseRow_FastUpdate3 and persists through async Save and
 * Delete.
 */
using System;
using System.Threading.Tasks;

namespace RenraTec.Models.FileSync
{
    public interface IFileSyncTopicHistory : IBaseRow_FastUpdate3
    {
        Guid FileSyncTopicHistoryID { get; set; }
        Guid FileSyncTopicID { get; set; }
        string Operation { get; set; }
        long OperationTimeStamp { get; set; }
        Guid OpGroup { get; set; }
        /// <summary>
        /// Has no setter, unlike OperationTimeStamp, so callers cannot assign it directly.
        /// </summary>
        DateTime OperationTimeStampDateTime { get; }

        String ContactName { get; set; }
        Guid ContactID { get; set; }

        String FileName { get; set; }
        FilePathApp FilePath { get; set; }
        String SHA1checksum { get; set; }
        bool Active { get; set; }
        long DateChangedTicks { get; set; }
        String DateChangedString { get; }
        DateTime FileDateChanged { get; set; }
        long DateCreatedTicks { get; set; }
        String DateCreatedString { get; }
        DateTime DateCreated { get; set; }
        bool ExistsInDatabase { get; set; }
        Guid PreviousFileSyncTopicHistoryID { get; set; }
        long FileSize { get; set; }

        bool NewHistory { get; set; }
        bool IsDirectory { get; set; }

        bool FastInsertIgnoreMode { get; set; }
        Task Save();

        Task Delete();
    }
}
