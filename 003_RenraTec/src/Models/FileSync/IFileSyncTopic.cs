/*
 * Describes a synced topic folder: its company, farm and field IDs, permission flags, parent topic
 * link, folder paths and sync bookkeeping. It extends IBaseRow_FastUpdate3. Reload returns a bool,
 * while Save and Delete are async.
 */
using System;
using System.Threading.Tasks;

namespace RenraTec.Models.FileSync
{
    public interface IFileSyncTopic : IBaseRow_FastUpdate3
    {
        Guid FileSyncTopicID { get; set; }
        string Description { get; set; }
        string TopicType { get; set; }
        string ParentObjectType { get; set; }
        string FolderLocation { get; set; }
        Guid ParentTopicID { get; set; }
        string PathRelativeToParent { get; set; }
        Guid CompanyID { get; set; }
        Guid FarmID { get; set; }
        Guid FieldID { get; set; }
        bool Locked { get; set; }
        bool CanRead { get; set; }
        bool CanWrite { get; set; }
        bool CanDelete { get; set; }
        bool IsOwner { get; set; }
        bool Active { get; set; }
        FilePathApp FolderPath { get; set; }

        String LastTopicHistoryVersion { get; set; }
        String LastArchiveHistoryVersion { get; set; }

        long TopicChangedTicks { get; set; }
        bool NewTopic { get; set; }
        bool FiltersChanged { get; set; }

        /// <summary>
        /// MoveToFolderPath pairs with MoveToFolderErrorMessage and MoveToFolderError to hold a
        /// move target and its error state.
        /// </summary>
        FilePathApp MoveToFolderPath { get; set; }
        String MoveToFolderErrorMessage { get; set; }
        bool MoveToFolderError { get; set; }

        bool ExistsInDatabase { get; set; }
        Task<bool> Reload();

        Task Save();

        Task Delete();
    }
}
