// Compiled out until CRDataContext.cs and the rest of the data layer are in the build (they
// wait for NavigationCoordinator); remove the #if then.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenraTec.Models;
using RenraTec.Models.FileSync;

namespace BelroVan
{
    /// <summary>
    /// Reads and maintains file-sync topics and the rows that hang off them (files, histories,
    /// archive histories, filters) in the file-sync database.
    /// </summary>
    public class FileSyncTopicRepository : IFileSyncTopicRepository
    {
        /// <summary>
        /// Supplies the file-sync database connection and the logger, and is passed to every
        /// wrapper object built here.
        /// </summary>
        private CRDataContext dataContext;

        public FileSyncTopicRepository(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        /// <summary>
        /// Nothing is awaited, so the method runs synchronously and hands back a completed task.
        /// The topic object is built from the context and the ID alone.
        /// </summary>
        public async Task<IFileSyncTopic> GetByID(Guid id)
        {
            return new FileSyncTopic(dataContext, id);
        }

        public IFileSyncTopic CreateNew()
        {
            return new FileSyncTopic(dataContext);
        }

        /// <summary>
        /// New histories of the topic, oldest first; an empty OperationType takes every operation
        /// and a MaxRecords of 0 takes them all.
        /// </summary>
        public async Task<List<IFileSyncTopicHistory>> GetUnProcessedFileSyncTopicHistories(IFileSyncTopic fileSyncTopic, string OperationType, long MaxRecords)
        {
            // OperationType is bound twice. With '' the first test is true for every row. With
            // "delete", only rows whose operation is "delete" pass.
            var rows = dataContext.FileSyncDatabase.getCon().Query<FileSyncTopicHistoryDB>(
                "select * from FileSyncTopicHistoryDB where fileSyncTopicID=? and newHistory=1 and (?='' or operation=?) order by opTimeStamp",
                fileSyncTopic.FileSyncTopicID.ToString(), OperationType, OperationType);
            // The limit is applied in memory after all matching rows are read. Example: MaxRecords
            // 5 with 12 rows takes the five oldest, and MaxRecords 0 or less takes rows.Count,
            // which is all 12.
            return rows.Take(MaxRecords > 0 ? (int)MaxRecords : rows.Count).Select(r => (IFileSyncTopicHistory)new FileSyncTopicHistory(dataContext, r)).ToList();
        }

        public async Task<List<IFileSyncArchiveHistory>> GetUnProcessedFileSyncArchiveHistories(IFileSyncTopic fileSyncTopic, long MaxRecords)
        {
            var rows = dataContext.FileSyncDatabase.getCon().Query<FileSyncArchiveHistoryDB>(
                "select * from FileSyncArchiveHistoryDB where fileSyncTopicID=? and newHistory=1 order by opTimeStamp",
                fileSyncTopic.FileSyncTopicID.ToString());
            // Same limit as for topic histories, with no operation filter: all new archive rows
            // are read and then trimmed, oldest first.
            return rows.Take(MaxRecords > 0 ? (int)MaxRecords : rows.Count).Select(r => (IFileSyncArchiveHistory)new FileSyncArchiveHistory(dataContext, r)).ToList();
        }

        public async Task<List<IFileSyncFileFilter>> FileSyncFileFiltersAsync(IFileSyncTopic fileSyncTopic)
        {
            // Completes synchronously, since the wrapped method does no awaiting.
            return FileSyncFileFilters(fileSyncTopic);
        }

        /// <summary>
        /// The enabled filters that reach the topic: each of company, farm and field must be the
        /// topic's own, or "match any" where the topic has one at that level.
        /// </summary>
        public List<IFileSyncFileFilter> FileSyncFileFilters(IFileSyncTopic fileSyncTopic)
        {
            // A filter ID equal to this value stands for every topic at that level, provided the
            // topic has a non-empty ID there.
            Guid any = FileSyncConstants.MatchAnyGuid;
            // All enabled filters are read and then matched in memory. Example: a filter with
            // CompanyID any, the topic's FarmID and FieldID any reaches a topic that has a
            // company, that farm and a field. If the topic's FieldID is Guid.Empty, only a filter
            // whose FieldID is also Empty reaches it.
            return dataContext.FileSyncDatabase.getCon().Query<FileSyncFileFilterDB>("select * from FileSyncFileFilterDB where enabled=1")
                .Select(r => (IFileSyncFileFilter)new FileSyncFileFilter(dataContext, r))
                .Where(t =>
                    (t.CompanyID == fileSyncTopic.CompanyID || (t.CompanyID == any && fileSyncTopic.CompanyID != Guid.Empty)) &&
                    (t.FarmID == fileSyncTopic.FarmID || (t.FarmID == any && fileSyncTopic.FarmID != Guid.Empty)) &&
                    (t.FieldID == fileSyncTopic.FieldID || (t.FieldID == any && fileSyncTopic.FieldID != Guid.Empty)))
                .ToList();
        }

        public async Task<List<IFileSyncTopic>> FileSyncTopics()
        {
            return Topics("select * from FileSyncTopicDB");
        }

        /// <summary>
        /// IDs are bound as Guid strings, as in every query here.
        /// </summary>
        public async Task<List<IFileSyncTopic>> FileSyncTopics(IField field)
        {
            return Topics("select * from FileSyncTopicDB where fieldID=?", field.FieldID.ToString());
        }

        public async Task<List<IFileSyncTopic>> FileSyncTopics(IFarm farm, IField field)
        {
            return Topics("select * from FileSyncTopicDB where farmID=? and fieldID=?", farm.FarmID.ToString(), field.FieldID.ToString());
        }

        public async Task<List<IFileSyncFile>> GetFileSyncFilesNotDownloaded(IFileSyncTopic fileSyncTopic)
        {
            // Deleted rows and directory rows are left out, so only real files still to fetch
            // remain.
            return Files("select * from FileSyncFileDB where fileSyncTopicID=? and downloaded=0 and deleted=0 and isDirectory=0", fileSyncTopic.FileSyncTopicID.ToString());
        }

        public async Task<List<IFileSyncFile>> GetFileSyncFiles(IFileSyncTopic fileSyncTopic, bool IncludeDeleted)
        {
            // The flag is bound as 1 or 0. When it is true, the first test passes for every row.
            // When it is false, only rows with deleted=0 are kept.
            return Files("select * from FileSyncFileDB where fileSyncTopicID=? and (?=1 or deleted=0)", fileSyncTopic.FileSyncTopicID.ToString(), IncludeDeleted);
        }

        public List<IFileSyncFile> GetFileSyncFilesForFolder(IFileSyncTopic fileSyncTopic, FilePathApp folder, bool IncludeDeleted)
        {
            // The folder must equal the path string exactly, so files in its subfolders are not
            // included.
            return Files("select * from FileSyncFileDB where fileSyncTopicID=? and folder=? and (?=1 or deleted=0)", fileSyncTopic.FileSyncTopicID.ToString(), folder.ToString(), IncludeDeleted);
        }

        public async Task<List<IFileSyncFile>> GetFileSyncFilesForFolderAsync(IFileSyncTopic fileSyncTopic, FilePathApp folder, bool IncludeDeleted)
        {
            return GetFileSyncFilesForFolder(fileSyncTopic, folder, IncludeDeleted);
        }

        public async Task<List<IFileSyncTopic>> FileSyncTopicsThatNeedMoved()
        {
            // Both null and an empty string count as no move pending.
            return Topics("select * from FileSyncTopicDB where moveToFolderPath is not null and moveToFolderPath<>''");
        }

        /// <summary>
        /// Repoints the topic's file rows from the old folder to the new one and tags them with a
        /// new move ID, which FolderMoveComplete clears once the files are on disk there.
        /// </summary>
        public async Task<FolderRenamedResult> FolderRenamedUpdateDatabase(IFileSyncTopic fileSyncTopic, FilePathApp OldFolderName, FilePathApp NewFolderName)
        {
            // When an exception is caught, this object is returned with Success and FolderMoveID
            // never set here.
            FolderRenamedResult retval = new FolderRenamedResult();
            try
            {
                // One ID per call tags every repointed row, so FolderMoveComplete can later clear
                // exactly this batch.
                Guid folderMoveID = Guid.NewGuid();
                string oldPath = OldFolderName.ToString();
                string newPath = NewFolderName.ToString();
                var con = dataContext.FileSyncDatabase.getCon();
                // All of the topic's rows are read, and the prefix test is done in memory.
                foreach (FileSyncFileDB row in con.Query<FileSyncFileDB>("select * from FileSyncFileDB where fileSyncTopicID=?", fileSyncTopic.FileSyncTopicID.ToString()))
                {
                    // The prefix test ignores case, and only the prefix's length is replaced.
                    // Example: old "A/Old", new "B/New" turns "a/old/x.txt" into "B/New/x.txt".
                    if (row.filePath != null && row.filePath.StartsWith(oldPath, StringComparison.OrdinalIgnoreCase))
                    {
                        row.filePath = newPath + row.filePath.Substring(oldPath.Length);
                        // folder and parentFolder are rewritten separately, each only if it starts
                        // with the old path itself. A parentFolder above the renamed folder is
                        // kept.
                        if (row.folder != null && row.folder.StartsWith(oldPath, StringComparison.OrdinalIgnoreCase))
                            row.folder = newPath + row.folder.Substring(oldPath.Length);
                        if (row.parentFolder != null && row.parentFolder.StartsWith(oldPath, StringComparison.OrdinalIgnoreCase))
                            row.parentFolder = newPath + row.parentFolder.Substring(oldPath.Length);
                        row.folderMoveID = folderMoveID.ToString();
                        con.Update(row);
                    }
                }
                // Reached only when every query and update has succeeded. Any exception skips to
                // the catch.
                retval.FolderMoveID = folderMoveID;
                retval.Success = true;
            }
            catch (Exception ex)
            {
                dataContext.Logger.Error("FileSyncTopicRepository-->FolderRenamedUpdateDatabase Error:" + ex.ToString());
            }
            return retval;
        }

        public async Task<bool> FolderMoveComplete(IFileSyncTopic fileSyncTopic, Guid FolderMoveID)
        {
            // Only rows of this topic carrying this move ID are cleared, and rows tagged by other
            // moves keep their ID. The result is true whether or not any row matched.
            dataContext.FileSyncDatabase.getCon().Execute("update FileSyncFileDB set folderMoveID='' where fileSyncTopicID=? and folderMoveID=?",
                fileSyncTopic.FileSyncTopicID.ToString(), FolderMoveID.ToString());
            return true;
        }

        public async Task<List<IFileSyncTopicHistory>> GetFileSyncTopicHistories(IFileSyncTopic fileSyncTopic)
        {
            // Every history of the topic, new or already processed, oldest first.
            return dataContext.FileSyncDatabase.getCon().Query<FileSyncTopicHistoryDB>("select * from FileSyncTopicHistoryDB where fileSyncTopicID=? order by opTimeStamp", fileSyncTopic.FileSyncTopicID.ToString())
                .Select(r => (IFileSyncTopicHistory)new FileSyncTopicHistory(dataContext, r)).ToList();
        }

        public Task<List<IFarm>> FarmsWithTopics()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Removes the topic and everything recorded under it from the database; files on disk
        /// stay.
        /// </summary>
        public async Task PurgeFileSyncTopic(IFileSyncTopic fileSyncTopic)
        {
            var con = dataContext.FileSyncDatabase.getCon();
            string topicID = fileSyncTopic.FileSyncTopicID.ToString();
            // Child rows go first and the topic row last. If a statement throws, the topic row
            // still exists, so the purge can be run again.
            con.Execute("delete from FileSyncFileDB where fileSyncTopicID=?", topicID);
            con.Execute("delete from FileSyncTopicHistoryDB where fileSyncTopicID=?", topicID);
            con.Execute("delete from FileSyncArchiveHistoryDB where fileSyncTopicID=?", topicID);
            con.Execute("delete from FileSyncTopicDirectoryExclusionDB where filesynctopicid=?", topicID);
            con.Execute("delete from FileSyncTopicDB where fileSyncTopicID=?", topicID);
        }

        /// <summary>
        /// Folder locations that more than one active topic uses.
        /// </summary>
        public async Task<List<string>> GetConflictingTopicFolderLocations()
        {
            // Grouping ignores case. Example: active topics at "C:/Sync" and "c:/sync" form one
            // group, reported once with the first row's spelling.
            return Topics("select * from FileSyncTopicDB where active=1")
                .GroupBy(t => t.FolderLocation.ToLowerInvariant())
                .Where(g => g.Count() > 1)
                .Select(g => g.First().FolderLocation)
                .ToList();
        }

        public async Task<List<string>> GetFilePathsWithMultipleNewHistories(IFileSyncTopic fileSyncTopic)
        {
            // Grouping is by the exact filePath string, in memory, over the topic's new histories
            // only.
            return dataContext.FileSyncDatabase.getCon().Query<FileSyncTopicHistoryDB>("select * from FileSyncTopicHistoryDB where fileSyncTopicID=? and newHistory=1", fileSyncTopic.FileSyncTopicID.ToString())
                .GroupBy(h => h.filePath)
                .Where(g => g.Count() > 1)
                .Select(g => g.Key)
                .ToList();
        }

        /// <summary>
        /// Where a path has several new histories only the latest stays new, so one change is
        /// applied once.
        /// </summary>
        public async Task PreventDuplicatesInNewHistories(IFileSyncTopic fileSyncTopic)
        {
            var con = dataContext.FileSyncDatabase.getCon();
            // The duplicate paths are found first, so paths with a single new history are never
            // queried again.
            foreach (string filePath in await GetFilePathsWithMultipleNewHistories(fileSyncTopic).ConfigureAwait(false))
            {
                // Newest first, so Skip(1) keeps the latest history new.
                var histories = con.Query<FileSyncTopicHistoryDB>("select * from FileSyncTopicHistoryDB where fileSyncTopicID=? and newHistory=1 and filePath=? order by opTimeStamp desc",
                    fileSyncTopic.FileSyncTopicID.ToString(), filePath);
                // Example: new histories at t1, t2 and t3 for one path leave t3 new, while t1 and
                // t2 get newHistory false.
                foreach (FileSyncTopicHistoryDB older in histories.Skip(1))
                {
                    older.newHistory = false;
                    con.Update(older);
                }
            }
        }

        /// <summary>
        /// For an active topic, active histories that were processed while no file row came of
        /// them (as when the topic was inactive) are marked new again, so the next pass applies
        /// them.
        /// </summary>
        public async Task CheckForInactiveFileSyncTopicsWithFileSyncTopicHistories(IFileSyncTopic fileSyncTopic)
        {
            // Inactive topics are left as they are.
            if (fileSyncTopic.Active)
            {
                // A processed, active history counts as missing when no FileSyncFileDB row of the
                // same topic has its filePath. Setting it new again puts it in
                // GetUnProcessedFileSyncTopicHistories once more.
                dataContext.FileSyncDatabase.getCon().Execute(
                    "update FileSyncTopicHistoryDB set newHistory=1 where fileSyncTopicID=? and active=1 and newHistory=0 and filePath not in (select filePath from FileSyncFileDB where fileSyncTopicID=?)",
                    fileSyncTopic.FileSyncTopicID.ToString(), fileSyncTopic.FileSyncTopicID.ToString());
            }
        }

        /// <summary>
        /// Removes from disk the downloaded files of the topic that its filters now exclude,
        /// counting them in the status.
        /// </summary>
        public async Task PurgeFiles(IFileSyncTopic fileSyncTopic, RemoveFiles_Status removeFilesStatus)
        {
            // Filters are fetched once and used for every file.
            List<IFileSyncFileFilter> filters = FileSyncFileFilters(fileSyncTopic);
            // IncludeDeleted false keeps rows already marked deleted out of the loop.
            foreach (IFileSyncFile fileSyncFile in await GetFileSyncFiles(fileSyncTopic, false).ConfigureAwait(false))
            {
                // Only files both downloaded and excluded by the current filters are removed.
                // Files not yet downloaded are left untouched.
                if (fileSyncFile.Downloaded && IFileSyncFileFilter_Manager.FileExcludedFromSync(filters, fileSyncFile.RelativePath))
                {
                    // The size is captured before removal and counted only if RemoveFromDisk
                    // reports success.
                    long size = fileSyncFile.FileSize;
                    if (await fileSyncFile.RemoveFromDisk(dataContext).ConfigureAwait(false))
                    {
                        removeFilesStatus.AddFile(size);
                    }
                }
            }
        }

        List<IFileSyncTopic> Topics(string query, params object[] args)
        {
            // args fill the query's ? placeholders in order. Each row becomes a wrapper sharing
            // this repository's context.
            return dataContext.FileSyncDatabase.getCon().Query<FileSyncTopicDB>(query, args).Select(r => (IFileSyncTopic)new FileSyncTopic(dataContext, r)).ToList();
        }

        List<IFileSyncFile> Files(string query, params object[] args)
        {
            // Same mapping as Topics, for file rows.
            return dataContext.FileSyncDatabase.getCon().Query<FileSyncFileDB>(query, args).Select(r => (IFileSyncFile)new FileSyncFile(dataContext, r)).ToList();
        }
    }
}
